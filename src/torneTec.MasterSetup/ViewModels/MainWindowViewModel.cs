/*
 * Holds the main window's bindable state: the release title, label, mode and URLs, the left bar
 * title, the search box's enable flags, result counters and tooltips, and the list of custom EULA
 * view models. The constructor attaches to the application's main window, which must already exist
 * and be a DpiAwareWindow. From then on it reacts to that window's DPI, size and state changes.
 * DPI and size changes raise a notification with a null property name so bindings re-read their
 * values. A DPI change, or a restore that leaves the window above the screen top, also recenters
 * it in the work area.
 */
namespace torneTec.SetupGen.MasterSetup.ViewModels
{
  using System.Collections.Generic;
  using System.Windows;
  using System.Windows.Input;

  using torneTec.SetupGen.MasterSetup.Commands;
  using torneTec.SetupGen.MasterSetup.DialogConfiguration;
  using torneTec.SetupGen.MasterSetup.Properties;
  using torneTec.SetupGen.MasterSetup.ViewModels;

  using FirstFloor.ModernUI.Windows.Controls;

  public class MainWindowViewModel : BaseViewModel
  {
    /// <summary>
    /// Window that the handlers read and move. Its events hold references to this view model for as
    /// long as the subscriptions stay attached.
    /// </summary>
    private DpiAwareWindow wnd;

    /// <summary>
    /// The release title starts with a resource text and the left bar title with a fixed literal;
    /// the other release fields start null until set.
    /// </summary>
    private string __releaseTitle = Resources.MainWindow_SetNavigationMode_torneTec_Setup;
    private string __leftBarTitle = "SETUP";
    private string _releaseLabel;
    private string _releaseMode;

    private string _releaseUrl;
    private string _baseUrl;

    private bool _searchNextButtonEnable;
    private bool _searchPreviousButtonEnable;
    private string _blankSearchPhrase;
    private string _searchBoxResultMarked;
    private string _searchBoxResultTotal;

    private string _searchPhraseTooltip;
    private string _searchPreviousTooltip;
    private string _searchNextTooltip;
    private string _searchCloseTooltip;

    /// <summary>
    /// Unlike the other commands, this one has a public setter, and replacing it raises no change
    /// notification.
    /// </summary>
    public ICommand __UrlCommand { get; set; }
    public ICommand __SearchBoxStepCommand { get; private set; }
    public ICommand __SearchBoxEmptyCommand { get; private set; }

    public string __ReleaseLabel
    {
      get
      {
        return _releaseLabel;
      }

      set
      {
        if (_releaseLabel == value)
          return;

        _releaseLabel = value;
        OnPropertyChanged("__ReleaseLabel");
      }
    }

    public string __ReleaseMode
    {
      get
      {
        return _releaseMode;
      }

      set
      {
        if (_releaseMode == value)
          return;

        _releaseMode = value;
        OnPropertyChanged("__ReleaseMode");
      }
    }

    public string __ReleaseTitle
    {
      get
      {
        return __releaseTitle;
      }

      set
      {
        if (__releaseTitle == value)
          return;

        __releaseTitle = value;
        OnPropertyChanged("__ReleaseTitle");
      }
    }

    public string __LeftBarTitle
    {
      get
      {
        return __leftBarTitle;
      }

      set
      {
        if (__leftBarTitle == value)
          return;

        __leftBarTitle = value;
        OnPropertyChanged("__LeftBarTitle");
      }
    }

    public string __ReleaseUrl
    {
      get
      {
        return _releaseUrl;
      }

      set
      {
        if (_releaseUrl == value)
          return;

        _releaseUrl = value;
        OnPropertyChanged("__ReleaseUrl");
      }
    }

    public string __BaseUrl
    {
      get
      {
        return _baseUrl;
      }

      set
      {
        if (_baseUrl == value)
          return;

        _baseUrl = value;
        OnPropertyChanged("__BaseUrl");
      }
    }

    public bool __SearchNextButtonEnable
    {
      get
      {
        return _searchNextButtonEnable;
      }

      set
      {
        if (_searchNextButtonEnable == value)
          return;

        _searchNextButtonEnable = value;
        OnPropertyChanged("__SearchNextButtonEnable");
      }
    }

    public bool __SearchPreviousButtonEnable
    {
      get
      {
        return _searchPreviousButtonEnable;
      }

      set
      {
        if (_searchPreviousButtonEnable == value)
          return;

        _searchPreviousButtonEnable = value;
        OnPropertyChanged("__SearchPreviousButtonEnable");
      }
    }

    public string __BlankSearchPhrase
    {
      get
      {
        return _blankSearchPhrase;
      }

      set
      {
        if (_blankSearchPhrase == value)
          return;

        _blankSearchPhrase = value;
        OnPropertyChanged("__BlankSearchPhrase");
      }
    }

    public string __SearchBoxResultMarked
    {
      get
      {
        return _searchBoxResultMarked;
      }

      set
      {
        if (_searchBoxResultMarked == value)
          return;

        _searchBoxResultMarked = value;
        OnPropertyChanged("__SearchBoxResultMarked");
      }
    }

    public string __SearchBoxResultTotal
    {
      get
      {
        return _searchBoxResultTotal;
      }

      set
      {
        if (_searchBoxResultTotal == value)
          return;

        _searchBoxResultTotal = value;
        OnPropertyChanged("__SearchBoxResultTotal");
      }
    }

    public string __SearchPhraseTooltip
    {
      get
      {
        return _searchPhraseTooltip;
      }

      set
      {
        if (_searchPhraseTooltip == value)
          return;

        _searchPhraseTooltip = value;
        OnPropertyChanged("__SearchPhraseTooltip");
      }
    }

    public string __SearchPreviousTooltip
    {
      get
      {
        return _searchPreviousTooltip;
      }

      set
      {
        if (_searchPreviousTooltip == value)
          return;

        _searchPreviousTooltip = value;
        OnPropertyChanged("__SearchPreviousTooltip");
      }
    }

    public string __SearchNextTooltip
    {
      get
      {
        return _searchNextTooltip;
      }

      set
      {
        if (_searchNextTooltip == value)
          return;

        _searchNextTooltip = value;
        OnPropertyChanged("__SearchNextTooltip");
      }
    }

    public string __SearchCloseTooltip
    {
      get
      {
        return _searchCloseTooltip;
      }

      set
      {
        if (_searchCloseTooltip == value)
          return;

        _searchCloseTooltip = value;
        OnPropertyChanged("__SearchCloseTooltip");
      }
    }

    /// <summary>
    /// List of the custom eula dialogs
    /// </summary>
    public List<EulaViewModel2> CustomEulaDialogModels { get; set; }

    public MainWindowViewModel()
    {
      // The cast throws InvalidCastException if the main window is another type. If no main window
      // is set yet, the cast yields null and the first subscription throws NullReferenceException.
      // So this view model must be created after the DpiAwareWindow is the main window.
      wnd = (DpiAwareWindow)App.Current.MainWindow;
      wnd.DpiChanged += OnWndDpiChanged;
      wnd.SizeChanged += OnWndSizeChanged;
      wnd.StateChanged += OnWndStateChanged;

      __UrlCommand = new UrlCommand();
      __SearchBoxStepCommand = new SearchBoxStepCommand();
      __SearchBoxEmptyCommand = new SearchBoxEmptyCommand();
      // Both navigation buttons start enabled, and both counters show a dash placeholder until a
      // search fills them.
      __SearchNextButtonEnable = true;
      __SearchPreviousButtonEnable = true;
      __BlankSearchPhrase = string.Format(Resources.SearchBox_SearchProductPhrase, DialogConnector.Obj.ItemNameSingular);
      __SearchBoxResultMarked = "-";
      __SearchBoxResultTotal = "-";
      __SearchPhraseTooltip = Resources.Enter_a_text_be_searched;
      __SearchPreviousTooltip = Resources.Go_to_the_previous_tooltip;
      __SearchNextTooltip = Resources.Go_to_the_next_tooltip;
      __SearchCloseTooltip = Resources.Delete_the_search_results;

      // Starts empty; ResetCustomEulaCheckBoxStatus later iterates whatever models have been added
      // here.
      CustomEulaDialogModels = new List<EulaViewModel2>();
    }

    /// <summary>
    /// Only a negative Top after returning to Normal triggers recentering; a window restored at a
    /// non-negative Top keeps its position.
    /// </summary>
    private void OnWndStateChanged(object sender, System.EventArgs e)
    {
      // Workaround for an ModernUIWindow restore issue: The DpiAwareWindow is not positioned in the center
      if (wnd.WindowState == WindowState.Normal && wnd.Top < 0)
        CenterWindow();
    }

    /// <summary>
    /// Sets CheckBoxAgreeChecked to false on every custom EULA model; with an empty list nothing
    /// happens.
    /// </summary>
    public void ResetCustomEulaCheckBoxStatus()
    {
      foreach (var customEula in CustomEulaDialogModels)
      {
        customEula.CheckBoxAgreeChecked = false;
      }
    }

    private void OnWndDpiChanged(object sender, System.EventArgs e)
    {
      CenterWindow();
      // Refresh ALL binded data
      OnPropertyChanged(null);
    }

    /// <summary>
    /// Refreshes every binding on each resize but does not recenter, so a resized window keeps its
    /// position.
    /// </summary>
    private void OnWndSizeChanged(object sender, SizeChangedEventArgs e)
    {
      OnPropertyChanged(null);
    }

    /// <summary>
    /// Centers the window in the primary screen's work area, adding the area's offset so an area
    /// not starting at zero is respected. Example: work area Left 0 and Width 1920 with a window
    /// Width of 800 give Left = (1920 - 800) / 2 + 0 = 560. A window larger than the area gets a
    /// negative coordinate.
    /// </summary>
    public void CenterWindow()
    {
      Rect area = System.Windows.SystemParameters.WorkArea;
      wnd.Left = ((area.Width - wnd.Width) / 2) + area.Left;
      wnd.Top = ((area.Height - wnd.Height) / 2) + area.Top;
    }
  }
}
