/*
 * Supplies the help page with its bindable data: a documentation PDF entry, six web link entries,
 * a home URL, two mail addresses and an image. The constructor reads all of these once from
 * DialogConnector.Obj and the resource strings, and creates four commands the view can bind to
 * open them. The install text and install visibility live in static fields that static properties
 * can set without an instance. Once an instance exists, as Obj, those static setters go through it
 * so bound views are notified. A value set statically before construction sits in the shared
 * field, and the view reads it when it first binds.
 */
namespace torneTec.SetupGen.MasterSetup.ViewModels
{
  using System;
  using System.Windows;
  using System.Windows.Input;

  using torneTec.SetupGen.MasterSetup.Commands;
  using torneTec.SetupGen.MasterSetup.DialogConfiguration;
  using torneTec.SetupGen.MasterSetup.Properties;
  using torneTec.SetupGen.MasterSetup.ViewModels;

  public class HelpViewModel : BaseViewModel
  {
    /// <summary>
    /// Last constructed instance. It is null until the first constructor runs and is replaced by
    /// each later construction, so the static setters always target the newest instance.
    /// </summary>
    public static HelpViewModel Obj { get; private set; }

    public ICommand __UriCommand { get; private set; }
    public ICommand __UrlCommand { get; private set; }
    public ICommand __MailtoCommand { get; private set; }
    public ICommand __FileCommand { get; private set; }

    /// <summary>
    /// These and the link properties below have private setters that raise no change notification,
    /// so views see only the values assigned in the constructor.
    /// </summary>
    public string __LinkPdf { get; private set; }
    public string __LinkPdfTooltip { get; private set; }
    public string __LinkPdfTitle { get; private set; }
    public string __LinkPdfSubtitle { get; private set; }

    #region Link 1..6
    public string __Link1Url { get; private set; }
    public string __Link1Tooltip { get; private set; }
    public string __Link1Title { get; private set; }
    public string __Link1Subtitle { get; private set; }

    public string __Link2Url { get; private set; }
    public string __Link2Tooltip { get; private set; }
    public string __Link2Title { get; private set; }
    public string __Link2Subtitle { get; private set; }

    public string __Link3Url { get; private set; }
    public string __Link3Tooltip { get; private set; }
    public string __Link3Title { get; private set; }
    public string __Link3Subtitle { get; private set; }

    public string __Link4Url { get; private set; }
    public string __Link4Tooltip { get; private set; }
    public string __Link4Title { get; private set; }
    public string __Link4Subtitle { get; private set; }

    public string __Link5Url { get; private set; }
    public string __Link5Tooltip { get; private set; }
    public string __Link5Title { get; private set; }
    public string __Link5Subtitle { get; private set; }

    public string __Link6Url { get; private set; }
    public string __Link6Tooltip { get; private set; }
    public string __Link6Title { get; private set; }
    public string __Link6Subtitle { get; private set; }
    #endregion

    public string __HomeUrl { get; private set; }

    public string __MainMail { get; private set; }
    public string __SupportMail { get; private set; }

    public Uri __HelpImagePath { get; private set; }

    /// <summary>
    /// Static entry point that shares _installText with __InstallText. With an instance alive, the
    /// value goes through the instance setter, which raises PropertyChanged. Without one it is
    /// stored directly and nothing is notified, but the instance getter returns it later because
    /// both read the same field.
    /// </summary>
    public static string InstallText
    {
      get
      {
        return _installText;
      }

      set
      {
        if (Obj != null)
        {
          Obj.__InstallText = value;
        }
        else
        {
          _installText = value;
        }
      }
    }

    /// <summary>
    /// Static, so a value set before any instance exists survives and is shared by every instance.
    /// </summary>
    private static string _installText;

    public string __InstallText
    {
      get
      {
        return _installText;
      }

      set
      {
        // Equal values return early to avoid a redundant PropertyChanged; strings are compared by
        // value.
        if (_installText == value)
          return;

        _installText = value;
        OnPropertyChanged("__InstallText");
      }
    }

    /// <summary>
    /// Not initialized, so it starts as Visibility.Visible, the enum's zero value.
    /// </summary>
    private Visibility _installTextVisible;

    public Visibility __InstallTextVisible
    {
      get
      {
        return _installTextVisible;
      }

      set
      {
        if (_installTextVisible == value)
          return;

        _installTextVisible = value;
        OnPropertyChanged("__InstallTextVisible");
      }
    }

    private string _installAbortedMessage = string.Empty;
    public string __InstallAbortedMessage
    {
      get
      {
        return _installAbortedMessage;
      }

      set
      {
        if (_installAbortedMessage == value)
          return;

        _installAbortedMessage = value;
        OnPropertyChanged("__InstallAbortedMessage");
      }
    }

    /// <summary>
    /// Starts Collapsed, so the abort message stays hidden until a caller sets this flag.
    /// </summary>
    private Visibility _installAbortedMessageVisible = Visibility.Collapsed;
    public Visibility __InstallAbortedMessageVisible
    {
      get
      {
        return _installAbortedMessageVisible;
      }

      set
      {
        if (_installAbortedMessageVisible == value)
          return;

        _installAbortedMessageVisible = value;
        OnPropertyChanged("__InstallAbortedMessageVisible");
      }
    }
    /// <summary>
    /// Same static-plus-instance pattern as the install text; starts Collapsed until set.
    /// </summary>
    private static Visibility _installVisible = Visibility.Collapsed;
    public static Visibility InstallVisible
    {
      get
      {
        return _installVisible;
      }

      set
      {
        if (Obj != null)
        {
          Obj.__InstallVisible = value;
        }
        else
        {
          _installVisible = value;
        }
      }
    }

    public Visibility __InstallVisible
    {
      get
      {
        return _installVisible;
      }

      set
      {
        if (_installVisible == value)
          return;

        _installVisible = value;
        OnPropertyChanged("__InstallVisible");
      }
    }

    public HelpViewModel()
    {
      // Set first, so static setters called from here on reach this instance.
      Obj = this;
      __UriCommand = new UriCommand();
      __UrlCommand = new UrlCommand();
      __MailtoCommand = new MailtoCommand();
      __FileCommand = new FileCommand();

      // DialogConnector.Obj and its HelpPdfPath must be non-null here, or the ToString call throws
      // NullReferenceException.
      __LinkPdf = DialogConnector.Obj.HelpPdfPath.ToString();
      __LinkPdfTitle = Resources.Setup_User_Documentation;
      __LinkPdfSubtitle = Resources.Look_for_further_informations;
      __LinkPdfTooltip = Resources.Click_to_open_the_pdf_file;

      __Link1Url = DialogConnector.Obj.SupportRequestUrl;
      __Link1Title = Resources.Support_Request;
      __Link1Subtitle = Resources.A_web_based_form_to_get_individual_assistance;
      // All six web links share the same tooltip resource; only URL, title and subtitle differ
      // between them.
      __Link1Tooltip = Resources.Click_to_open_within_your_favorite_browser;

      __Link2Url = DialogConnector.Obj.ProductSupportCenterUrl;
      __Link2Title = Resources.Product_Support_Centers;
      __Link2Subtitle = Resources.Fast_access_to_support_informations_for_several_products;
      __Link2Tooltip = Resources.Click_to_open_within_your_favorite_browser;

      __Link3Url = DialogConnector.Obj.KnowledgeBaseUrl;
      __Link3Title = Resources.Knowledge_Base;
      __Link3Subtitle = Resources.Informations_that_may_help_you_to_solve_problems_yourself;
      __Link3Tooltip = Resources.Click_to_open_within_your_favorite_browser;

      __Link4Url = DialogConnector.Obj.UpdatesPatchesUrl;
      __Link4Title = Resources.Updates_Patches;
      __Link4Subtitle = Resources.Downloads_of_patches_and_updates_for_torneTec_products;
      __Link4Tooltip = Resources.Click_to_open_within_your_favorite_browser;

      __Link5Url = DialogConnector.Obj.VersionCompatibilityInformationUrl;
      __Link5Title = Resources.Version_Compatibility_Information;
      __Link5Subtitle = Resources.New_Features_MATLAB_and_operating_system_compatibility;
      __Link5Tooltip = Resources.Click_to_open_within_your_favorite_browser;

      __Link6Url = DialogConnector.Obj.TrainingUrl;
      __Link6Title = Resources.Training;
      __Link6Subtitle = Resources.To_get_you_under_way_quickly_we_regularly_hold_training_seminars;
      __Link6Tooltip = Resources.Click_to_open_within_your_favorite_browser;

      // Unlike the six links, the home URL comes from the resources and not from DialogConnector.
      __HomeUrl = Resources.InstallNewsUrl;

      __MainMail = Resources.info_tornetec_de;
      __SupportMail = Resources.support_tornetec_de;
      __HelpImagePath = DialogConnector.Obj.HelpImagePath;
    }
  }
}
