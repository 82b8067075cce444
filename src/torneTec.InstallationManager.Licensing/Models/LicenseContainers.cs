using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
using torneTec.InstallationManager.Licensing.Misc;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.Models
{
    /// <summary>
    /// Class representing a singleton with collections of local and LAN licenses installed on dongles, act containers and borrow containers.
    /// </summary>
    internal class LicenseContainers : INotifyPropertyChanged
    {
        /// <summary>
        /// Instance of this object (only one allowed)
        /// </summary>
        private static LicenseContainers instance;

        #region indicators

        /// <summary>
        /// Indicator to check whether the LAN container collection is ruuning or not.
        /// </summary>
        private bool lanContainerCollectionRunning;
        /// <summary>
        /// Indicator to check whether the local container collection is ruuning or not.
        /// </summary>
        private bool localContainerCollectionRunning;

        /// <summary>
        /// Indicator to check whether the local containers tickets were collected or not.
        /// </summary>
        private bool localContainersTicketsCollected;

        /// <summary>
        /// Indicator to check whether the local containers collected or not.
        /// </summary>
        private bool localContainersCollected;

        /// <summary>
        /// Indicator to check whether the LAN containers tickets were collected or not.
        /// </summary>
        private bool lanContainersTicketsCollected;

        /// <summary>
        /// Indicator to check whether the LAN containers collected or not.
        /// </summary>
        private bool lanContainersCollected;

        #endregion

        #region observable collections

        /// <summary>
        /// Observable collection of all local CM dongles found on the local system containing torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> allLocalDongles = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Observable collection of all local CM containers found on the local system containing torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> allLocalContainers = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Observable collection of all LAN CM containers found on the local system
        /// containing torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> allLanContainers = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Observable collection of local CM dongles found on the local system containing torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> localDongles = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Observable collection of local act CM cotainers found on the local system containing torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> localAct = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Observable collection of local CM borrow containers (based on act containers) found on the local system containing 
        /// torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> localBorrowContainers = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Observable collection of LAN CM borrow containers (based on act containers) found on the local system containing
        /// torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> lanBorrowContainers = new ObservableCollection<CmContainer>();
        /// <summary>
        /// Observable collection of LAN CM dongles containing torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> lanDongles = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Observable collection of LAN CM act containers containing torneTec licenses.
        /// </summary>
        private readonly ObservableCollection<CmContainer> lanAct = new ObservableCollection<CmContainer>();

        /// <summary>
        /// Indicator to check whether the LAN container collection is required or no.
        /// </summary>
        private bool lanContainerCollectionRequired = true;

        /// <summary>
        /// Indicator to check whether the local container collection is required or no.
        /// </summary>
        private bool localContainerCollectionRequired = true;

        #endregion

        /// <summary>
        /// Constructor is private because only one instance is allowed.
        /// </summary>
        private LicenseContainers() { }

        #region properties

        /// <summary>
        /// Returns instance of this object (singleton).
        /// </summary>
        internal static LicenseContainers Instance
        {
            // Creates the instance lazily and without locking, so it must first be touched from
            // one thread. The refresh handler is attached only here, once, and nothing in this
            // class detaches it.
            get
            {
                if (instance == null)
                {
                    instance = new LicenseContainers();
                    CmContainer.ContainerRefreshed += instance.CmContainerOnContainerRefreshed;
                }
                return instance;
            }
        }

        /// <summary>
        /// Property to access the local containers collection
        /// </summary>
        internal ObservableCollection<CmContainer> AllLocalDongles
        {
            get
            {
                // Reading any local list while a collection is still required starts one in the
                // background and returns the list as it is now, usually still empty. The filled
                // lists show up only after PropertyChanged.
                if (localContainerCollectionRequired)
                {
                    ExecuteCollectLocalContainers();
                }
                return allLocalDongles;
            }
        }

        /// <summary>
        /// Property to access the local containers collection
        /// </summary>
        internal ObservableCollection<CmContainer> AllLocalContainers
        {
            get
            {
                if (localContainerCollectionRequired)
                {
                    ExecuteCollectLocalContainers();
                }
                return allLocalContainers;
            }
        }

        /// <summary>
        /// Property to access the LAN containers collection
        /// </summary>
        internal ObservableCollection<CmContainer> AllLanContainers
        {
            get
            {
                // Works like the local getters, for the LAN collection. The first read returns the
                // LAN lists before the worker has filled them.
                if (lanContainerCollectionRequired)
                {
                    ExecuteCollectLanContainers();
                }
                return allLanContainers;
            }
        }

        /// <summary>
        /// Property to access the collection of torneTec dongles.
        /// </summary>
        internal ObservableCollection<CmContainer> LocalTornetecDongles
        {
            get
            {
                if (localContainerCollectionRequired)
                {
                    ExecuteCollectLocalContainers();
                }
                return localDongles;
            }
        }

        /// <summary>
        /// Property to access the collection of torneTec act containers.
        /// </summary>
        internal ObservableCollection<CmContainer> LocalTornetecAct
        {
            get
            {
                if (localContainerCollectionRequired)
                {
                    ExecuteCollectLocalContainers();
                }
                return localAct;
            }
        }

        /// <summary>
        /// Property to access the borrow containers collection
        /// </summary>
        internal ObservableCollection<CmContainer> LocalBorrowContainers
        {
            get
            {
                if (localContainerCollectionRequired)
                {
                    ExecuteCollectLocalContainers();
                }
                return localBorrowContainers;
            }
        }

        /// <summary>
        /// Property to access the collection of torneTec dongles.
        /// </summary>
        internal ObservableCollection<CmContainer> LanTornetecDongles
        {
            get
            {
                if (lanContainerCollectionRequired)
                {
                    ExecuteCollectLanContainers();
                }
                return lanDongles;
            }
        }

        /// <summary>
        /// Property to access the collection of torneTec act containers.
        /// </summary>
        internal ObservableCollection<CmContainer> LanTornetecAct
        {
            get
            {
                if (lanContainerCollectionRequired)
                {
                    ExecuteCollectLanContainers();
                }
                return lanAct;
            }
        }

        /// <summary>
        /// Property to access the borrow containers collection.
        /// </summary>
        internal ObservableCollection<CmContainer> LanBorrowContainers
        {
            get
            {
                if (lanContainerCollectionRequired)
                {
                    ExecuteCollectLanContainers();
                }
                return lanBorrowContainers;
            }
        }

        /// <summary>
        /// Property to check whether the local container tickets were collected or not.
        /// </summary>
        internal bool LocalContainersTicketsCollected => localContainersTicketsCollected;

        /// <summary>
        /// Property to check whether the local containers collected or not.
        /// </summary>
        internal bool LocalContainersCollected => localContainersCollected;

        /// <summary>
        /// Property to check whether the LAN container tickets were collected or not.
        /// </summary>
        internal bool LanContainersTicketsCollected => lanContainersTicketsCollected;

        /// <summary>
        /// Property to check whether the LAN containers collected or not.
        /// </summary>
        internal bool LanContainersCollected => lanContainersCollected;
        #endregion

        #region events

        /// <summary>
        /// Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region event handlers

        /// <summary>
        /// Event handler for container refresh events.
        /// If a container was refreshed this is marked that it's not collected anymore.
        /// </summary>
        /// <param name="sender">The container raising the event.</param>
        /// <param name="eventArgs">The event arguments provided.</param>
        private void CmContainerOnContainerRefreshed(object sender, EventArgs eventArgs)
        {
            try
            {
                // The cast throws for a sender that is not a CmContainer; that exception is logged
                // and no flag changes. A local refresh clears only the local tickets flag, and any
                // other location clears only the LAN tickets flag.
                CmContainer cmContainer = (CmContainer)sender;
                if (cmContainer.Location == CmContainerLocation.Local)
                {
                    localContainersTicketsCollected = false;
                }
                else
                {
                    lanContainersTicketsCollected = false;
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "CmContainerOnContainerRefreshed");
            }
        }
        #endregion

        #region helper functions


        /// <summary>
        /// Fills a collection with regular license containers from a possibly unfiltered source collection.
        /// All Containers of the given source collection list that are torneTec containers are added to the target collection.
        /// </summary>
        /// <param name="targetCollection">Observable collection to fill</param>
        /// <param name="sourceCollection">Source collection of containers to be filtered</param>
        private void FillCollectionWithRegularLicenseContainers(
            ObservableCollection<CmContainer> targetCollection,
            List<CmContainer> sourceCollection)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "FillCollectionWithRegularLicenseContainers");
                // A null target or source leaves the target as it was, without clearing it.
                if (targetCollection != null && sourceCollection != null)
                {
                    targetCollection.Clear();
                    foreach (CmContainer cmContainer in sourceCollection)
                    {
                        // Containers that are not torneTec containers are logged by serial number
                        // and skipped. The source list is never changed.
                        if (cmContainer.IsTornetecContainer)
                        {
                            targetCollection.Add(cmContainer);
                        }
                        else
                        {
                            SessionManagerLogging.WriteInfoLogEntry(GetType(), "The CmContainer '" + cmContainer.SerialNumber + "' is no torneTec CmContainer and will be ignored.", "FillCollectionWithRegularLicenseContainers");
                        }
                    }
                }
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "FillCollectionWithRegularLicenseContainers");
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "FillCollectionWithRegularLicenseContainers");
            }
        }

        /// <summary>
        /// Fills a collection with borrow containers from a possibly unfiltered source collection.
        /// All Containers of the given source collection list that are borrow containers are added to the target collection.
        /// </summary>
        /// <param name="targetCollection">Observable collection to fill</param>
        /// <param name="sourceCollection">Source collection of containers to be filtered</param>
        private void FillCollectionWithBorrowContainers(
            ObservableCollection<CmContainer> targetCollection,
            List<CmContainer> sourceCollection)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "FillCollectionWithBorrowContainers");
                if (targetCollection != null && sourceCollection != null)
                {
                    targetCollection.Clear();
                    foreach (CmContainer cmContainer in sourceCollection)
                    {
                        // The same act list also feeds the act collection, so one container
                        // appears in both when it passes both checks. Skipped containers are not
                        // logged.
                        if (cmContainer.IsTornetecBorrowContainer)
                        {
                            targetCollection.Add(cmContainer);
                        }
                    }
                }
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "FillCollectionWithBorrowContainers");
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "FillCollectionWithBorrowContainers");
            }
        }


        /// <summary>
        /// Fills a collection with all containers from a possibly unfiltered source collection.
        /// All Containers of the given source collection list that have torneTec firm items and are not blacklisted are added to the target collection.
        /// </summary>
        /// <param name="targetCollection">Observable collection to fill</param>
        /// <param name="sourceCollection">Source collection of containers possibly to be filtered</param>
        private void FillCollectionWithAllContainers(
            ObservableCollection<CmContainer> targetCollection,
            List<CmContainer> sourceCollection)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "FillCollectionWithAllContainers");
                if (targetCollection != null && sourceCollection != null)
                {
                    targetCollection.Clear();
                    // Matches are gathered first and added with one AddRange after the clear,
                    // instead of one Add per item.
                    List<CmContainer> tempList = new List<CmContainer>();
                    foreach (CmContainer cmContainer in sourceCollection)
                    {
                        // A blacklisted container is dropped even if it carries a firm item. Any
                        // other container needs an item for either PreUfcFirmCode or FirmCode.
                        if (!cmContainer.IsBlacklisted)
                        {
                            if (cmContainer.HasFirmItem(Constants.PreUfcFirmCode) || cmContainer.HasFirmItem(Constants.FirmCode))
                            {
                                tempList.Add(cmContainer);
                            }
                        }
                    }
                    targetCollection.AddRange(tempList);
                }
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "FillCollectionWithAllContainers");
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "FillCollectionWithAllContainers");
            }
        }


        /// <summary>
        /// Executes the local containers collection in a home-made background worker object.
        /// </summary>
        /// <param name="silent">Indicator if background operation's 
        /// wait dialog shall be shown (false) or not (true).</param>
        /// <param name="collectTicketsForLicenseEntries">Indicator whether the tickets for the license entries
        /// shall be collected, too.</param>
        private void ExecuteCollectLocalContainers(
            bool silent = false,
            bool collectTicketsForLicenseEntries = false)
        {
            SessionManagerLogging.WriteInfoLogEntry(GetType(),
                "Start. (Further actions will be performed in a separate thread.)", "ExecuteCollectLocalContainers");
            try
            {
                // A call while a local run is active is ignored, including its silent and tickets
                // arguments. The flag is checked and set on the calling thread and cleared only in
                // CollectLocalContainersCompleted.
                if (!localContainerCollectionRunning)
                {
                    // Cleared before the worker starts, so property getters read during the run do
                    // not start another one. Nothing in this class sets it back to true, so after
                    // the first run only Refresh, RefreshAll and RefreshLocalSilent start new
                    // collections.
                    localContainerCollectionRequired = false;
                    localContainerCollectionRunning = true;
                    // Stays false until the completed handler has filled every list.
                    localContainersCollected = false;
                    // The worker takes a single argument, so the flag is boxed into an array;
                    // DoWork reads it at index 0 and passes it on to the completed handler.
                    object[] workerParameter = { collectTicketsForLicenseEntries };
                    if (silent)
                    {
                        // BackgroundWorker raises RunWorkerCompleted through the synchronization
                        // context of the thread that called RunWorkerAsync. When that is the UI
                        // thread, the observable collections are filled on the UI thread.
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += CollectLocalContainersDoWork;
                        backgroundWorker.RunWorkerCompleted += CollectLocalContainersCompleted;
                        backgroundWorker.RunWorkerAsync(workerParameter);
                    }
                    else
                    {
                        BackgroundOperationLauncher.Instance.StartOperation("Collecting CmContainer and license information...",
                            true, true, CollectLocalContainersDoWork, null,
                            CollectLocalContainersCompleted, workerParameter);
                    }
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "ExecuteCollectLocalContainers");
            }
            SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "ExecuteCollectLocalContainers");
        }


        /// <summary>
        /// Executes the LAN containers collection in a home-made background worker object,.
        /// </summary>
        /// <param name="silent">Indicator if background operation's 
        /// wait dialog shall be shown (false) or not (true).</param>
        /// <param name="collectTicketsForLicenseEntries">Indicator whether the tickets for the license entries
        /// shall be collected, too.</param>
        private void ExecuteCollectLanContainers(
            bool silent = false,
            bool collectTicketsForLicenseEntries = false)
        {
            SessionManagerLogging.WriteInfoLogEntry(GetType(),
                "Start. (Further actions will be performed in a separate thread.)", "ExecuteCollectLanContainers");
            try
            {
                if (!lanContainerCollectionRunning)
                {
                    lanContainerCollectionRequired = false;
                    lanContainerCollectionRunning = true;
                    lanContainersCollected = false;
                    object[] workerParameter = { collectTicketsForLicenseEntries };
                    if (silent)
                    {
                        BackgroundWorker backgroundWorker = new BackgroundWorker();
                        backgroundWorker.DoWork += CollectLanContainersDoWork;
                        backgroundWorker.RunWorkerCompleted += CollectLanContainersCompleted;
                        backgroundWorker.RunWorkerAsync(workerParameter);
                    }
                    else
                    {
                        BackgroundOperationLauncher.Instance.StartOperation("Collecting CmContainer and license information...",
                            true, true, CollectLanContainersDoWork, null,
                            CollectLanContainersCompleted, workerParameter);
                    }
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "ExecuteCollectLanContainers");
            }
            SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "ExecuteCollectLanContainers");
        }


        /// <summary>
        /// DoWork method for loading local CmContainer infos.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        private void CollectLocalContainersDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                // The cast and unboxing throw if the argument is not an object array whose first
                // item is a bool.
                object[] param = (object[])args.Argument;
                bool collectTicketsForLicenseEntries = (bool)param[0];
                List<CmContainer> cmLocalDongleList = new List<CmContainer>();
                List<CmContainer> cmLocalActList = new List<CmContainer>();

                // Result is set before the lookups. If a lookup throws, the exception is logged
                // here rather than passed on as args.Error, and the completed handler still gets
                // the lists filled so far plus the tickets flag.
                object[] result = { cmLocalDongleList, cmLocalActList, param[0] };
                args.Result = result;

                foreach (CmContainerInfo cmLocalContainerInfo in CmContainer.GetLocalDongles())
                {
                    cmLocalDongleList.Add(new CmContainer(cmLocalContainerInfo));
                }
                foreach (CmContainerInfo cmLocalActContainerInfo in CmContainer.GetLocalActContainers())
                {
                    cmLocalActList.Add(new CmContainer(cmLocalActContainerInfo));
                }
                // Local tickets are fetched on the worker thread before completion. LAN tickets
                // are fetched from the completed handler with a callback instead.
                if (collectTicketsForLicenseEntries)
                {
                    GatewayAccess.UpdateTicketsForLicenseEntries(CmContainer.GetLicenseEntries(cmLocalDongleList));
                    GatewayAccess.UpdateTicketsForLicenseEntries(CmContainer.GetLicenseEntries(cmLocalActList));
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "CollectLocalContainersDoWork");
            }
        }

        /// <summary>
        /// Completed method for loading local CmContainer infos.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        private void CollectLocalContainersCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] result = (object[])args.Result;
                List<CmContainer> cmLocalDongleList = (List<CmContainer>)result[0];
                List<CmContainer> cmLocalActList = (List<CmContainer>)result[1];
                bool collectTicketsForLicenseEntries = (bool)result[2];

                // The torneTec lists use IsTornetecContainer, and borrow containers come only from
                // the act list. The two "all" lists use the blacklist and firm item filter, so
                // their contents can differ from the torneTec lists.
                FillCollectionWithRegularLicenseContainers(localDongles, cmLocalDongleList);
                FillCollectionWithRegularLicenseContainers(localAct, cmLocalActList);
                FillCollectionWithBorrowContainers(localBorrowContainers, cmLocalActList);
                FillCollectionWithAllContainers(allLocalDongles, cmLocalDongleList);
                // Dongles come before act containers in the combined list.
                List<CmContainer> list = new List<CmContainer>();
                list.AddRange(cmLocalDongleList);
                list.AddRange(cmLocalActList);
                FillCollectionWithAllContainers(allLocalContainers, list);
                // Cleared only after every list is filled, so a Refresh made during the fill is
                // still ignored.
                localContainerCollectionRunning = false;
                // Reset first, then set only when this run collected tickets. A run without
                // tickets therefore clears a true value left by an earlier run.
                localContainersTicketsCollected = false;
                localContainersCollected = true;
                if (collectTicketsForLicenseEntries)
                {
                    localContainersTicketsCollected = true;
                }
                // An empty property name means all properties changed. Notification is held back
                // while a LAN run is active, so when both runs overlap only the one that finishes
                // last raises it, and it raises it once.
                if (!lanContainerCollectionRunning)
                {
                    OnPropertyChanged(string.Empty);
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "CollectLocalContainersCompleted");
            }

        }


        /// <summary>
        /// DoWork method for loading LAN CmContainer infos.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        private void CollectLanContainersDoWork(object sender, DoWorkEventArgs args)
        {
            try
            {
                object[] param = (object[])args.Argument;
                List<CmContainer> cmLanDongleList = new List<CmContainer>();
                List<CmContainer> cmLanActList = new List<CmContainer>();

                // Result is set before the lookups for the same reason as in the local worker. The
                // tickets flag is passed through still boxed and unboxed in the completed handler.
                object[] result = { cmLanDongleList, cmLanActList, param[0] };
                args.Result = result;
                foreach (CmContainerInfo cmLanContainerInfo in CmContainer.GetLanDongles())
                {
                    cmLanDongleList.Add(new CmContainer(cmLanContainerInfo));
                }
                foreach (CmContainerInfo cmLanActContainerInfo in CmContainer.GetLanActContainers())
                {
                    cmLanActList.Add(new CmContainer(cmLanActContainerInfo));
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "CollectLanContainersDoWork");
            }
        }



        /// <summary>
        /// Completed method for loading LAN CmContainer infos.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        private void CollectLanContainersCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                object[] result = (object[])args.Result;
                List<CmContainer> cmLanDongleList = (List<CmContainer>)result[0];
                List<CmContainer> cmLanActList = (List<CmContainer>)result[1];
                bool collectTicketsForLicenseEntries = (bool)result[2];

                FillCollectionWithRegularLicenseContainers(lanDongles, cmLanDongleList);
                FillCollectionWithRegularLicenseContainers(lanAct, cmLanActList);
                FillCollectionWithBorrowContainers(lanBorrowContainers, cmLanActList);
                List<CmContainer> list = new List<CmContainer>();
                list.AddRange(cmLanDongleList);
                list.AddRange(cmLanActList);
                // The combined LAN list uses the torneTec filter, not the blacklist and firm item
                // filter used for allLocalContainers.
                FillCollectionWithRegularLicenseContainers(allLanContainers, list);
                // With tickets, the run stays marked as running until the gateway callback. Its
                // flags and the notification are set in
                // UpdateTicketsForLanLicenseEntriesCompleted.
                if (collectTicketsForLicenseEntries)
                {
                    // ToList makes a new list, so a later clear of allLanContainers does not
                    // change the list handed to the gateway.
                    List<CmContainer> cmLanContainerList = allLanContainers.ToList();
                    GatewayAccess.UpdateTicketsForLicenseEntries(cmLanContainerList, UpdateTicketsForLanLicenseEntriesCompleted);
                }
                else
                {
                    lanContainerCollectionRunning = false;
                    lanContainersTicketsCollected = false;
                    lanContainersCollected = true;
                    if (!localContainerCollectionRunning)
                    {
                        OnPropertyChanged(string.Empty);
                    }
                }
            }
            catch (Exception exc)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "CollectLanContainersCompleted");
            }
        }


        /// <summary>
        /// Update tickets for LAN license entries completed method.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="runWorkerCompletedEventArgs">The arguments.</param>
        private void UpdateTicketsForLanLicenseEntriesCompleted(object sender,
            RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            // Ends a LAN run that collected tickets. The completion arguments are not read, so the
            // run is marked finished with tickets collected whatever the outcome.
            lanContainerCollectionRunning = false;
            lanContainersTicketsCollected = true;
            lanContainersCollected = true;
            if (!localContainerCollectionRunning)
            {
                OnPropertyChanged(string.Empty);
            }
        }


        /// <summary>
        /// Raises PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            // Copies the delegate once, so a handler that unsubscribes between the check and the
            // call does not cause a null call.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion

        #region methods


        /// <summary>
        /// Refreshes the specified CmContainer location.
        /// </summary>
        /// <param name="containerLocation">Container location (local or lan).</param>
        /// <param name="collectTicketsForLicenseEntries">Indicator if tickets for license entries shall be collected, too.</param>
        internal void Refresh(CmContainerLocation containerLocation, bool collectTicketsForLicenseEntries = false)
        {
            // Refresh always shows the wait dialog. A call while that location is running is
            // dropped, not queued; All refreshes both locations.
            switch (containerLocation)
            {
                case CmContainerLocation.Local:
                    if (!localContainerCollectionRunning)
                    {
                        ExecuteCollectLocalContainers(false, collectTicketsForLicenseEntries);
                    }
                    break;
                case CmContainerLocation.LAN:
                    if (!lanContainerCollectionRunning)
                    {
                        ExecuteCollectLanContainers(false, collectTicketsForLicenseEntries);
                    }
                    break;
                case CmContainerLocation.All:
                    RefreshAll(collectTicketsForLicenseEntries);
                    break;
            }
        }

        /// <summary>
        /// Refreshes the local and LAN CmContainers, without their tickets.
        /// </summary>
        internal void Refresh()
        {
            RefreshAll();
        }


        /// <summary>
        /// Refreshes the local and LAN CmContainers.
        /// </summary>
        /// <param name="collectTicketsForLicenseEntries">Indicator if tickets for license entries shall be collected, too.</param>
        internal void RefreshAll(bool collectTicketsForLicenseEntries = false)
        {
            // Local is started before LAN and both then run at once. Only the run that finishes
            // last raises PropertyChanged.
            Refresh(CmContainerLocation.Local, collectTicketsForLicenseEntries);
            Refresh(CmContainerLocation.LAN, collectTicketsForLicenseEntries);
        }


        /// <summary>
        /// Refreshes the local CmContainers silent.
        /// </summary>
        internal void RefreshLocalSilent()
        {
            // Runs with no wait dialog and no tickets; the module calls it at startup before the
            // views are registered.
            ExecuteCollectLocalContainers(true, false);
        }
        #endregion
    }
}
