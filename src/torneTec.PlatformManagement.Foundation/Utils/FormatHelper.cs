using System.Windows.Forms;

namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// Formats the values that the platform management shows.
    /// </summary>
    public static class FormatHelper
    {
        /// <summary>The value as hex with 0x, e.g. 0x300.</summary>
        public static string GetHexString(int value)
        {
            return "0x" + value.ToString("X");
        }
    }

    /// <summary>
    /// The dialog in which the user names a file to save: with the default dialogs it asks itself
    /// before a file is overwritten, else the caller asks.
    /// </summary>
    public sealed class SaveFileDialogWrapper : System.IDisposable
    {
        private readonly SaveFileDialog dialog = new SaveFileDialog();

        public SaveFileDialogWrapper(bool useDefaultFileDialogs)
        {
            dialog.OverwritePrompt = useDefaultFileDialogs;
        }

        public string FileFilter { get; set; }

        public string Title { get; set; }

        public string DefaultExtension { get; set; }

        public string FileName { get; private set; } = string.Empty;

        public DialogResult ShowDialog(IWin32Window owner)
        {
            dialog.Filter = FileFilter;
            dialog.Title = Title;
            dialog.DefaultExt = DefaultExtension;
            var result = dialog.ShowDialog(owner);
            FileName = result == DialogResult.OK ? dialog.FileName : string.Empty;
            return result;
        }

        public void Dispose()
        {
            dialog.Dispose();
        }
    }
}
