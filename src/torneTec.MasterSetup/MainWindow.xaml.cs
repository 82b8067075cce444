/*
 * Hosts the MasterSetup main window. When its template is applied it restyles the ModernUI window
 * chrome, and once it loads it scales and sizes itself for the monitor's DPI and work area. It
 * also drives the product search box. The window keeps a static reference to itself in Obj, and
 * the static members read and write the MainWindowViewModel held in Obj's DataContext, so a
 * MainWindow must be constructed before any of them is used. The window is made visible only
 * through OnCommandLineParsedSuccess, which unattended runs skip. Every close request is cancelled
 * and routed through the close button's command, whose enabled state follows DialogConnector's
 * DisableAbort event.
 */
namespace torneTec.SetupGen.MasterSetup
{
    using FirstFloor.ModernUI;
    using FirstFloor.ModernUI.Windows.Controls;
    using Tornetec.SetupGen.Logging;
    using torneTec.SetupGen.Helpers;
    using torneTec.SetupGen.MasterSetup.Base.Enums;
    using torneTec.SetupGen.MasterSetup.Commands;
    using torneTec.SetupGen.MasterSetup.Content;
    using torneTec.SetupGen.MasterSetup.Content.Release;
    using torneTec.SetupGen.MasterSetup.DialogConfiguration;
    using torneTec.SetupGen.MasterSetup.Helper;
    using torneTec.SetupGen.MasterSetup.Helper.Dialog;
    using torneTec.SetupGen.MasterSetup.Helper.Extensions;
    using torneTec.SetupGen.MasterSetup.Main.Session;
    using torneTec.SetupGen.MasterSetup.Properties;
    using torneTec.SetupGen.MasterSetup.ViewModels;
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using DialogResult = System.Windows.Forms.DialogResult;

    /// <summary>
    /// MainWindow (class) for the MasterSetup GUI
    /// </summary>
    public partial class MainWindow
    {
        #region Statics
        /// <summary>
        /// Set in the constructor. The static search-result setters, OnApplyTemplate,
        /// MainWindow_Loaded and SetNavigationMode all reach the view model through it, so they
        /// throw until a MainWindow has been created.
        /// </summary>
        public static MainWindow Obj { get; private set; }
        /// <summary>
        /// Read only in the constructor. MainWindow_Loaded later forces Normal state and maximizes
        /// only for small screens, so this flag decides the window state just until the window has
        /// loaded.
        /// </summary>
        public static bool Maximized { get; set; }
        #endregion

        #region Members
        /// <summary>
        /// Primary-screen size in device pixels, computed once in MainWindow_Loaded from the WPF
        /// device-independent size and the DPI factor; it stays zero before the window has loaded.
        /// </summary>
        public int StartupDesktopResWidth { get; private set; }
        public int StartupDesktopResHeight { get; private set; }

        /// <summary>
        /// Back button taken from the template; OnApplyTemplate keeps it hidden and disabled.
        /// </summary>
        private static ModernButton BackButton { get; set; }
        public static ModernMenu TitleMenu { get; private set; }

        /// <summary>
        /// Last button of the caption-button panel, found in OnApplyTemplate; OnClosing executes
        /// its command only while it is enabled.
        /// </summary>
        public static Button CloseButton { get; private set; }
        /// <summary>
        /// Assigned from the XAML element SearchPanel in the constructor.
        /// </summary>
        public static Grid SearchBox { get; private set; }

        /// <summary>The program's texts (WPF's FrameworkElement.Resources is not used).</summary>
        private new class Resources : Properties.Resources { }
        #endregion

        #region Statics
        /// <summary>
        /// Write-only: pushes the count to the view model as text, showing "-" for zero or negative
        /// values, so 3 becomes "3" while 0 and -1 both become "-". Callers pass -1 to blank the
        /// display.
        /// </summary>
        public static int SearchBoxResultMarked
        {
            set { ((MainWindowViewModel) Obj.DataContext).__SearchBoxResultMarked = value > 0 ? value.ToString() : "-"; }
        }

        /// <summary>
        /// Same conversion as SearchBoxResultMarked, applied to the total number of hits.
        /// </summary>
        public static int SearchBoxResultTotal
        {
            set { ((MainWindowViewModel) Obj.DataContext).__SearchBoxResultTotal = value > 0 ? value.ToString() : "-"; }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Takes the view model from Obj rather than this, so it relies on Obj already pointing at
        /// this window.
        /// </summary>
        public override void OnApplyTemplate()
        {
            var mainWindowVM = (MainWindowViewModel) Obj.DataContext;
            base.OnApplyTemplate();

            var grid = (Grid) GetTemplateChild("LayoutRoot");
            if (grid != null)
            {
                // Only the direct children of each Grid are inspected, and types are compared
                // exactly, so subclasses of these controls are left untouched.
                var childs = grid.GetAllChilds<Grid>();
                foreach (var child in childs)
                {
                    foreach (var c in child.Children)
                    {
                        if (c.GetType() == typeof(ModernButton))
                        {
                            BackButton = (ModernButton) c;
                            BackButton.Visibility = Visibility.Hidden;
                            BackButton.IsEnabled = false;
                            // Setting the height to zero collapses the grid holding the back
                            // button, so it leaves no empty row.
                            child.Height = 00;
                        }

                        if (c.GetType() == typeof(ModernMenu))
                        {
                            TitleMenu = (ModernMenu) c;
                            TitleMenu.Visibility = Visibility.Hidden;
                            TitleMenu.IsEnabled = false;
                        }

                        if (c.GetType() == typeof(TextBlock))
                        {
                            var tb = (TextBlock) c;
                            tb.Visibility = Visibility.Visible;
                            tb.Style = Application.Current.Resources["LeftWindowTitleVertical"] as Style;
                            tb.IsEnabled = true;
                            tb.FontWeight = FontWeights.Bold;
                            tb.FontSize = 10;
                            tb.Name = "LeftBarLabel";
                            // The title is copied from the view model once, here, rather than
                            // bound, so this label shows __LeftBarTitle as it was when the
                            // template was applied.
                            tb.Text = mainWindowVM.__LeftBarTitle;
                            tb.Margin = new Thickness(0, 90, 0, 0);
                            // RenderTransform rotates only the drawing and not the layout slot, so
                            // the label reads bottom-to-top along the left bar while the top
                            // margin of 90 shifts it down.
                            var rotateTransform = new RotateTransform(-90);
                            tb.RenderTransform = rotateTransform;
                        }

                        if (c.GetType() == typeof(ItemsControl))
                        {
                            var ic = (ItemsControl) c;
                            // The help button is looked up only after the ItemsControl has loaded,
                            // when its child elements exist.
                            ic.Loaded += (sender, args) =>
                                         {
                                             var helpButton = ic.GetChild<Button>();
                                             helpButton.Content = null;
                                             helpButton.Style = Application.Current.Resources["BtnHelp"] as Style;
                                             helpButton.Margin = new Thickness(127, 5, -20, 0);

                                             AutomationProperties.SetAutomationId(helpButton, "Window.BtnHelp");
                                             // F1 runs the same command, with the same parameter
                                             // and target, as clicking the help button. The
                                             // binding is added to the window's InputBindings so
                                             // it applies anywhere inside the window.
                                             var keyBinding = new KeyBinding(helpButton.Command, Key.F1, ModifierKeys.None)
                                                              {
                                                                  CommandParameter = helpButton.CommandParameter,
                                                                  CommandTarget = helpButton.CommandTarget
                                                              };
                                             InputBindings.Add(keyBinding);
                                         };
                        }
                    }
                }
            }

            // find Close button for change the command
            var buttons = ((StackPanel) ((Grid) this.FindChild<Button>("Restore").Parent).Parent).GetAllChilds<Button>();
            // The caption buttons share the StackPanel that is the grandparent of the Restore
            // button. Close is taken as the last button, and below maximize and minimize are taken
            // as second and third from last, so this needs at least three buttons in that order.
            CloseButton = buttons[buttons.Count - 1];

            // Replacing the command makes the close button run the setup's own close logic instead
            // of the default window close.
            CloseButton.Command = new CloseButtonCommand(false, false);
            // The event value is a bool meaning abort is disabled, so the close button is enabled
            // only when it is false and no installation abort has happened. WPF controls may be
            // touched only on their dispatcher thread, so a call from another thread is marshalled
            // with a blocking Invoke.
            DialogConnector.Obj.DisableAbort += (s, args) =>
                                                {
                                                    if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                                                    {
                                                        CloseButton.IsEnabled = !(bool) args.Value && !DialogConnector.Obj.InstallationAborted;
                                                    }
                                                    else
                                                    {
                                                        Dispatcher.Invoke(() => CloseButton.IsEnabled = !(bool) args.Value && !DialogConnector.Obj.InstallationAborted);
                                                    }
                                                };

            // Automation IDs give UI automation stable names for the window and its three caption
            // buttons.
            AutomationProperties.SetAutomationId(this, "Window.Form");
            AutomationProperties.SetAutomationId(buttons[buttons.Count - 1], "Window.BtnClose");
            AutomationProperties.SetAutomationId(buttons[buttons.Count - 2], "Window.BtnMaximize");
            AutomationProperties.SetAutomationId(buttons[buttons.Count - 3], "Window.BtnMinimize");

            // Every change of window size calls Product's splitter handler, the same handler named
            // for drag completion.
            this.SizeChanged += Product.OnProductSetGridSplitterResizeDragCompleted;
        }

        /// <summary>
        /// Cancels every close request, however it is raised, and instead runs the close button's
        /// command when that button exists and is enabled; while abort is disabled, closing the
        /// window does nothing. Cancel is set after base.OnClosing, so Closing subscribers see the
        /// incoming value. Exceptions are logged and swallowed.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            try
            {
                base.OnClosing(e);
                e.Cancel = true;
                if (CloseButton != null && CloseButton.IsEnabled)
                {
                    CloseButton.Command.Execute(null);
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.LogErrorMessage("OnClosing ignored at close event!");
                Logger.Instance.LogErrorMessage(Resources.Error_in_Startup, exception.Message);
            }
        }
        #endregion

        #region Handler
        /// <summary>
        /// Shows the window and its taskbar entry unless the run is unattended, then unsubscribes
        /// itself, so each subscription fires at most once. The optional parameters let the
        /// constructor call it directly when ShowAllways is set; that call also removes the
        /// subscription, so a later event does nothing.
        /// </summary>
        private void OnCommandLineParsedSuccess(object sender = null,
                                                EventArgs e = null)
        {
            try
            {
                if (!Base.CmdLine.MsCmdLineStates.Unattended)
                {
                    DsModernDialog.Visible = true;
                    Visibility = Visibility.Visible;
                    ShowInTaskbar = true;
                }
                DialogConnector.Obj.CommandLineParsedSuccess -= OnCommandLineParsedSuccess;
            }
            catch (Exception exception)
            {
                Logger.Instance.LogErrorMessage("OnCommandLineParsedSuccess ignored at close event!");
                Logger.Instance.LogErrorMessage(Resources.Error_in_Startup, exception.Message);
            }
        }

        /// <summary>
        /// Clears the placeholder (the search phrase formatted with the singular item name) when
        /// the box gains focus, so typing starts from empty; text the user typed is kept. Both step
        /// buttons are enabled on every focus.
        /// </summary>
        private void OnSearchBoxGotFocus(object sender,
                                         RoutedEventArgs e)
        {
            var cb = (ComboBox) sender;
            if (cb.Text == string.Format(Resources.SearchBox_SearchProductPhrase, DialogConnector.Obj.ItemNameSingular))
            {
                cb.Text = string.Empty;
            }
            var mainWindowVM = (MainWindowViewModel) DataContext;
            mainWindowVM.__SearchNextButtonEnable = true;
            mainWindowVM.__SearchPreviousButtonEnable = true;
        }

        /// <summary>
        /// Restores the placeholder when the box is left empty and blanks both counters to "-"
        /// through the -1 convention.
        /// </summary>
        private void OnSearchBoxLostFocus(object sender,
                                          RoutedEventArgs e)
        {
            var cb = (ComboBox) sender;
            if (string.IsNullOrEmpty(cb.Text))
            {
                cb.Text = string.Format(Resources.SearchBox_SearchProductPhrase, DialogConnector.Obj.ItemNameSingular);
                SearchBoxResultMarked = -1;
                SearchBoxResultTotal = -1;
            }
        }

        private void OnSearchBoxHitEnter(object sender,
                                         KeyEventArgs e)
        {
            // Only Return is handled; every other key is ignored here.
            if (e.Key == Key.Return)
            {
                var cb = (ComboBox) sender;
                var mainWindowVM = (MainWindowViewModel) DataContext;

                // get the UIElement with Focusable == true
                UIElement ui = (UIElement) cb.Parent;
                // Walks up from the combo box's parent to the first focusable ancestor. Making
                // that ancestor the focused element of the combo box's focus scope takes focus off
                // the box before the search runs.
                while (ui != null)
                {
                    if (ui.Focusable)
                    {
                        break;
                    }
                    ui = (UIElement) ((FrameworkElement) ui).Parent;
                }
                // move the focus
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(cb), ui);

                // An empty box, or one still showing the placeholder, means no search: the stored
                // product search details, counters and selection are reset and the empty command
                // runs. Any other text is searched starting from its first hit.
                if (string.IsNullOrEmpty(cb.Text) ||
                    cb.Text == string.Format(Resources.SearchBox_SearchProductPhrase, DialogConnector.Obj.ItemNameSingular))
                {
                    Product.SearchProductSetDetails = null;
                    SearchBoxResultMarked = -1;
                    SearchBoxResultTotal = -1;
                    // Setting SelectedIndex to -1 raises SelectionChanged with no selected item,
                    // which OnSearchSelectionChanged ignores.
                    Obj.SearchComboBox.SelectedIndex = -1;
                    mainWindowVM.__BlankSearchPhrase = string.Format(Resources.SearchBox_SearchProductPhrase, DialogConnector.Obj.ItemNameSingular);
                    mainWindowVM.__SearchBoxEmptyCommand.Execute(null);
                }
                else
                {
                    mainWindowVM.__SearchBoxStepCommand.Execute("First");
                }
            }
        }

        /// <summary>
        /// Picking an entry from the drop-down copies it into the box, moves focus away as on
        /// Return and searches from the first hit. A selection cleared to null does nothing.
        /// </summary>
        private void OnSearchSelectionChanged(object sender,
                                              SelectionChangedEventArgs e)
        {
            var cb = (ComboBox) sender;

            if (cb.SelectedItem != null)
            {
                cb.Text = cb.SelectedItem.ToString();

                // get the UIElement with Focusable == true
                FrameworkElement fe = (FrameworkElement) cb.Parent;
                while (fe != null)
                {
                    if (fe.Focusable)
                    {
                        break;
                    }
                    fe = (FrameworkElement) fe.Parent;
                }
                // move the focus
                FocusManager.SetFocusedElement(FocusManager.GetFocusScope(cb), fe);

                ((MainWindowViewModel) DataContext).__SearchBoxStepCommand.Execute("First");
            }
        }

        /// <summary>
        /// Opening the drop-down resets the text to the selected value, discarding text typed since
        /// that selection; with nothing selected the text is kept.
        /// </summary>
        private void OnSearchComboBoxDropDownOpened(object sender,
                                                    EventArgs e)
        {
            var cb = (ComboBox) sender;
            if (cb.SelectedValue != null)
            {
                cb.Text = cb.SelectedValue.ToString();
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        public MainWindow()
        {
            Focus();

            InitializeComponent();
            // Sizing needs a PresentationSource and its DPI transform, which exist once the window
            // is loaded, so it happens in MainWindow_Loaded.
            Loaded += MainWindow_Loaded;
            if (Maximized)
            {
                WindowState = WindowState.Maximized;
            }
            // Obj is published here, but DataContext is assigned only a few lines later, so until
            // then Obj's view model is null.
            Obj = this;
            SearchBox = SearchPanel;

            DialogConnector.Obj.CommandLineParsedSuccess += OnCommandLineParsedSuccess;
            // Setting the event releases one thread waiting on the session's AutoResetEvent. It
            // comes after the subscription above, so the window already listens for
            // CommandLineParsedSuccess when that thread resumes.
            MasterSetupSession.AutoResetEvent.Set();

            DataContext = new MainWindowViewModel();

            // With ShowAllways the window is shown at once instead of waiting for the parsed
            // event.
            if (DialogConnector.Obj.ShowAllways)
            {
                OnCommandLineParsedSuccess();
            }
        }

        /// <summary>
        /// Scales the content for the monitor DPI, records the primary-screen size, fits the window
        /// into a small work area and chooses between normal and maximized state. The DPI factor
        /// must be known before the screen size is converted, and the size limits are set before
        /// the final WindowState is chosen.
        /// </summary>
        private void MainWindow_Loaded(object sender,
                                       RoutedEventArgs e)
        {
            var dpiAwareness = ModernUIHelper.GetDpiAwareness();

            Logger.Instance.LogTraceMessage(string.Format("dpiAwareness: {0}", dpiAwareness));
            Logger.Instance.LogTraceMessage(string.Format("DpiInformation.MonitorDpiX: {0}", DpiInformation.MonitorDpiX));
            Logger.Instance.LogTraceMessage(string.Format("DpiInformation.MonitorDpiY: {0}", DpiInformation.MonitorDpiY));
            Logger.Instance.LogTraceMessage(string.Format("DpiInformation.ScaleX: {0}", DpiInformation.ScaleX));
            Logger.Instance.LogTraceMessage(string.Format("DpiInformation.ScaleY: {0}", DpiInformation.ScaleY));
            Logger.Instance.LogTraceMessage(string.Format("DpiInformation.WpfDpiX: {0}", DpiInformation.WpfDpiX));
            Logger.Instance.LogTraceMessage(string.Format("DpiInformation.WpfDpiY: {0}", DpiInformation.WpfDpiY));

            var dpiHeightFactor = 1.0;
            var dpiWidthFactor = 1.0;
            var heightFactor = 1.0;
            var widthFactor = 1.0;

            var source = PresentationSource.FromVisual(this);
            if (source != null)
            {
                if (source.CompositionTarget != null)
                {
                    // TransformToDevice holds the DPI scale, for example 1.5 on both axes at 144
                    // DPI. The content is scaled by its inverse (1/1.5 ≈ 0.667), so layout units
                    // map one-to-one onto device pixels instead of growing with DPI.
                    var m = source.CompositionTarget.TransformToDevice;
                    dpiWidthFactor = m.M11;
                    dpiHeightFactor = m.M22;

                    Logger.Instance.LogTraceMessage(string.Format("m.M11: {0}", m.M11));
                    Logger.Instance.LogTraceMessage(string.Format("m.M22: {0}", m.M22));

                    heightFactor = 1 / dpiHeightFactor;
                    widthFactor = 1 / dpiWidthFactor;
                    MinWidth = 1024 / dpiWidthFactor;
                    MinHeight = 768 / dpiHeightFactor;
                    LayoutTransform = new ScaleTransform(widthFactor, heightFactor);
                }
            }

            Logger.Instance.LogTraceMessage(string.Format("DpiHeightFactor: {0}", dpiHeightFactor));
            Logger.Instance.LogTraceMessage(string.Format("DpiWidthFactor:  {0}", dpiWidthFactor));

            // Converts device-independent size to device pixels: 1280 x 720 units at scale 1.5
            // gives 1920 x 1080. Without a PresentationSource both factors stay 1.0.
            StartupDesktopResHeight = (int) (SystemParameters.PrimaryScreenHeight * dpiHeightFactor);
            StartupDesktopResWidth = (int) (SystemParameters.PrimaryScreenWidth * dpiWidthFactor);
            Logger.Instance.LogTraceMessage(string.Format("StartupDesktopResHeight: {0}", StartupDesktopResHeight));
            Logger.Instance.LogTraceMessage(string.Format("StartupDesktopResWidth:  {0}", StartupDesktopResWidth));

            // define min width and height for window
            MinWidth = Width;
            MinHeight = Height;
            // WorkArea is the primary screen's area outside the taskbar, in device-independent
            // units.
            var workingArea = SystemParameters.WorkArea;

            // screenresolution too small 1024x768
            if (workingArea.Height < 768)
            {
                // A work area shorter than 768, for example 728, shrinks the window and its
                // minimum to 718, leaving a 10-unit margin. The width check below works the same
                // way against 1024.
                Logger.Instance.LogTraceMessage("Limited Height");
                MinHeight = workingArea.Height - 10;
                Height = MinHeight;
            }
            if (workingArea.Width < 1024)
            {
                Logger.Instance.LogTraceMessage("Limited Width");
                MinWidth = workingArea.Width - 10;
                Width = MinWidth;
            }

            // force it to show in normal state
            WindowState = WindowState.Normal;
            // Normal state is forced first, so the small-screen test below alone decides
            // maximizing, whatever Maximized said.
            WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // Maximizes only when both physical dimensions are within 1024 x 768. A 1024 x 768
            // screen is maximized; 1280 x 720 is not, because its width exceeds 1024.
            if (StartupDesktopResHeight <= 768 &&
                StartupDesktopResWidth <= 1024)
            {
                Logger.Instance.LogTraceMessage("Limited Width and Height: Show maximized");
                WindowState = WindowState.Maximized;
            }

            Logger.Instance.LogTraceMessage(string.Format("this.Width    : {0}", Width));
            Logger.Instance.LogTraceMessage(string.Format("this.Height   : {0}", Height));
            Logger.Instance.LogTraceMessage(string.Format("this.MinWidth : {0}", MinWidth));
            Logger.Instance.LogTraceMessage(string.Format("this.MinHeight: {0}", MinHeight));

            var mainWindowVM = (MainWindowViewModel)Obj.DataContext;
            // The view model centres the window only in Normal state; a maximized window is not
            // centred.
            if (WindowState == WindowState.Normal)
            {
                mainWindowVM.CenterWindow();
            }
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Sets the release title and left-bar label and maps the install state to a mode name
        /// stored as a string, with Configonly taking precedence over DialogConnector.Obj.RunMode.
        /// OnApplyTemplate copies __LeftBarTitle into its label at the moment the template is
        /// applied.
        /// </summary>
        public static void SetNavigationMode()
        {
            var mainWindowVM = (MainWindowViewModel)Obj.DataContext;
            mainWindowVM.__ReleaseTitle = Resources.MainWindow_SetNavigationMode_torneTec_Setup;
            mainWindowVM.__LeftBarTitle = "SETUP";

            if (Base.CmdLine.MsCmdLineStates.Configonly)
            {
                mainWindowVM.__ReleaseMode = InstallModeEnum.Configure.ToString();
                mainWindowVM.__LeftBarTitle = "CONFIGURE";
            }
            else
            {
                // Modification, Repairing, NewRepair, NewUpdate and any unlisted state all map to
                // Update. Only New, Uninstall and FileLister get modes of their own, and NewRepair
                // and NewUpdate also relabel the left bar as CONTINUE.
                switch (DialogConnector.Obj.RunMode)
                {
                    case InstallStateEnum.New:
                        mainWindowVM.__ReleaseMode = InstallModeEnum.New.ToString();
                        break;

                    case InstallStateEnum.Modification:
                        mainWindowVM.__ReleaseMode = InstallModeEnum.Update.ToString();
                        break;

                    case InstallStateEnum.Repairing:
                        mainWindowVM.__ReleaseMode = InstallModeEnum.Update.ToString();
                        break;

                    case InstallStateEnum.Uninstall:
                        mainWindowVM.__ReleaseMode = InstallModeEnum.Remove.ToString();
                        break;

                    case InstallStateEnum.NewRepair:
                        mainWindowVM.__ReleaseMode = InstallModeEnum.Update.ToString();
                        mainWindowVM.__LeftBarTitle = "CONTINUE";
                        break;

                    case InstallStateEnum.NewUpdate:
                        mainWindowVM.__ReleaseMode = InstallModeEnum.Update.ToString();
                        mainWindowVM.__LeftBarTitle = "CONTINUE";
                        break;

                    case InstallStateEnum.FileLister:
                        mainWindowVM.__ReleaseMode = InstallModeEnum.FileLister.ToString();
                        break;

                    default:
                        mainWindowVM.__ReleaseMode = InstallModeEnum.Update.ToString();
                        break;
                }
            }
        }
        #endregion
    }
}
