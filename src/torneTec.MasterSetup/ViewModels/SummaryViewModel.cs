using System.ComponentModel;
using System.Windows.Input;
using torneTec.SetupGen.MasterSetup.Commands;

namespace torneTec.SetupGen.MasterSetup.ViewModels
{
    /// <summary>
    /// Summary step: saving (as RTF) the summary that the page writes into its rich
    /// text box; in a ConfigOnly run (--configonly) saving the choices as the unattended INI.
    /// </summary>
    public class SummaryViewModel : BaseViewModel, INotifyPropertyChanged
    {
        public SummaryViewModel()
        {
            __SaveToRtfCommand = new SaveToRtfCommand("torneTec_Summary.rtf");
            __SaveTooltip = Properties.Resources.Click_to_save_the_informations;
            __ConfigOnlyCommand = new ConfigOnlyCommand();
        }

        public ICommand __SaveToRtfCommand { get; private set; }

        public string __SaveTooltip { get; private set; }

        public ICommand __ConfigOnlyCommand { get; private set; }
    }
}
