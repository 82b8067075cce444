using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Main;
using torneTec.SetupGen.MasterSetup.Properties;
using torneTec.SetupGen.MasterSetup.ViewModels;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command to open a local file
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class FileCommand : BaseCommand, System.Windows.Input.ICommand
    {
        #region Implementation of ICommand

        public void Execute(object parameter)
        {
            // Non-string and empty parameters are ignored.
            string src = parameter as string;

            if (!string.IsNullOrEmpty(src))
            {
                // The path is taken relative to the application's base directory by plain string
                // concatenation, so src must not start with a separator.
                FileInfo fn = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + src);

                if (fn.Exists)
                {
                    // The file opens with the shell's default handler for its type. A file that
                    // does not exist is ignored without any message.
                    Process.Start(fn.FullName);
                }
            }
        }

        #endregion
    }
}
