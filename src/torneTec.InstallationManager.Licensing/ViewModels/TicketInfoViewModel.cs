/*
 * Backs the ticket-info page. It keeps two ticket-info strategies, one for each ticket-ID input
 * mode, and sends Reset and navigation to whichever one matches the parent's current mode. The
 * mode lives only on the parent view model, so every parent property change is raised again here
 * as a change of all properties. That lets bindings re-read the mode and the strategy.
 */
using DelegateCommand = Prism.Commands.DelegateCommand;
using System;
using System.ComponentModel;
using System.Windows.Input;
using torneTec.InstallationManager.Licensing.Misc;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.InstallationManager.Views;
using torneTec.SessionManager;
using Prism.Regions;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
   public class TicketInfoViewModel : LicenseAdministrationScenarioViewModel, IConfirmNavigationRequest
   {
      /// <summary>
      /// Both strategies are built once per view model, so switching the input mode back and forth
      /// hands out the same two instances rather than new ones.
      /// </summary>
      readonly TicketInfoStrategy ticketInfoExplicitInput = 
         TicketInfoStrategy.Create (TicketIdInputMode.Explicit);
      readonly TicketInfoStrategy ticketInfoDirectContainerAccessInput = 
         TicketInfoStrategy.Create (TicketIdInputMode.DirectContainerAccess);

      /// <summary>
      /// Controls the visibility of some elements of the IM GUI.
      /// </summary>
      public TicketInfoTicketVisibilityViewModel TicketVisibility { get; } = new TicketInfoTicketVisibilityViewModel ();

      public TicketInfoViewModel (LicenseAdministrationScenarioStartupViewModel parentViewModel) : base (parentViewModel)
      {
         // The subscription goes through the cast ParentViewModel, so the parent passed in must be
         // a TicketInfoStartupViewModel; for any other parent the cast yields null here.
         ParentViewModel.PropertyChanged += ParentViewModelOnPropertyChanged;

         ConfigureTicketVisibilityCommand = new DelegateCommand (ConfigureTicketVisibility);
      }

      public string DisplayName => torneTec.InstallationManager.Licensing.Properties.Resources.TicketInfoViewModel_DisplayName;

      public string Description => torneTec.InstallationManager.Licensing.Properties.Resources.TicketInfoViewModel_LongDescription;

      public override string DisplayNameFinish => string.Empty;

      /// <summary>
      /// The `as` cast gives null when the base parent is a
      /// LicenseAdministrationScenarioStartupViewModel of another kind.
      /// </summary>
      internal TicketInfoStartupViewModel ParentViewModel => base.ParentViewModel as TicketInfoStartupViewModel;

      public TicketInfoStrategy CurrentTicketInfoStrategy
      {
         get
         {
            switch (TicketIdInputMode)
            {
               case TicketIdInputMode.Explicit:
                  return ticketInfoExplicitInput;
               case TicketIdInputMode.DirectContainerAccess:
                  return ticketInfoDirectContainerAccessInput;
               default:
                  // Any mode other than Explicit and DirectContainerAccess yields no strategy.
                  return null;
            }
         }
      }

      public TicketIdInputMode TicketIdInputMode => ParentViewModel.TicketIdInputMode;

      /// <summary>
      /// The command used to configure the ticket visibility.
      /// </summary>
      public ICommand ConfigureTicketVisibilityCommand { get; }

      protected internal override void Reset ()
      {
         CurrentTicketInfoStrategy.Reset ();
      }

      private void ParentViewModelOnPropertyChanged (object sender, PropertyChangedEventArgs propertyChangedEventArgs)
      {
         // An empty property name tells bindings that all properties changed, so TicketIdInputMode
         // and CurrentTicketInfoStrategy are re-read whichever parent property changed.
         OnPropertyChanged (string.Empty);
      }

      private void ConfigureTicketVisibility ()
      {
         try
         {
            var configureBooleanPropertiesDialog =
               new ConfigureBooleanPropertiesDialog
               {
                  DataContext = TicketVisibility
               };
            // ShowDialog blocks until the dialog is closed; the dialog is bound to the shared
            // TicketVisibility instance through its data context.
            configureBooleanPropertiesDialog.ShowDialog ();
         }
         catch (Exception ex)
         {
            // Failures while creating or showing the dialog are logged here instead of reaching
            // the command's caller.
            SessionManagerLogging.WriteExceptionLogEntry (GetType (), true, ex, nameof (ConfigureTicketVisibility));
         }
      }

      public void ConfirmNavigationRequest(NavigationContext navigationContext, Action<bool> continuationCallback)
      {
         // Navigation away from this page is always confirmed at once, without asking the user.
         continuationCallback(true);
      }

      public override void OnNavigatedTo(NavigationContext navigationContext)
      {
         base.OnNavigatedTo(navigationContext);
         // The context goes to the strategy for the mode that is current at navigation time.
         CurrentTicketInfoStrategy.OnNavigatedTo (navigationContext);
      }
   }
}
