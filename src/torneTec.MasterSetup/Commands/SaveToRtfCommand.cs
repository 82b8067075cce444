/*
 * Saves the whole document of the RichTextBox passed as the parameter as RTF, to a file the user
 * picks in a save dialog that suggests TargetName, or torneTec.rtf, in the documents folder.
 */
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    public class SaveToRtfCommand : BaseCommand
    {
        private string TargetName { get; }

        public SaveToRtfCommand(string targetName)
        {
            TargetName = targetName;
        }

        public void Execute(object parameter)
        {
            // The parameter must be a RichTextBox, or the cast throws InvalidCastException.
            var rtb = (RichTextBox)parameter;

            var myDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // With no TargetName, the dialog suggests torneTec.rtf in the user's documents folder.
            var targetFile = TargetName != null
                ? new FileInfo(Path.Combine(myDocument, TargetName))
                : new FileInfo(Path.Combine(myDocument, "torneTec.rtf"));


            // A null result means the user picked no file, and nothing is written.
            targetFile = targetFile.OpenSaveFileDialog("rich text (*.rtf)|*.rtf");
            if (targetFile != null)
            {
                // FileMode.Create truncates an existing file, so no bytes from older, longer
                // content are left behind.
                using (FileStream fs =
                    File.Open(targetFile.FullName, FileMode.Create, FileAccess.Write, FileShare.Write))
                {
                    // A range from ContentStart to ContentEnd covers the full document without
                    // changing the box's selection.
                    var range = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
                    range.Save(fs, DataFormats.Rtf);
                    fs.Close();
                }
            }
        }
    }
}
