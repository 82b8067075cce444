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
            string key = @"Software\MS2Tests\" + Guid.NewGuid().ToString("N");
            Guid installedGuid = Guid.NewGuid(), newGuid = Guid.NewGuid();
            Environment.SetEnvironmentVariable("MS2_TEST_VAR", "env");
            using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(key))
            {
                regKey.SetValue("Val", "x");
            }

            try
            {
                Globals.Properties.AddProperty("MS2_INNER", "[%ms2_test_var]");
                Globals.Properties.AddProperty("MS2_OUTER", "a-[MS2_INNER]-b");
                Globals.Features.AddFeature("MS2Installed", installedGuid, true).NewSelectionState = false;
                Globals.Features.AddFeature("MS2New", newGuid, false).NewSelectionState = true;

                // Nested properties and environment variables (name without case).
                Assert.Equal("a-env-b!", VariablePattern.ReplaceVariables("[MS2_OUTER]!"));
                Assert.Equal(string.Empty, VariablePattern.ReplaceVariables("[MS2_MISSING]"));
                // Feature states: 3 installed and deselected, 1 newly selected; "?" = changed.
                Assert.Equal("3 1 1", VariablePattern.ReplaceVariables("[&MS2Installed] [&MS2New] [?" + newGuid + "]"));
                // Registry values and files exist (1) or not (0); an unknown hive gives 0.
                Assert.Equal("1 0 1 0", VariablePattern.ReplaceVariables(@"[$HKCU\" + key + @"\Val] [$HKCU\" + key + @"\Nope] [#/tmp] [#/no/such/file]"));
                Assert.Equal("0", VariablePattern.ReplaceVariables(@"[$HKXX\Software\Val]"));

                Assert.True(VariablePattern.EvaluateCondition("[&MS2New]==1 && [MS2_INNER]!=x && [%MS2_TEST_VAR]"));
                Assert.False(VariablePattern.EvaluateCondition("[&MS2New]==1 && [&MS2Installed]==2"));
                Assert.False(VariablePattern.EvaluateCondition("[MS2_MISSING]"));
                Assert.True(VariablePattern.EvaluateCondition(string.Empty));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
                Environment.SetEnvironmentVariable("MS2_TEST_VAR", null);
            }
        }

        [Fact]
        public void ReplaceVariables_KeepsOtherLinesAndEndsOnAValueHoldingItsOwnToken()
        {
            Globals.Properties.AddProperty("MS2_LINE", "x");
            Globals.Properties.AddProperty("MS2_SELF", "<[MS2_SELF]>");

            Assert.Equal("a\nx\nb", VariablePattern.ReplaceVariables("a\n[MS2_LINE]\nb"));
            var replace = System.Threading.Tasks.Task.Run(() => VariablePattern.ReplaceVariables("([MS2_SELF])"));
            Assert.True(replace.Wait(TimeSpan.FromSeconds(10)), "ReplaceVariables does not end");
            Assert.Equal("([MS2_SELF])", replace.Result);
        }
    }
}
