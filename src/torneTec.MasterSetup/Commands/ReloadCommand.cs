using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Main;
using Tornetec.SetupGen.Logging;
using Properties=torneTec.SetupGen.MasterSetup.Properties;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command to reloads a file to a webbrowser.
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class ReloadCommand : BaseCommand, System.Windows.Input.ICommand
    {
        internal readonly FileInfo _fileInfo;

        #region Implementation of ICommand

        /// <summary>
        /// Executes the given browser control with the given parameters.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void Execute(object parameter)
        {
            // The parameter must be a RichTextBox. Any other type throws here, before the try
            // block can catch it.
            var rtb = (RichTextBox)parameter;

            try
            {
                // A missing file is turned into an exception so that it reaches the same error
                // path as a failed load.
                if (!_fileInfo.Exists)
                {
                    throw new FileNotFoundException(_fileInfo.FullName);
                }
                
                // FileShare.ReadWrite lets the file be read even while another process has it open
                // for writing.
                using (FileStream fileStream = File.Open(_fileInfo.FullName, FileMode.Open, FileAccess.Read,FileShare.ReadWrite))
                {
                    TextRange textRange = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
                    // The document is replaced with the file's content, which is parsed as RTF.
                    // Content that is not valid RTF also lands in the catch block.
                    textRange.Load(fileStream, DataFormats.Rtf);
                }
            }
            
            catch (Exception)
            {
                // Every failure is logged as "file not found", whatever the actual cause was.
                Logger.Instance.LogErrorMessage(Properties.Resources.File_not_found, _fileInfo.FullName);
                if (DsModernDialog.ShowMessage(Properties.Resources.File_not_found_See_log_file_for_details,Properties.Resources.Error, MessageBoxButton.OK) ==
                    MessageBoxResult.OK)
                    {
                        // Closing the error dialog with OK sets result 4 and ends the application
                        // with exit code 111.
                        App.MsResult = 4;
                        Application.Current.Shutdown(111);
                    }
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ReloadCommand"/> class.
        /// </summary>
        /// <param name="fileInfo">The file to load.</param>
        public ReloadCommand(FileInfo fileInfo)
        {
            _fileInfo = fileInfo;
        }
    }
}
