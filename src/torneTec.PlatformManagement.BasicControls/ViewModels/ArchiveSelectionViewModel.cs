/*
 * Backs a firmware-wizard pane where the user picks an archive either from a list of installed
 * archive versions or from a file returned by a browse callback, and keeps one resolved path in
 * CurrentArchiveName. The Select command, with parameter "Installation" or "File", sets
 * IsInstallationSelected and recomputes that path from the matching source. After that, a new
 * SelectedArchiveVersion updates the path only while installation mode is on, and a new
 * SelectedArchiveFile only while it is off. Emptying the version list switches both selection
 * flags off. The host supplies the browse and warning callbacks through properties.
 */
using torneTec.PlatformManagement.BasicControls.Controls;
using torneTec.PlatformManagement.BasicControls.Controls.UpdateFirmware;
using torneTec.PlatformManagement.BasicControls.Properties;
using torneTec.InterfaceDefinitions.PlatformManagement;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;

namespace torneTec.PlatformManagement.BasicControls.ViewModels
{
  public class ArchiveSelectionViewModel : WPFWizardPaneModel
  {
    private FirmwareWizardArchiveSelectionPane _view;
    /// <summary>
    /// Set only while the browse callback runs, so Browse_CanExecute disables Browse during that
    /// call.
    /// </summary>
    private bool _isBrowsing;
    private string _currentArchiveName;
    private string _shortCurrentArchiveName;
    private readonly ObservableCollection<ArchiveVersionItem> _archiveVersions;
    private ArchiveVersionItem _selectedArchiveVersion;
    /// <summary>
    /// Starts as an empty string, so choosing File before any browse sets CurrentArchiveName to
    /// empty, which displays as "---".
    /// </summary>
    private string _selectedArchiveFile = string.Empty;
    private bool _isInstallationSelected;
    private bool _isArchiveSelectionAllowed;
    private ArchiveVersionItem _recommendedArchiveVersion;
    /// <summary>
    /// Lets the leaving-recommended warning fire at most once per instance; the
    /// SelectedArchiveVersion setter clears it after the first time.
    /// </summary>
    private bool _warnIfLeavingRecommended = true;
    /// <summary>
    /// Host callback that returns the path of the file the user picked.
    /// </summary>
    private Func<string> _browseFunctor;
    /// <summary>
    /// Host callback that receives a reason key; its bool result is not used here.
    /// </summary>
    private Func<string, bool> _warnUserFunctor;

    public ArchiveSelectionViewModel( FirmwareWizardArchiveSelectionPane view )
      : base(view)
    {
      _archiveVersions = new ObservableCollection<ArchiveVersionItem>();
      // The handler turns off both selection modes when the list becomes empty.
      _archiveVersions.CollectionChanged += _archiveVersions_CollectionChanged;

      _view = view;
      _view.DataContext = this;

      // The command parameter chooses the source, "Installation" or "File".
      CommandBinding cmdBinding = new CommandBinding( AppCommands.Select, SelectFirmwareArchive_Executed, SelectFirmwareArchive_CanExecute );
      _view.CommandBindings.Add( cmdBinding );

      cmdBinding = new CommandBinding( AppCommands.Browse, Browse_Executed, Browse_CanExecute );
      _view.CommandBindings.Add( cmdBinding );
    }

    public string CurrentArchiveName
    {
      get
      {
        // Null or empty shows as "---" to bindings, while the field keeps the real value the
        // setter compares against.
        return (string.IsNullOrEmpty( _currentArchiveName )) ? "---" : _currentArchiveName;
      }

      set
      {
        if (value != _currentArchiveName)
        {
          _currentArchiveName = value;
          OnPropertyChanged( "CurrentArchiveName" );
          if (string.IsNullOrEmpty( _currentArchiveName ))
          {
            ShortCurrentArchiveName = string.Empty;
          }
          else
          {
            try
            {
              // Reduces a full path to its last segment, e.g. "C:\fw\a.zip" gives "a.zip"; a path
              // that GetFileName rejects with ArgumentException leaves an empty short name, shown
              // as "---".
              ShortCurrentArchiveName = System.IO.Path.GetFileName( _currentArchiveName );
            }
            catch (ArgumentException)
            {
              ShortCurrentArchiveName = string.Empty;
            }
          }
        }
      }
    }

    public string ShortCurrentArchiveName
    {
      get
      {
        return (string.IsNullOrEmpty( _shortCurrentArchiveName )) ? "---" : _shortCurrentArchiveName;
      }

      set
      {
        if (value != _shortCurrentArchiveName)
        {
          _shortCurrentArchiveName = value;
          OnPropertyChanged( "ShortCurrentArchiveName" );
        }
      }
    }

    public IList<ArchiveVersionItem> ArchiveVersions
    {
      get
      {
        return _archiveVersions;
      }
    }

    public ArchiveVersionItem SelectedArchiveVersion
    {
      get
      {
        return _selectedArchiveVersion;
      }

      set
      {
        if (value != _selectedArchiveVersion)
        {
          // Warns only when moving away from a non-null current selection that equals the
          // recommended version and the warning has not fired yet; static Equals would match two
          // nulls, but the null check rules that out.
          if ((null != _selectedArchiveVersion) && Equals( _selectedArchiveVersion, _recommendedArchiveVersion ) && _warnIfLeavingRecommended)
          {
            if (null != _warnUserFunctor)
            {
              _warnUserFunctor( "Recommended" );
            }

            // Cleared even when no callback is set, so leaving the recommended version once
            // suppresses the warning for good.
            _warnIfLeavingRecommended = false;
          }

          _selectedArchiveVersion = value;
          OnPropertyChanged( "SelectedArchiveVersion" );

          // In file mode the list selection is still stored but does not change the resolved path.
          if (IsInstallationSelected)
          {
            if (null == _selectedArchiveVersion)
            {
              CurrentArchiveName = string.Empty;
            }
            else
            {
              // E.g. Path "C:\Archives" and FileName "fw.zip" give "C:\Archives\fw.zip", which
              // also sets the short name to "fw.zip".
              CurrentArchiveName = System.IO.Path.Combine( _selectedArchiveVersion.Path, _selectedArchiveVersion.FileName );
            }
          }
        }
      }
    }

    public string SelectedArchiveFile
    {
      get
      {
        return _selectedArchiveFile;
      }

      set
      {
        if (value != _selectedArchiveFile)
        {
          _selectedArchiveFile = value;
          OnPropertyChanged( "SelectedArchiveFile" );

          // In installation mode a browsed file is only remembered, for a later switch to File.
          if (!IsInstallationSelected)
          {
            CurrentArchiveName = (string.IsNullOrEmpty( _selectedArchiveFile )) ? string.Empty : _selectedArchiveFile;
          }
        }
      }
    }

    public bool IsInstallationSelected
    {
      get
      {
        return _isInstallationSelected;
      }

      set
      {
        if (value != _isInstallationSelected)
        {
          _isInstallationSelected = value;
          OnPropertyChanged( "IsInstallationSelected" );
        }
      }
    }

    public bool IsArchiveSelectionAllowed
    {
      get
      {
        return _isArchiveSelectionAllowed;
      }

      set
      {
        if (value != _isArchiveSelectionAllowed)
        {
          _isArchiveSelectionAllowed = value;
          OnPropertyChanged( "IsArchiveSelectionAllowed" );
        }
      }
    }

    public ArchiveVersionItem RecommendedArchiveVersion
    {
      get
      {
        return _recommendedArchiveVersion;
      }

      set
      {
        // No equality check, so every assignment raises a notification, even with the same value.
        _recommendedArchiveVersion = value;
        OnPropertyChanged( "RecommendedArchiveVersion" );
      }
    }

    public Func<string> BrowseFunctor
    {
      get
      {
        return _browseFunctor;
      }

      set
      {
        _browseFunctor = value;
      }
    }

    public Func<string, bool> WarnUserFunctor
    {
      get
      {
        return _warnUserFunctor;
      }

      set
      {
        _warnUserFunctor = value;
      }
    }

    public void Group()
    {
      // Regroups the default view behind the list box: grouped by Release, newest Release first,
      // then Version descending inside each group; clearing first keeps repeated calls from
      // stacking descriptions.
      ICollectionView view = CollectionViewSource.GetDefaultView( _view.ArchiveSelectionBox.ItemsSource );

      if (null != view)
      {
        view.GroupDescriptions.Clear();
        view.SortDescriptions.Clear();
        view.GroupDescriptions.Add( new PropertyGroupDescription( "Release" ) );
        view.SortDescriptions.Add( new SortDescription( "Release", ListSortDirection.Descending ) );
        view.SortDescriptions.Add( new SortDescription( "Version", ListSortDirection.Descending ) );
      }
    }

    private void _archiveVersions_CollectionChanged( object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e )
    {
      // Runs on every collection change, but only an empty result, e.g. after Clear, acts, so
      // installation mode cannot stay on with nothing to pick.
      if (0 == _archiveVersions.Count)
      {
        IsArchiveSelectionAllowed = false;
        IsInstallationSelected = false;
      }
    }

    private void Browse_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      // Browse is available only in file mode, with a callback set, and not while a browse is
      // already running.
      e.CanExecute = !IsInstallationSelected && null != BrowseFunctor && !_isBrowsing;
      e.Handled = true;
    }

    private void Browse_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      if (null != BrowseFunctor)
      {
        try
        {
          // The finally block resets the flag even if the callback throws, so Browse does not stay
          // disabled.
          _isBrowsing = true;
          SelectedArchiveFile = BrowseFunctor();
        }
        finally
        {
          _isBrowsing = false;
          e.Handled = true;
        }
      }
    }

    private void SelectFirmwareArchive_CanExecute( object sender, CanExecuteRoutedEventArgs e )
    {
      string param = e.Parameter as string;

      // Without a string parameter the event is left unhandled; an unknown string is marked
      // handled while CanExecute keeps its default.
      if (!string.IsNullOrEmpty( param ))
      {
        switch (param)
        {
          case "Installation":
            // Installation can be chosen only when at least one archive version exists.
            e.CanExecute = _archiveVersions.Any();
            break;

          case "File":
            e.CanExecute = true;
            break;
        }

        e.Handled = true;
      }
    }

    private void SelectFirmwareArchive_Executed( object sender, ExecutedRoutedEventArgs e )
    {
      string param = e.Parameter as string;

      if (!string.IsNullOrEmpty( param ))
      {
        switch (param)
        {
          case "Installation":
            IsInstallationSelected = true;

            if (SelectedArchiveVersion != null)
            {
              // Recomputed here because the version setter skipped the path while file mode was
              // on.
              CurrentArchiveName = System.IO.Path.Combine( _selectedArchiveVersion.Path, _selectedArchiveVersion.FileName );
            }
            else
            {
              CurrentArchiveName = string.Empty;
            }
            break;

          case "File":
            IsInstallationSelected = false;

            // Switching to File restores the last browsed path, or empty if there was none.
            CurrentArchiveName = SelectedArchiveFile;
            break;
        }

        e.Handled = true;
      }
    }

    public override string CaptionString
    {
      get
      {
        return Resources.IDS_FIRMWARE_ARCHIVE_PANE;
      }
    }

    public override int HelpID
    {
      get
      {
        return Convert.ToInt32( PlatformManagementHelpIDs.IDS_HELP_FIRMWARE_ARCHIVE_DIALOG );
      }
    }
  }
}
