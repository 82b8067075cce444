using System;
using System.ComponentModel;

using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManagerGUI.SessionManagerView 
{
    /// <summary>
    /// This class is used to bind the checkBox which marks that a torneTec+Classic integration is wanted to the user interface.
    /// </summary>
    public class TornetecClassicInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Chosen once in the constructor from the kind of the selected set; every later call
        /// delegates to it, so the kind cannot change for this instance.
        /// </summary>
        private ITornetecClassicIntegrator integrator;
        private bool isChecked;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="installationSet">installation Set</param>
        /// <param name="currentInstSet"></param>
        internal TornetecClassicInfo(IInstallationSet installationSet, InstallationSetInfo currentInstSet)
        {
            // Stored before the type check so the property is set even though an invalid kind
            // throws right after.
            InstallationSet = installationSet;
            // Both TargetLink kinds share one integrator; only these and the Model Compare kind are
            // accepted: the kinds for which InstallationsViewModel builds the rows.
            if ((currentInstSet.Type == InstallationSetKind.SetCockpitClassic) ||
                (currentInstSet.Type == InstallationSetKind.SetTestModulePP))
            {
                integrator = new TlTornetecClassicIntegrator(installationSet, currentInstSet);
            }
            else if (currentInstSet.Type == InstallationSetKind.SetSystemDeskBS)
            {
                integrator = new MocTornetecClassicIntegrator(installationSet, currentInstSet);
            }
            else
            {
                // Any other set kind is rejected here, so callers must filter the sets before
                // creating this object.
                throw new ArgumentException("Internal: invalid installation set type for tornetec classic integration", "currentInstSet");
            }
        }

        internal void Initialize()
        {
            // Reads the current state from the files on disk rather than remembering the user's
            // last choice, so the box shows what is actually integrated.
            IsChecked = integrator.IsIntegrated();
        }

        internal void Integrate()
        {
            integrator.Integrate();
        }

        internal void Disintegrate()
        {
            integrator.Disintegrate();
        }

        /// <summary>
        /// Gets the installation set.
        /// </summary>
        /// <value>The installation Set.</value>
        internal IInstallationSet InstallationSet { get; private set; }

        /// <summary>
        /// The installation set name to display.
        /// </summary>
        /// <value>Unique name of the installation setThe name to display.</value>
        public string DisplayName
        {
            get
            {
                return InstallationSet.DisplayName;
            }
        }

        /// <summary>
        /// The installation set root directory
        /// </summary>
        /// <value>The installation set root directory.</value>
        public string RootDirectory
        {
            get
            {
                return InstallationSet.RootDirectory;
            }
        }

        /// <summary>
        /// Indicates if the tornetec+classic integration for this installation set could be modified according to the current local accessibility of files
        /// </summary>
        public bool IsCheckBoxEnabled
        {
            get
            {
                // Both conditions must hold: the files must be modifiable and the associated
                // MATLAB must be older than 7.5.
                bool retVal = integrator.CanModifyTornetecClassicAccordingly();
                // additional check: associated MATLAB version < R2007b
                retVal &= IsAssociatedMatlabVersionLessR2007b();
                return retVal;
            }
        }

        /// <summary>
        /// Returns true only for a classic set whose MATLAB is found, verifies, has a valid version
        /// and is strictly below 7.5; any failure or exception yields false, which disables the
        /// checkbox.
        /// </summary>
        private bool IsAssociatedMatlabVersionLessR2007b()
        {
            bool retVal = false;
            Common.Matlab.IMatlabQuery query = ApplicationState.Instance.MatlabIntegrationManager.CreateMatlabQuery();
            // Other set kinds never count as older, so the checkbox stays disabled for them.
            if (InstallationSet.Type == InstallationSetKind.SetClassic)
            {
                try
                {
                    string path;
                    if (query.GetMatlabInstallationForClassicTornetecInstallation(InstallationSet.RootDirectory, out path))
                    {
                        Common.Matlab.IInstallService installation = ApplicationState.Instance.MatlabIntegrationManager.CreateInstallService(path);
                        if ((installation != null) && (installation.VerifyMatlabInstallation()))
                        {
                            string sourceShort = installation.MatlabVersionShort;
                            if (query.IsValidVersion(sourceShort))
                            {
                                string destShort = @"7.5"; // R2007b
                                // Not greater and not equal means strictly smaller; for example
                                // 7.4 passes while 7.5 and 7.6 fail.
                                if (!(query.IsSourceVersionGreaterDestinationVersion(sourceShort, destShort)) && (!query.AreVersionsEqual(sourceShort, destShort)))
                                {
                                    retVal = true;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // do nothing in case of exception
                }
            }
            return retVal;
        }

        /// <summary>
        /// The isChecked property
        /// Indicates if a torneTec+Classic integration is wanted
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set 
            { 
                // Raises the event even when the value is unchanged, so bindings always refresh
                // after Initialize.
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Message displayed to the user if disintegration/integration could not be performed
        /// </summary>
        public string UserMessage { get; internal set; }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a PropertyChanged property is set.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method called when a property has changed.
        /// </summary>
        /// <param name="property">The property that has changed.</param>
        public void OnPropertyChanged(string property)
        {
            // The handler is read twice, so a subscriber removed between the check and the call
            // could cause a null reference on another thread.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }
}
