namespace torneTec.SetupGen.MasterSetup.Commands
{
    using DialogConfiguration;
    using Tornetec.SetupGen.Logging;
    using Pages;
    using System;
    using System.Windows.Input;
    using torneTec.SetupGen.MasterSetup.Base.Enums;
    using torneTec.SetupGen.MasterSetup.Commands.Base;

    /// <summary>
    /// Class BackButtonCommand.
    /// </summary>
    /// <seealso cref="BaseCommand" />
    /// <seealso cref="ICommand" />
    public class BackButtonCommand : BaseCommand, ICommand
    {
        /// <summary>
        /// Lock object.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        /// <returns>true if this command can be executed; otherwise, false.</returns>
        public new bool CanExecute(object parameter)
        {
            // Back stays disabled once installation has started, whatever the base command allows.
            return base.CanExecute(parameter) && !DialogConnector.Obj.InstallationStarted;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.</param>
        public void Execute(object parameter)
        {
            // The lock serialises execution so repeated clicks cannot navigate back twice at once.
            lock (_lock)
            {
                if (!Executeable)
                {
                    return;
                }

                Logger.Instance.LogTraceMessage("User pressed 'Back' button.");

                // The parameter text must match an InstallStateEnum member name, otherwise
                // Enum.Parse throws.
                if (parameter != null)
                {
                    // parameter equals to InstallButton.CommandParameter = Base.Enums.InstallStateEnum.GoodInstall
                    // (defined in Welcome.xaml)
                    DialogConnector.Obj.RunMode = (InstallStateEnum)Enum.Parse(typeof(InstallStateEnum), parameter.ToString());
                }

                // The command is disabled only after navigation, while the next page is being
                // processed.
                PageBase.GotoPreviousUri();

                // Set command disabled while processing next page
                CanExecute(false);
            }
        }
    }
}
