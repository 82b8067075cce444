using System.Diagnostics;
using torneTec.SetupGen.MasterSetup.Commands.Base;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command to create opens a mailto url on an external process.
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class MailtoCommand : BaseCommand, System.Windows.Input.ICommand
    {
        #region Implementation of ICommand

        public void Execute(object parameter)
        {
            // A null or non-string parameter gives a bare "mailto:" link.
            string src = parameter as string;
            // The shell starts the registered mail client with this link.
            Process.Start("mailto:" + src);
        }

        #endregion
    }
}
