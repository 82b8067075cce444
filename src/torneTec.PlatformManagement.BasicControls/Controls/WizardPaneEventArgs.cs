namespace torneTec.PlatformManagement.BasicControls.Controls
{
   using System;

   /// <summary>
   /// Event arguments describing the action that happened on a wizard pane.
   /// </summary>
   public class WizardPaneEventArgs : EventArgs
   {
      /// <summary>
      /// Initializes a new instance with the given pane action.
      /// </summary>
      /// <param name="action">The pane action.</param>
      public WizardPaneEventArgs(WizardPaneAction action)
      {
         // Every subscriber of one raise receives this same instance, so a change to Action is
         // seen by the subscribers that run later.
         Action = action;
      }

      /// <summary>
      /// Gets or sets the pane action.
      /// </summary>
      public WizardPaneAction Action { get; set; }
   }
}
