using System;
using System.Linq;
using System.Windows.Forms;

namespace torneTec.PlatformManagement.PlatformObjects.Utils
{
    /// <summary>
    /// The file dialog in which a platform's user picks an application: the selection is taken
    /// only when the validator accepts it.
    /// </summary>
    public sealed class OpenFileDialogWrapper : IDisposable
    {
        private readonly OpenFileDialog dialog = new OpenFileDialog();

        public OpenFileDialogWrapper()
        {
        }

        /// <summary>Without the default dialogs the file is not checked to exist.</summary>
        public OpenFileDialogWrapper(bool useDefaultFileDialogs)
        {
            dialog.CheckFileExists = useDefaultFileDialogs;
        }

        public string DefaultExtension { get => dialog.DefaultExt; set => dialog.DefaultExt = value; }

        public string FileFilter { get; set; }

        public string Title { get; set; }

        public Func<string[], bool> FileValidatorFunctor { get; set; }

        public string[] SelectedFiles { get; private set; } = new string[0];

        public DialogResult ShowDialog(IWin32Window owner = null)
        {
            dialog.Filter = FileFilter;
            dialog.Title = Title;
            var result = dialog.ShowDialog(owner);
            if (result == DialogResult.OK && (FileValidatorFunctor == null || FileValidatorFunctor(dialog.FileNames)))
            {
                SelectedFiles = dialog.FileNames.ToArray();
                return result;
            }

            return result == DialogResult.OK ? DialogResult.Cancel : result;
        }

        public void Dispose()
        {
            dialog.Dispose();
        }
    }
}
