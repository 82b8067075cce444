using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using torneTec.SessionManager.Licensing;

namespace torneTec.InstallationManager.Licensing.Models
{
    /// <summary>
    /// Class representing a singleton that provides a filtered list of local torneTec license dongles.
    /// The filtered list contains only local dongles
    /// whose CmContainer SN starts with "3-" and that contain at least one migratable license.
    /// </summary>
    internal sealed class MigratableLicenseContainers : INotifyPropertyChanged
    {
        /// <summary>
        /// Singleton object.
        /// </summary>
        private static MigratableLicenseContainers instance;

        /// <summary>
        /// Observable collection of local CM containers containing torneTec licenses and serving as a filtered list of
        /// LicenseContainers.AllLocalDongles.
        /// </summary>
        private readonly ObservableCollection<CmContainer> localDongles = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Constructor. This is a singleton class.
        /// </summary>
        private MigratableLicenseContainers()
        {
            // Subscribes before the first fill. Reading AllLocalDongles may start the local
            // collection, and the list is then refilled when that run raises PropertyChanged. The
            // subscription is never removed, so LicenseContainers keeps this instance referenced.
            LicenseContainers.Instance.PropertyChanged += LicenseContainersChanged;
            FillCollection();
        }

        #region properties

        /// <summary>
        /// Instance of this object (only one allowed).
        /// </summary>
        internal static MigratableLicenseContainers Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MigratableLicenseContainers();
                }
                return instance;
            }
        }

        /// <summary>
        /// Property to access the collection of local containers.
        /// </summary>
        internal ObservableCollection<CmContainer> LocalDongles => localDongles;
        #endregion

        #region events

        /// <summary>
        /// Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region event handlers

        /// <summary>
        /// Event handler for license containers changed events that refills the collection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        private void LicenseContainersChanged(object sender, PropertyChangedEventArgs e)
        {
            // Refills on every change event, whatever the property name, including the one raised
            // when a LAN run ends.
            FillCollection();
        }

        #endregion

        #region helper functions


        /// <summary>
        /// Fills (or refills) the observable collection of local containers
        /// with containers containing torneTec licenses.
        /// </summary>
        private void FillCollection()
        {
            // Cleared before the loop, and the loop reads LicenseContainers.AllLocalDongles afresh
            // each time, so each refill reflects the current local dongles. A null serial number
            // makes StartsWith throw, and nothing here catches it.
            localDongles.Clear();
            List<CmContainer> tempList = new List<CmContainer>();
            foreach (CmContainer cmContainer in LicenseContainers.Instance.AllLocalDongles)
            {
                if (cmContainer.SerialNumber.StartsWith("3-") && cmContainer.MigrationRequired)
                {
                    tempList.Add(cmContainer);
                }
            }
            localDongles.AddRange(tempList);
            // Raised on every refill, even when the list is empty or unchanged.
            OnPropertyChanged(nameof(LocalDongles));
        }


        /// <summary>
        /// Raises PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
