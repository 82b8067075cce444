namespace torneTec.Common.Wizard
{
    /// <summary>
    /// A pane of a wizard: told when it is entered and left and when the wizard ends.
    /// </summary>
    public interface IWizardPane
    {
        void PaneEntered();

        void PaneLeft();

        void WizardCanceled();

        void WizardFinished();
    }

    /// <summary>
    /// Gives the caption that the wizard shows for a pane in its caption column.
    /// </summary>
    public interface IWizardCaptionStringProvider
    {
        string CaptionString { get; }
    }

    /// <summary>
    /// A pane that can be enabled or disabled, i.e. whether the user may jump to it.
    /// </summary>
    public interface IWizardEnabledControl
    {
        bool PaneEnabled { get; }

        event System.EventHandler PaneEnabledChanged;
    }

    /// <summary>
    /// A pane that may keep the wizard from switching to the next page.
    /// </summary>
    public interface IWizardInhibitNextPage
    {
        bool IsSwitchToNextPageAllowed { get; }
    }

    /// <summary>
    /// A pane whose configuration can be complete or not, and that tells when it changed.
    /// </summary>
    public interface IWizardPaneFlowControl
    {
        event System.EventHandler PaneConfigurationChanged;

        bool PaneConfigurationComplete { get; }
    }
}
