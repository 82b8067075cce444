/*
 * Exercises the settings store that TestEnvironment supplies. Values written through WriteSettings
 * and saved are read back through ReadSettings; entries that are missing or hold the wrong type
 * give back the caller's default; an unparsable global settings file also yields defaults. The
 * last test shows that separate ServiceProvider instances share one set of services keyed by GUID.
 * Every test but that last one works inside its own TestEnvironment and disposes it at the end.
 */
using System.IO;
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;
using Xunit;

namespace torneTec.Tests.MessageHandling
{
    [Collection("MessageHandler")]
    public class ConfigurationSettingsTests
    {
        [Fact]
        public void WrittenSettings_ReadBack_DefaultsWhenAbsent()
        {
            using (var environment = new TestEnvironment())
            {
                var writer = new WriteSettings(environment);
                // The section is written in mixed case but read in lower case below, so the test
                // expects section lookup to ignore case.
                writer.WriteInt32(@"Product\Settings", "Count", 7);
                // The tab inside the value has to survive saving and reading back unchanged.
                writer.WriteString(@"Product\Settings", "Name", "a\tb");
                writer.WriteFloat64(@"Product\Settings", "Ratio", 0.25);
                // Save is what puts Settings.xml under ApplicationSettingsPath; the file check at
                // the end depends on this call.
                writer.Save();

                IReadSettings reader = environment.ReadSettings;
                Assert.Equal(7, reader.ReadInt32(@"product\settings", "Count", 1));
                Assert.Equal("a\tb", reader.ReadString(@"Product\Settings", "Name"));
                Assert.Equal(0.25, reader.ReadFloat64(@"Product\Settings", "Ratio"));
                // "Missing" was never written, so the default 5 comes back.
                Assert.Equal(5, reader.ReadInt32(@"Product\Settings", "Missing", 5));
                // "Name" holds "a\tb", which is not an Int32, so the default 9 is expected rather
                // than an exception.
                Assert.Equal(9, reader.ReadInt32(@"Product\Settings", "Name", 9));
                Assert.True(File.Exists(Path.Combine(environment.ApplicationSettingsPath, "Settings.xml")));
            }
        }

        [Fact]
        public void CorruptSettingsFile_ReadsDefaults()
        {
            using (var environment = new TestEnvironment())
            {
                Directory.CreateDirectory(environment.CommonApplicationSettingsPath);
                // The XML breaks off inside an element and cannot be parsed; reading through
                // ReadSettingsGlobal must still return the default 3 instead of throwing.
                File.WriteAllText(Path.Combine(environment.CommonApplicationSettingsPath, "Settings.xml"), "<Settings><Section");
                Assert.Equal(3, environment.ReadSettingsGlobal.ReadInt32("MessageHandler", "MaximalLogFileSize", 3));
            }
        }

        [Fact]
        public void ServiceProvider_SharesServicesBetweenInstances()
        {
            var service = new object();
            // Registering through one new instance and reading through another shows the
            // registration is shared rather than per instance; unregistering at the end leaves no
            // service for later tests.
            new ServiceProvider().RegisterService(service, typeof(IReadSettings).GUID);
            Assert.Same(service, new ServiceProvider().GetService(typeof(IReadSettings).GUID));
            new ServiceProvider().UnregisterService(typeof(IReadSettings).GUID);
            Assert.Null(new ServiceProvider().GetService(typeof(IReadSettings).GUID));
        }
    }
}
