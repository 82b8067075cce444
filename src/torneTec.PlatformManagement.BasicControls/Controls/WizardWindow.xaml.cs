/*
 * Hosts an ordered list of wizard panes, tracks the current index and shows the current pane's
 * control in PaneContent. Navigation runs through MoveLeft, MoveRight and Help command bindings.
 * Next and Back first raise the cancellable ActivePaneChanging, then change CurrentPane, which
 * calls PaneLeft on the old pane and PaneEntered on the new one. After that they swap the content
 * and raise ActivePaneChanged. Finish and Cancel notify every IWizardPane, set Result, raise
 * WizardClosed and hide the window; only Dispose actually closes it. The window handle is exposed
 * to both WPF and WinForms Win32 window interfaces so it can own native or WinForms dialogs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using torneTec.Common.Wizard;
using torneTec.Common.HelpAccess;
using System.Collections;
using System.Windows.Interop;
using torneTec.PlatformManagement.Foundation.Utils;
using dResult = System.Windows.Forms.DialogResult;
namespace torneTec.PlatformManagement.BasicControls.Controls
{
   /// <summary>
   /// Interaction logic for WizardWindow.xaml
   /// </summary>
   public partial class WizardWindow : Window, INotifyPropertyChanged, IWizardWPF, System.Windows.Interop.IWin32Window, System.Windows.Forms.IWin32Window, IDisposable
   {

      /// <summary>
      /// Index into _panes; it stays 0 when the list is empty.
      /// </summary>
      private int _currentPane = 0;
      private ObservableCollection<object> _panes = new ObservableCollection<object>();
      private string _wizardCaption = string.Empty;
      /// <summary>
      /// Backing field for Mode; set it through Mode so the buttons are updated.
      /// </summary>
      WizardOperationMode wizardOperationMode;

      public WizardWindow()
      {  
         InitializeComponent();
         // The window itself is the binding source for its own properties such as WizardCaption
         // and ActiveWizardPaneCaption.
         DataContext = this;
         // Stays None until Finish or Cancel runs.
         Result = dResult.None;

         // The window listens to its own events so PaneLeft and PaneEntered run on every
         // CurrentPane change, including SetActivePane and RemoveAllPanes.
         CurrentPaneChanging += new EventHandler(WizardWindow_CurrentPaneChanging);
         CurrentPaneChanged += new EventHandler(WizardWindow_CurrentPaneChanged);

         // All three commands share one CanExecute handler and one Executed handler, which branch
         // on e.Command.
         System.Windows.Input.CommandBinding commandBinding = new System.Windows.Input.CommandBinding(ComponentCommands.MoveLeft);
         commandBinding.Executed += new ExecutedRoutedEventHandler(CommandBinding_Executed);
         commandBinding.CanExecute += new CanExecuteRoutedEventHandler(CommandBinding_CanExecute);
         this.CommandBindings.Add(commandBinding);

         commandBinding = new System.Windows.Input.CommandBinding(ComponentCommands.MoveRight);
         commandBinding.Executed += new ExecutedRoutedEventHandler(CommandBinding_Executed);
         commandBinding.CanExecute += new CanExecuteRoutedEventHandler(CommandBinding_CanExecute);
         this.CommandBindings.Add(commandBinding);

         commandBinding = new System.Windows.Input.CommandBinding(ApplicationCommands.Help);
         commandBinding.Executed += new ExecutedRoutedEventHandler(CommandBinding_Executed);
         commandBinding.CanExecute += new CanExecuteRoutedEventHandler(CommandBinding_CanExecute);
         this.CommandBindings.Add(commandBinding);

         this.Closed += new EventHandler(WizardWindow_Closed);
         this.Loaded += new RoutedEventHandler(WizardWindow_Loaded);
      }

      private void WizardWindow_Loaded(object sender, RoutedEventArgs e)
      {
         // The source is null if the window has no native handle yet, and then no hook is
         // installed.
         HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
         if (source != null)
         {
            source.AddHook((IntPtr hwnd, int msg, IntPtr param, IntPtr lParam, ref bool handled) =>
            {
               // The native help message is marked handled with a nonzero result so it goes no
               // further; help is served through the Help command binding instead.
               if (msg == 0x0053/*WM_HELP*/)
               {
                  handled = true;
                  return new IntPtr(1);
               }
               return IntPtr.Zero;
            });
         }
      }

      private void WizardWindow_Closed(object sender, EventArgs e)
      {
         this.CommandBindings.Clear();
      }

      private void WizardWindow_CurrentPaneChanged(object sender, EventArgs e)
      {
         // ElementAtOrDefault yields null for an index past the end, e.g. index 0 after
         // RemoveAllPanes, so no pane is notified.
         IWizardPane newPane = Panes.ElementAtOrDefault(CurrentPane) as IWizardPane;
         if (newPane != null)
         {
            newPane.PaneEntered();
         }
      }

      void WizardWindow_CurrentPaneChanging(object sender, EventArgs e)
      {
         // Runs before _currentPane is updated, so this lookup finds the pane being left.
         IWizardPane oldPane = Panes.ElementAtOrDefault(CurrentPane) as IWizardPane;
         if (oldPane != null)
         {
            oldPane.PaneLeft();
         }
      }

      /// <summary>
      /// Gets or sets the index of the current pane
      /// </summary>
      public int CurrentPane
      {
         get
         {
            return _currentPane;
         }
         set
         {
            // Assigning the same index raises nothing. Otherwise the order is: old pane left,
            // index stored, new pane entered, then the binding notification.
            if (_currentPane != value)
            {
               OnCurrentPaneChanging();
               _currentPane = value;
               OnCurrentPaneChanged();
               OnPropertyChanged("CurrentPane");
            }
         }
      }

      private void OnCurrentPaneChanging()
      {
         if (CurrentPaneChanging != null)
         {
            CurrentPaneChanging(this, new EventArgs());
         }
      }

      public event EventHandler CurrentPaneChanging;

      private void OnCurrentPaneChanged()
      {
         if (CurrentPaneChanged != null)
         {
            CurrentPaneChanged(this, new EventArgs());
         }
      }

      public event EventHandler CurrentPaneChanged;

      /// <summary>
      /// Gets or sets the panes. Panes are UserControls with the IWizardPane interface or Panes must be derived from WizardUserControl
      /// </summary>
      public ObservableCollection<object> Panes
      {
         get { return _panes; }
         set
         {
            _panes = value;
            OnPropertyChanged("Panes");
         }
      }

      /// <summary>
      /// Gets or sets the wizard caption.
      /// </summary>
      public String WizardCaption
      {
         get { return _wizardCaption; }
         set
         {
            _wizardCaption = value;
            OnPropertyChanged("WizardCaption");
         }
      }

      /// <summary>
      /// Gets the active wizard pane caption or / if not string empty
      /// </summary>
      public string ActiveWizardPaneCaption
      {
         get 
         { 
            // Returns empty when there are no panes or the current pane provides no caption.
            if ((_panes.Count > 0) && (_panes.ElementAt(CurrentPane) is IWizardCaptionStringProvider))
            {
               return ((IWizardCaptionStringProvider)_panes.ElementAt(CurrentPane)).CaptionString;
            }
            return string.Empty;
         }
      }

      /// <summary>
      /// Gets all wizard panes
      /// </summary>
      public IEnumerable<object> WizardPanes
      {
         get { return _panes; }
      }

      /// <summary>
      /// Adds the wizard pane.
      /// </summary>
      /// <param name="pane">The IWizardPane interfaced element.</param>
      public void AddWizardPane(Object pane)
      {
         _panes.Add(pane);

         // Content is always taken from pane 0, so the first pane shows as soon as it is added;
         // later panes appear only through navigation or SetActivePane.
         if (_panes[0] is IWizardControlProvider)
         {
            this.PaneContent.Content = ((IWizardControlProvider)_panes[0]).Control;
         }
      }

      /// <summary>
      /// Removes all panes.
      /// </summary>
      public void RemoveAllPanes()
      {
         _panes.Clear();
         // Raises the pane change events only if the index was nonzero, and then both lookups find
         // no pane because the list is already empty.
         CurrentPane = 0;
      }

      private void Next()
      {

         // E.g. with 3 panes, index 2 is the last one, so nothing moves, but the caption
         // notification below is still raised.
         if (CurrentPane < _panes.Count() - 1)
         {
            // Cancel starts false; an ActivePaneChanging listener may set it to veto the move.
            PaneChangingEventArgs args = new PaneChangingEventArgs(CurrentPane, CurrentPane + 1, false);
            OnActivePaneChanging(args);
            if (!args.Cancel)
            {
               CurrentPane++;

               // A pane that is not an IWizardControlProvider leaves the content area empty.
               if (_panes[CurrentPane] is IWizardControlProvider)
               {
                  this.PaneContent.Content = ((IWizardControlProvider)_panes[CurrentPane]).Control;
               }
               else
               {
                  this.PaneContent.Content = null;
               }
               // The old index is CurrentPane - 1 because the index has already been incremented.
               OnActivePaneChanged(new PaneChangeEventArgs(CurrentPane - 1, CurrentPane));
            }
         }
         // Raised whether or not the move happened.
         OnPropertyChanged("ActiveWizardPaneCaption");
      }

      private void Back()
      {
         if (CurrentPane > 0)
         {
            PaneChangingEventArgs args = new PaneChangingEventArgs(CurrentPane, CurrentPane - 1, false);
            OnActivePaneChanging(args);
            if (!args.Cancel)
            {
               CurrentPane--;

               if (_panes[CurrentPane] is IWizardControlProvider)
               {
                  this.PaneContent.Content = ((IWizardControlProvider)_panes[CurrentPane]).Control;
               }
               else
               {
                  this.PaneContent.Content = null;
               }

               // The old index is CurrentPane + 1 because the index has already been decremented.
               OnActivePaneChanged(new PaneChangeEventArgs(CurrentPane + 1, CurrentPane));
            }
         }
         OnPropertyChanged("ActiveWizardPaneCaption");
      }

      public event PropertyChangedEventHandler PropertyChanged;

      private void OnPropertyChanged(string propertyName)
      {
         if (PropertyChanged != null)
         {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
         }
      }

      private void CancelButton_Click(object sender, RoutedEventArgs e)
      {
         // Every pane is notified, not only the current one.
         foreach (var pane in _panes)
         {
            if (pane is IWizardPane)
            {
               ((IWizardPane)pane).WizardCanceled();
            }
         }

         Result = dResult.Cancel;
         if (WizardClosed != null) 
            WizardClosed.Invoke(this, new EventArgs());
         // Hiding rather than closing keeps the instance alive so the caller can read Result and
         // show the window again.
         Hide();         
      }

      private void FinishButton_Click(object sender, RoutedEventArgs e)
      {
         foreach (var pane in _panes)
         {
            if (pane is IWizardPane)
            {
               ((IWizardPane)pane).WizardFinished();
            }
         }

         Result = dResult.OK;
         if (WizardClosed != null)
             WizardClosed.Invoke(this, new EventArgs());
         Hide();
      }

      /// <summary>
      /// Gets or sets the result of the wizard
      /// </summary>
      public System.Windows.Forms.DialogResult Result { get; set; }

      /// <summary>
      /// Sets the wizard mode. In FinishCancel the cancel button is shown and the finish button reads "Finish".
      /// In Ok the cancel button is collapsed and the finish button reads "Close".
      /// </summary>
      public WizardOperationMode Mode
      {
         get { return wizardOperationMode; }
         set
         {
            wizardOperationMode = value;
            // Any other mode value leaves the buttons as they were.
            switch(Mode)
            {
               case WizardOperationMode.FinishCancel:
                  CancelButton.Visibility = System.Windows.Visibility.Visible;
                  FinishButton.Content = "Finish";
                  break;
               case WizardOperationMode.Ok:
                  CancelButton.Visibility = System.Windows.Visibility.Collapsed;
                  FinishButton.Content = "Close";
                  break;
            }
         }
      }

      /// <summary>
      /// Set only by Dispose; while false, Window_Closing cancels every close.
      /// </summary>
      private bool bClosing;
      public event EventHandler WizardClosed;

      private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         // The close is always cancelled unless Dispose set bClosing. A user close becomes Finish
         // in Ok mode, which has no Cancel button, and Cancel otherwise, and both only hide the
         // window. While the window is disabled, the close is simply swallowed.
         if (!bClosing)
         {
            if (this.IsEnabled)
            {
               if (Mode != WizardOperationMode.Ok)
               {
                  this.CancelButton_Click(this, new RoutedEventArgs());
               }
               else
               {
                  this.FinishButton_Click(this, new RoutedEventArgs());
               }
            }
            e.Cancel = true;
         }
      }

      /// <summary>
      /// Disposes this instance.
      /// </summary>
      public void Dispose()
      {
         // Must be set before Close so Window_Closing lets the close go through.
         bClosing = true;
         Close();
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// Sets the active pane in the TabControl
      /// </summary>
      /// <param name="index">index</param>
      public void SetActivePane(int index)
      {
         // An index equal to or above Count throws, e.g. index 3 with 3 panes. Unlike Next and
         // Back, this raises no ActivePaneChanging or ActivePaneChanged, only the CurrentPane
         // events.
         if (index < Panes.Count())
         {
            CurrentPane = index;
            if (_panes[CurrentPane] is IWizardControlProvider)
            {
               this.PaneContent.Content = ((IWizardControlProvider)_panes[CurrentPane]).Control;
            }
            else
            {
               this.PaneContent.Content = null;
            }
         }
         else
         {
            throw new ArgumentOutOfRangeException();
         }
      }

      private void Help()
      {
         // -1 is passed on when the current pane supplies no help ID.
         int helpID = -1;
         if (_panes[_currentPane] is IHelpIDSupporter)
         {
            helpID = ((IHelpIDSupporter)_panes[_currentPane]).HelpID;
         }

         // If no help manager is registered, the command does nothing.
         IHelpManager helpManager = ServiceProviderAccess.GetType<IHelpManager>();
         if (helpManager != null)
         {
            var file = string.Empty;
            var wih = new WindowInteropHelper(this);
            // An empty file name is passed with HELP_CONTEXT and the context ID, and this window's
            // handle serves as owner.
            helpManager.DisplayHelp(file, helpID, HelpCommands.HELP_CONTEXT, (int)wih.Handle);
         }
      }

      private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
      {
         if (e.Command.Equals(ComponentCommands.MoveLeft))
         {
            e.Handled = true;
            // Back is disabled on the first pane.
            e.CanExecute = !(CurrentPane == 0);
         }
         else if (e.Command.Equals(ComponentCommands.MoveRight))
         {
            e.Handled = true;
            // Next is disabled on the last pane. With no panes, Count - 1 is -1, so Next stays
            // enabled but Next() does nothing.
            e.CanExecute = !(CurrentPane == (Panes.Count()-1));
         }
         else if (e.Command.Equals(ApplicationCommands.Help))
         {
            e.Handled = true;
            // Matches the check in Help(): help is offered only when the current pane implements
            // IHelpIDSupporter.
            if (Panes.ElementAtOrDefault(_currentPane) is IHelpIDSupporter)
            {
               e.CanExecute = true;
            }
            else
            {
               e.CanExecute = false;
            }
         }
      }

      private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
      {

         if (e.Command.Equals(ComponentCommands.MoveRight))
         {
            e.Handled = true;
            Next();
         }
         else if (e.Command.Equals(ComponentCommands.MoveLeft))
         {
            e.Handled = true;
            Back();
         }
         else if (e.Command.Equals(ApplicationCommands.Help))
         {
            e.Handled = true;
            Help();
         }
      }

      private void CommandBinding_Executed_1(object sender, ExecutedRoutedEventArgs e)
      {

      }

      private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
      {
         // Escape always goes to the Cancel path, in either Mode.
         if (e.Key == Key.Escape)
         {
            this.CancelButton_Click(this, new RoutedEventArgs());
         }
      }

      protected void OnActivePaneChanging(PaneChangingEventArgs args)
      {
         if (ActivePaneChanging != null)
         {
            // Listeners are called one by one, and the first that sets Cancel stops the rest from
            // running.
            var listenerInvokers = ActivePaneChanging.GetInvocationList();
            foreach (EventHandler<PaneChangingEventArgs> temp in listenerInvokers)
            {
               temp.Invoke(this, args);
               if (args.Cancel == true)
                  break;
            }
         }
      }

      protected void OnActivePaneChanged(PaneChangeEventArgs args)
      {
         if (ActivePaneChanged != null)
         {
            // Raised only after the index and the content have both changed.
            ActivePaneChanged.Invoke(this, args);
         }
      }

      public event EventHandler<PaneChangingEventArgs> ActivePaneChanging;
      public event EventHandler<PaneChangeEventArgs> ActivePaneChanged;


      #region IWin32Window Support for the WizardWindow

      public IntPtr Handle
      {
         // A fresh helper is made on each call; the handle is IntPtr.Zero until the native window
         // exists.
         get { return new WindowInteropHelper(this).Handle; }
      }

      IntPtr System.Windows.Forms.IWin32Window.Handle
      {
         // The WinForms interface returns the same handle as the public property.
         get { return Handle; }
      }

      #endregion
   }
}
