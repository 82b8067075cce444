using System.Windows.Forms;
using System;

namespace torneTec.PlatformManagement.BasicControls.Controls
{
    /// <summary>
    /// Result is a Windows Forms DialogResult, so callers of this WPF wizard need the Windows Forms
    /// assembly.
    /// </summary>
    public interface IWizardWPF
    {
        /// <summary>
        /// Adds a pane to the Wizard.
        /// </summary>
        void AddWizardPane(object pane);

        /// <summary>
        /// Removes all Wizard panes from the Wizard. By doing so, you can change the order of panes that have already been loaded.
        /// </summary>        
        void RemoveAllPanes();

        /// <summary>
        /// Sets one of the existing Wizard panes as active. If the index is less than 0, nothing happens. If the index is larger than the existing nnumber of pages, the last one is displayed (index - 1).
        /// </summary>
        /// <param name="index"></param>
        void SetActivePane(int index);

        /// <summary>
        /// Instead of the "Cancel" button, you can specify a "Finish" button to leave the Wizard.
        /// </summary>
        WizardOperationMode Mode { get; set; }

        /// <summary>
        /// Occurs when the Wizard is closed. The Wizard can be closed by selecting the Cancel button, selecting the Finish button, or clicking the Close button in the upper right corner of the Wizard window.
        /// </summary>
        event EventHandler WizardClosed;


        /// <summary>
        /// Gets the result of the Wizard. <see cref="DialogResult"/>
        /// </summary>
        DialogResult Result { get; }
    }

    /// <summary>
    /// FinishCancel is 0, so a field of this type that is never set means FinishCancel.
    /// </summary>
    public enum WizardOperationMode
    {
        FinishCancel = 0,
        Ok,
        SetupBefore
    }

    /// <summary>
    /// Values start at 0 in declaration order, and PaneLeft is raised before the next pane is
    /// loaded. Stored or compared numeric values depend on this order.
    /// </summary>
    public enum WizardPaneAction
    {
        /// <summary>
        /// Occurs when the specified Wizard pane is entered.
        /// </summary>
        PaneEntered = 0,
        /// <summary>
        /// Occurs when the specified Wizard pane is left, before the next pane is loaded.
        /// </summary>
        PaneLeft,

        /// <summary>
        /// Occurs if the "Cancel" button or the "Close" button was selected.
        /// </summary>
        WizardCanceled,

        /// <summary>
        /// Occurs when the "Finish" button is selected.
        /// </summary>
        WizardFinished,
    }

}
