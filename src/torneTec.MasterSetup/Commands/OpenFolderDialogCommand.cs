/*
 * Opens a folder picker that starts at the given folder, falling back to the global installation
 * path and then to the system drive root, and stores the picked folder in Path, which raises
 * PropertyChanged when it changes.
 */
using System.IO;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    public class OpenFolderDialogCommand : BaseCommand
    {
        private string _path;
        public string Path
        {
            get => _path;
            private set
            {
                if (_path == value)
                {
                    return;
                }

                _path = value;
                OnPropertyChanged(nameof(Path));
            }
        }

        public void Execute(object parameter)
        {
            // A null or non-string parameter falls back to the global installation path.
            if (!(parameter is string path))
            {
                path = DialogConnector.Obj.GlobalInstallationPath;
            }

            if (path == null)
            {
                // With the system folder C:\Windows\System32, for example, the picker starts at
                // C:\.
                path = System.IO.Path.GetPathRoot(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System));
            }

            var dir = new DirectoryInfo(path);
            // When OpenFolderDialog returns false, Path stays unchanged and the out value is
            // ignored.
            if (dir.OpenFolderDialog( out path, true))
            {
                Path = path;
            }
        }
    }
}
