/*
 * Provides the installation path page's bindable state: the global installation path, a hint text
 * with its visibility, and the configuration button texts, image and enablement. The path is read
 * from DialogConnector.Obj at construction. It is replaced whenever the disk space command raises
 * PropertyChanged, which also hides and clears the hint. The configuration properties are fixed at
 * construction and depend on whether only fixed target directories are allowed.
 */
namespace torneTec.SetupGen.MasterSetup.ViewModels
{
  using System;
  using System.Windows;
  using System.Windows.Input;

  using torneTec.SetupGen.MasterSetup.Commands;
  using torneTec.SetupGen.MasterSetup.DialogConfiguration;
  using torneTec.SetupGen.MasterSetup.Properties;

  public class PathViewModel : BaseViewModel
  {
    /// <summary>
    /// Defaults to Visibility.Visible, the enum's zero value, until the constructor collapses it.
    /// </summary>
    private Visibility pathHintVisibility;
    private string pathHint;
    private string _globalInstallationPath;

    public ICommand __DiskSpaceDetailCommand { get; private set; }

    public string __GlobalInstallationPath
    {
      get
      {
        return _globalInstallationPath;
      }
      set
      {
        if (_globalInstallationPath == value)
          return;

        _globalInstallationPath = value;
        OnPropertyChanged("__GlobalInstallationPath");
      }
    }

    public Visibility __PathHintVisibility
    {
      get
      {
        return pathHintVisibility;
      }
      set
      {
        if (pathHintVisibility == value)
          return;

        pathHintVisibility = value;
        OnPropertyChanged("__PathHintVisibility");
      }
    }

    public string __PathHint
    {
      get
      {
        return pathHint;
      }
      set
      {
        if (pathHint == value)
          return;

        pathHint = value;
        OnPropertyChanged("__PathHint");
      }
    }

    /// <summary>
    /// These configuration properties raise no change notification, so bindings see only their
    /// constructor values. __ConfigurePathCursor is publicly settable but likewise never notifies.
    /// </summary>
    public Uri __ConfigurationImage { get; private set; }
    public Visibility __ConfigurationImageVisibility { get; private set; }

    public string __ConfigurationGlobalSettingsButtonTitle { get; private set; }
    public string __ConfigurationGlobalSettingsButtonText { get; private set; }
    public string __ConfigurationClickToConfigure { get; private set; }
    public string __ConfigurationComment { get; private set; }
    public bool __ConfigurationEnabled { get; private set; }
    public Visibility __ConfigurationLogoVisibility { get; private set; }
    public Cursor __ConfigurePathCursor { get; set; }

    public PathViewModel()
    {
      __GlobalInstallationPath = DialogConnector.Obj.GlobalInstallationPath;

      // The handler reacts to every property change of the command, whatever its name, and copies
      // the command's Path. Because it casts sender, the event must come from a
      // DiskSpaceDetailCommand.
      __DiskSpaceDetailCommand = new DiskSpaceDetailCommand();
      ((DiskSpaceDetailCommand)__DiskSpaceDetailCommand).PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs args)
                                                                            {
                                                                              __GlobalInstallationPath = ((DiskSpaceDetailCommand)sender).Path;
                                                                              __PathHintVisibility = Visibility.Collapsed;
                                                                              __PathHint = string.Empty;
                                                                            };

      __ConfigurationImage = DialogConnector.Obj.ConfigurationImagePath;
      // The image is shown only when a path is configured; a null path collapses it.
      __ConfigurationImageVisibility = DialogConnector.Obj.ConfigurationImagePath == null ? Visibility.Collapsed : Visibility.Visible;
      __ConfigurationGlobalSettingsButtonTitle = Resources.ConfigurationGlobalSettingsTitle;
      __ConfigurationGlobalSettingsButtonText = Resources.ConfigurationGlobalInstallationPath;

      // With fixed target directories, the configuration area is disabled, shows an arrow cursor,
      // hides the logo, uses the not-changeable comment and offers no click prompt. Otherwise
      // every one of these is reversed.
      if (DialogConnector.Obj.OnlyFixedTargetDirs)
      {
        __ConfigurePathCursor = Cursors.Arrow;
        __ConfigurationLogoVisibility = Visibility.Collapsed;
        __ConfigurationComment = Resources.ConfigurationCommentNotChangeable;
        __ConfigurationClickToConfigure = string.Empty;
        __ConfigurationEnabled = false;
      }
      else
      {
        __ConfigurePathCursor = Cursors.Hand;
        __ConfigurationLogoVisibility = Visibility.Visible;
        __ConfigurationComment = Resources.ConfigurationComment;
        __ConfigurationClickToConfigure = Resources.ConfigurationClickToConfigure;
        __ConfigurationEnabled = true;
      }

      // The hint starts hidden and empty, overriding the Visible default of its backing field.
      __PathHintVisibility = Visibility.Collapsed;
      __PathHint = string.Empty;
    }
  }
}
