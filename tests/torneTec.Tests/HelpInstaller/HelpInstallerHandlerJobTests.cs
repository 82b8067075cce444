/*
 * Builds a HelpInstallerConfigurator from default handler options and a HelpInstallerOptions for
 * each case, then checks ValidateConfiguration for missing files, unknown file types and a final
 * delete. It then runs FileInstaller for a copy and for a delete of a licence file, calling
 * Initialize before Execute, against the media folder that JaldeviaCobriliPathBuilder reports.
 */
using System;
using System.IO;
using torneTec.Common.Help.HelpInstaller;
using torneTec.Common.Help.HelpInstallerHandler;
using Xunit;

namespace torneTec.Tests.HelpInstaller
{
    /// <summary>
    /// The handler's checks of a job (HelpInstallerConfigurator) and its copying of licence and
    /// toolbox files into the viewer's media folder (FileInstaller), as ProcessJobs runs them.
    /// </summary>
    public class HelpInstallerHandlerJobTests : IDisposable
    {
        private readonly string folder = HelpSetFiles.NewFolder();
        private readonly FileLogger logger;

        public HelpInstallerHandlerJobTests()
        {
            logger = new FileLogger(Path.Combine(folder, "hih.log"));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Each call builds fresh options, so no state passes from one job to the next.
        /// </summary>
        private HelpInstallerConfigurator Configurator(Arguments.Action action, string fileType, string path) =>
            new HelpInstallerConfigurator(logger, new HelpInstallerHandlerOptions(),
                new HelpInstallerOptions { Action = action, FileType = fileType, HelpSetPath = path });

        [Fact]
        public void InstallOfAFileThatIsMissing_IsAnInvalidJob()
        {
            Assert.False(Configurator(Arguments.Action.Install, "Helpset", Path.Combine(folder, "missing.cobz")).ValidateConfiguration());
        }

        [Fact]
        public void JobWithAnUnknownFileType_IsInvalid()
        {
            var path = HelpSetFiles.Create(folder, "MyTool.cobz", "index.html");

            // The file exists, but "Movie" is not a file type the configurator accepts.
            Assert.False(Configurator(Arguments.Action.Install, "Movie", path).ValidateConfiguration());
        }

        [Fact]
        public void FinalDelete_NeedsNeitherFileTypeNorFile()
        {
            // A final delete acts on no single file, so neither the type nor the path is checked.
            Assert.True(Configurator(Arguments.Action.FinalDelete, null, null).ValidateConfiguration());
        }

        [Fact]
        public void LicenceFile_IsCopiedIntoTheMediaFolderOfItsReleaseAndLanguage_AndDeletedAgain()
        {
            // The two folders above the licence file carry its release and language. The test
            // expects 2031-B to become the release folder RLS2031-B and jpn to become the language
            // folder ja under the media folder.
            var source = Path.Combine(folder, "2031-B", "jpn", "tool.lic");
            Directory.CreateDirectory(Path.GetDirectoryName(source));
            File.WriteAllText(source, "licence");
            var paths = new JaldeviaCobriliPathBuilder(logger);
            var target = Path.Combine(paths.MediaFolder, "RLS2031-B", "ja", "tool.lic");
            try
            {
                var copy = new FileInstaller(logger, Configurator(Arguments.Action.Copy, "License", source), paths);
                // With &&, Execute runs only when Initialize succeeded, so a failed Initialize
                // fails the assertion without copying anything.
                Assert.True(copy.Initialize() && copy.Execute());
                Assert.Equal("licence", File.ReadAllText(target));

                var delete = new FileInstaller(logger, Configurator(Arguments.Action.Delete, "License", source), paths);
                Assert.True(delete.Initialize() && delete.Execute());
                Assert.False(File.Exists(target));
            }
            finally
            {
                // The release folder lies in the shared media folder outside the test folder, so
                // it is removed in finally even after a failed assertion.
                Directory.Delete(Path.Combine(paths.MediaFolder, "RLS2031-B"), true);
            }
        }
    }
}
