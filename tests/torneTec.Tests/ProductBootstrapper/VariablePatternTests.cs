/*
 * Checks VariablePattern's bracket tokens against the static Globals property and feature stores,
 * an environment variable, a temporary HKCU key and paths on disk. The prefix inside the brackets
 * picks the source: none for a property, % for an environment variable, & for a feature state, ?
 * for a changed flag found by GUID, $ for a registry value and # for a file. Globals is shared by
 * every test, so the names here start with BOOT_, and the registry key and environment variable
 * are removed in finally blocks.
 */
using System;
using Microsoft.Win32;
using torneTec.SetupGen.Bootstrapper.DataStores;
using Xunit;

namespace torneTec.Tests.ProductBootstrapper
{
    /// <summary>
    /// 056: the bootstrapper's variables in property values and action conditions: properties,
    /// feature states, environment variables, registry values and files.
    /// </summary>
    [Collection("MasterSetup")]
    public class VariablePatternTests
    {
        [Fact]
        public void ReplaceVariables_AndEvaluateCondition_ReadEverySource()
        {
            // A fresh GUID in "N" form (no hyphens) gives each run its own registry key.
            string key = @"Software\BootstrapperTests\" + Guid.NewGuid().ToString("N");
            Guid installedGuid = Guid.NewGuid(), newGuid = Guid.NewGuid();
            Environment.SetEnvironmentVariable("BOOT_TEST_VAR", "env");
            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(key))
            {
                regKey.SetValue("Val", "x");
            }

            try
            {
                Globals.Properties.AddProperty("BOOT_INNER", "[%boot_test_var]");
                Globals.Properties.AddProperty("BOOT_OUTER", "a-[BOOT_INNER]-b");
                // BootInstalled is added as installed and then deselected, which the test reads as
                // state 3. BootNew is added as not installed and then selected, which gives state
                // 1.
                Globals.Features.AddFeature("BootInstalled", installedGuid, true).NewSelectionState = false;
                Globals.Features.AddFeature("BootNew", newGuid, false).NewSelectionState = true;

                // Nested properties and environment variables (name without case).
                Assert.Equal("a-env-b!", VariablePattern.ReplaceVariables("[BOOT_OUTER]!"));
                // A property that does not exist is replaced by an empty string.
                Assert.Equal(string.Empty, VariablePattern.ReplaceVariables("[BOOT_MISSING]"));
                // Feature states: 3 installed and deselected, 1 newly selected; "?" = changed.
                Assert.Equal("3 1 1", VariablePattern.ReplaceVariables("[&BootInstalled] [&BootNew] [?" + newGuid + "]"));
                // Registry values and files exist (1) or not (0); an unknown hive gives 0.
                Assert.Equal("1 0 1 0", VariablePattern.ReplaceVariables(@"[$HKCU\" + key + @"\Val] [$HKCU\" + key + @"\Nope] [#/tmp] [#/no/such/file]"));
                // The hive name is not known, so the token gives 0 and does not throw.
                Assert.Equal("0", VariablePattern.ReplaceVariables(@"[$HKXX\Software\Val]"));

                // All three parts are true: BootNew is 1, BOOT_INNER expands to "env", which
                // differs from x, and a non-empty variable counts as true.
                Assert.True(VariablePattern.EvaluateCondition("[&BootNew]==1 && [BOOT_INNER]!=x && [%BOOT_TEST_VAR]"));
                // BootInstalled is 3, so the second comparison fails and the whole && is false.
                Assert.False(VariablePattern.EvaluateCondition("[&BootNew]==1 && [&BootInstalled]==2"));
                Assert.False(VariablePattern.EvaluateCondition("[BOOT_MISSING]"));
                // An empty condition counts as true.
                Assert.True(VariablePattern.EvaluateCondition(string.Empty));
            }
            finally
            {
                // With false, the call does not throw if the key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
                // Setting the variable to null removes it from this process.
                Environment.SetEnvironmentVariable("BOOT_TEST_VAR", null);
            }
        }

        [Fact]
        public void ReplaceVariables_KeepsOtherLinesAndEndsOnAValueHoldingItsOwnToken()
        {
            Globals.Properties.AddProperty("BOOT_LINE", "x");
            // The value contains its own token, so expanding it again always brings the token
            // back.
            Globals.Properties.AddProperty("BOOT_SELF", "<[BOOT_SELF]>");

            // The line breaks around the token are kept.
            Assert.Equal("a\nx\nb", VariablePattern.ReplaceVariables("a\n[BOOT_LINE]\nb"));
            // Runs on a task with a 10-second wait, so an endless expansion fails the test instead
            // of hanging it.
            var replace = System.Threading.Tasks.Task.Run(() => VariablePattern.ReplaceVariables("([BOOT_SELF])"));
            Assert.True(replace.Wait(TimeSpan.FromSeconds(10)), "ReplaceVariables does not end");
            // The expected result is the input unchanged, not one level of "<...>" added around
            // the token.
            Assert.Equal("([BOOT_SELF])", replace.Result);
        }
    }
}
