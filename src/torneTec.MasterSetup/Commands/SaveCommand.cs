/*
 * Copies a source file named at construction to a place the user picks in a save dialog, which
 * suggests the target name in the documents folder. Nothing happens when the source file is
 * missing or the dialog returns null.
 */
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Helper.Extensions;
using System;
using System.IO;


namespace torneTec.SetupGen.MasterSetup.Commands
{
    public class SaveCommand : BaseCommand
    {
        private string Src { get; }

        private string TargetName { get; }

        public SaveCommand(string src, string targetName)
        {
            Src = src;
            TargetName = targetName;
        }
        
        public void Execute(object parameter)
        {
            if (!File.Exists(Src))
            {
                return;
            }

            var myDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // With no TargetName, the dialog suggests torneTec.rtf in the user's documents folder.
            var targetFile = new FileInfo(TargetName != null
                ? Path.Combine(myDocument, TargetName)
                : Path.Combine(myDocument, "torneTec.rtf"));

            targetFile = targetFile.OpenSaveFileDialog("rich text (*.rtf)|*.rtf");
            if (targetFile != null)
            {
                // The true argument overwrites an existing file at the chosen target.
                File.Copy(Src, targetFile.FullName, true);
            }
        }
    }
}
