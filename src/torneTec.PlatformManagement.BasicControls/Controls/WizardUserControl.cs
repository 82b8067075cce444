using torneTec.Common.HelpAccess;
using torneTec.Common.Wizard;

namespace torneTec.PlatformManagement.BasicControls.Controls
{
   using System;
   using System.Windows.Forms;

   /// <summary>
   /// Basic Control for PCWizard interface, all user control for the wizard should be derived from it. 
   /// </summary>
   public class WizardUserControl : UserControl, IWizardPane, IWizardCaptionStringProvider, IWizardEnabledControl, IWizardInhibitNextPage, IWizardPaneFlowControl, IHelpIDSupporter
   {
      #region Definition of new events

      /// <summary>
      /// Occurs when entering/leaving a wizard page, aka.PropertyPage.
      /// This event is the first event a user control gets when entering
      /// and leaving a wizard pane. As this event is triggered before
      /// all other events related to a pane change the user should have 
      /// an eye trigger stuff in here.
      /// </summary>
      public new event EventHandler<WizardPaneEventArgs> PaneAction;

      /// <summary>
      /// Called from wizard framework when showing this page.
      /// </summary>
      ///       
      public new void PaneEntered()
      {
         // With no subscribers nothing is raised. The same holds for the other three pane
         // notifications below.
         if (PaneAction != null)
         {
            PaneAction(this, new WizardPaneEventArgs(WizardPaneAction.PaneEntered));
         }
      }

      /// <summary>
      /// Called from wizard framework when leaving this page.
      /// </summary>
      public new void PaneLeft()
      {
         if (PaneAction != null)
         {
            PaneAction(this, new WizardPaneEventArgs(WizardPaneAction.PaneLeft));
         }
      }

      /// <summary>
      /// Called from wizard framework when the Cancel button was pressed.
      /// </summary>
      public new void WizardCanceled()
      {
         if (PaneAction != null)
         {
            PaneAction(this, new WizardPaneEventArgs(WizardPaneAction.WizardCanceled));
         }
      }

      /// <summary>
      /// Called from wizard framework when the Finish button was pressed.
      /// </summary>
      public new void WizardFinished()
      {
         if (PaneAction != null)
         {
            PaneAction(this, new WizardPaneEventArgs(WizardPaneAction.WizardFinished));
         }
      }
      #endregion

      

      #region IWizardCaptionStringProvider Member

      /// <summary>
      /// Returns the current caption in the wizard caption column.
      /// If the CaptionStringFunctor is not set the return value is the
      /// string representation of this control.
      /// </summary>
      public string CaptionString
      {
         get
         {
            // Falls back to ToString when no functor is set, so a caption is always available.
            if (CaptionStringFunctor != null)
               return CaptionStringFunctor();
            else
               return this.ToString();
         }
      }

      
      /// <summary>
      /// Stores the pointer to the function which provides the current title.
      /// </summary>
      public StringProvider CaptionStringFunctor { get; set; }
      #endregion

      #region IWizardEnabledControl Member

      /// <summary>
      /// Gets a value indicating whether the current page is enabled or not if
      /// the user is allowed to jump here.
      /// Always use this to get the status.
      /// </summary>
      public bool PaneEnabled
      {
         get
         {
            // With no functor every page counts as enabled.
            if (PaneEnabledFunctor != null)
               return PaneEnabledFunctor();

            return true; // default is true
         }
      }


      /// <summary>
      /// This functor is used to provide the information if the page
      /// is enabled or not.
      /// </summary>
      public BoolProvider PaneEnabledFunctor { get; set; }

      /// <summary>
      /// Occurs when the pane is activated or deactivated 
      /// </summary>
      public event EventHandler PaneEnabledChanged;

      private EventHandler paneEnabledHandler;

      /// <summary>
      /// This event handler should be used to call the OnPaneEnabled method.
      /// </summary>
      public EventHandler PaneEnabledHandler
      {
         get
         {
            return this.paneEnabledHandler;
         }
         set
         {
            // The stored delegate becomes the given one plus OnPaneEnabled, so invoking the
            // returned handler also raises PaneEnabledChanged with the same sender and args. A
            // null value leaves only OnPaneEnabled.
            if (this.paneEnabledHandler != null)
            {
               this.paneEnabledHandler -= this.OnPaneEnabled;
            }
            this.paneEnabledHandler = value;
            this.paneEnabledHandler += this.OnPaneEnabled;
         }
      }

      private void OnPaneEnabled(object o, EventArgs e)
      {
         if (this.PaneEnabledChanged != null)
         {
            this.PaneEnabledChanged(o, e);
         }
      }
      #endregion

      #region IWizardInhibitNextPage Member

      /// <summary>
      /// Gets a value indicating whether the page can be closed or not.
      /// Always use this to check if page can be closed.
      /// </summary>
      public bool IsSwitchToNextPageAllowed
      {
         get
         {
            // With no functor, leaving the page is always allowed.
            if (NextPageAllowedFunctor != null)
               return NextPageAllowedFunctor();

            return true;
         }
      }

      /// <summary>
      /// This function is called to determine if the page can be closed.
      /// </summary>
      public BoolProvider NextPageAllowedFunctor { get; set; }
      #endregion

      #region IWizardPaneFlowControl member
      /// <summary>
      /// Occurs when the pane configuration was changed.
      /// </summary>
      public event System.EventHandler PaneConfigurationChanged;

      /// <summary>
      /// Gets a value indicating whether the configuration is complete or not.
      /// </summary>
      public bool PaneConfigurationComplete
      {
         get
         {
            // With no functor the configuration counts as complete.
            if (ConfigurationCompleteFunctor != null)
               return ConfigurationCompleteFunctor();

            return true;
         }
      }

      /// <summary>
      /// This provider has to de defined to determine the status of the configuration.
      /// </summary>
      public BoolProvider ConfigurationCompleteFunctor { get; set; }
      #endregion


      /// <summary>
      /// Public, with an event-handler signature, so it can be attached to change events of child
      /// controls. It forwards their sender and args unchanged.
      /// </summary>
      public void OnConfigurationChanged(Object o, EventArgs e)
      {
         if (PaneConfigurationChanged != null)
         {
            PaneConfigurationChanged(o, e);
         }
      }

      #region IHelpIDSupporter Members
      /// <summary>
      /// Derived pages set or override this, and it stays 0 until they do. The wizard reads it
      /// through the explicit interface member below.
      /// </summary>
      protected virtual int HelpID { get; set; }

      int IHelpIDSupporter.HelpID 
      {
         get { return HelpID; }
      }
      #endregion
   }
}
