/*
 * Holds the process-wide state used to talk to the license borrowing server: the server name and
 * port from the configuration, plus a license dat file that Initialize writes with them. Each
 * query method creates its own LicBorrowLifeAccessor, initializes it, passes it the dat file path,
 * and maps the accessor's result types to LicenseConfig, LocalLicBInfo and UserConfig. Initialize
 * must succeed before querying, borrowing or returning licenses, since those calls read the dat
 * file path it sets. Connected instead writes a throwaway dat file, so it can test a server and
 * port that are not yet saved.
 */
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.LicBServerAccessor;
using torneTec.SessionManagerGUI.LicenseInfoView.LicenseBorrowing.TypeExtensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace torneTec.SessionManagerGUI.LicenseBorrowing
{
    internal class LicenseBorrowingServer
    {
        #region Constructor

        /// <summary>
        /// Created lazily on the first read of Instance. The private constructor makes Instance the
        /// only way to obtain one.
        /// </summary>
        private static LicenseBorrowingServer instance = null;
        public static LicenseBorrowingServer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LicenseBorrowingServer();
                }
                return instance;
            }
        }

        LicenseBorrowingServer()
        {
        }
        #endregion Constructor

        #region Fields

        /// <summary>
        /// Set only by Initialize when borrowing is configured, and null before that. Every query
        /// below passes its path to the accessor.
        /// </summary>
        private FileInfo licBDatFile;
        /// <summary>
        /// Server and port copied from the configuration at Initialize. IsConnected tests these
        /// captured values.
        /// </summary>
        private string fnlBorrowServer;
        private string fnlBorrowPort;

        /// <summary>
        /// Used as the Count of the placeholder LicenseConfig returned when the accessor cannot be
        /// initialized.
        /// </summary>
        internal const int DateTimeInvalid = -1;
        private const int LicenseInitFailed = -2;

        #endregion Fields

        #region Methods
        internal void Initialize(LicBorrowingConfiguration licBorrowingConfiguration)
        {
            // Both flags are reset first, so a failed or skipped Initialize leaves IsValid false
            // even after an earlier success.
            WarningsAlreadyShown = false;
            IsValid = false;

            try
            {
                // When borrowing is not configured, nothing is written and IsValid stays false.
                if (ApplicationState.Instance.IsConfiguredForLicenseBorrowing())
                {
                    //Get the LicBServer information from user configuration of the license borrowing system
                    fnlBorrowServer = licBorrowingConfiguration.GetServerName();
                    fnlBorrowPort = licBorrowingConfiguration.GetServerPort();

                    //Dat: store the information in a temporary file used for license borrowing query
                    DirectoryInfo licBFolder;
                    if (ApplicationState.Instance.TryGetAppDataLicBFolder(out licBFolder))
                    {
                        licBDatFile = new FileInfo(Path.Combine(licBFolder.FullName, Properties.Resources.TempLicenseDatFile));
                    }
                    else
                    {
                        // Falls back to NetLicenseFileAccessor's temp location when the app data
                        // folder cannot be obtained.
                        UserMessages.MessageHandler.Instance.WriteToLog("Using temp instead appdata as creating LicB folder failed.", true);
                        licBDatFile = new FileInfo(NetLicenseFileAccessor.GetTempLicenseDatFile());
                    }

                    // Any old file is removed first, so the file is rebuilt from the current
                    // server and port.
                    if (File.Exists(licBDatFile.FullName))
                       File.Delete(licBDatFile.FullName);

                    NetLicenseFileAccessor.Write(licBDatFile.FullName, fnlBorrowServer, fnlBorrowPort);

                    // Reached only when the file write did not throw. An exception is logged and
                    // leaves IsValid false.
                    IsValid = true;
                }
            }
            catch (Exception ex)
            {
                UserMessages.MessageHandler.Instance.WriteExceptionToLog("Could not initialize the license borrowing server instance.", ex, true);
            }
        }

        public bool IsValid { get; private set; }
        public KeyValuePair<string, bool> InvalidationCause { get; private set; }

        public bool WarningsAlreadyShown { get; set; }

        internal LicenseConfig GetLicenseInfo(string licenseName, string licenseVersion)
        {
            // Every query uses its own accessor, which is disposed when the using block ends.
            using (LicBorrowLifeAccessor lbAccessor = new LicBorrowLifeAccessor())
            {
                if (lbAccessor.Initialize())
                {
                    LicBorrowLifeAccessor.LicenseConfig licConfig = lbAccessor.GetLicenseInfo(licenseName, licenseVersion, licBDatFile.FullName);
                    return new LicenseConfig(licConfig.Name, licConfig.Version, licConfig.Count, licConfig.FlexError, licConfig.ErrorCode);
                }
                else
                {
                    // Placeholder result: empty name, version and error text, a Count of
                    // DateTimeInvalid (-1), and error code -1.
                    return new LicenseConfig("", "", DateTimeInvalid, "", -1);
                }
            }
        }

        internal Dictionary<string, LocalLicBInfo> GetLocalBorrowingInfoAsDictionary()
        {
            Dictionary<string, LocalLicBInfo> ret = new Dictionary<string, LocalLicBInfo>();

            List<LocalLicBInfo> localBorrowedLicensesList = GetLocalBorrowingInfo();
            foreach (LocalLicBInfo licB in localBorrowedLicensesList)
            {
                // Keys by license name through the indexer, so a duplicate name overwrites the
                // earlier entry instead of throwing. For example, two entries for the same license
                // keep the later one.
                ret[licB.LicenseName] = licB;
            }

            return ret;
        }

        internal List<LocalLicBInfo> GetLocalBorrowingInfo()
        {
            List<LocalLicBInfo> ret = new List<LocalLicBInfo>();

            using (LicBorrowLifeAccessor lbAccessor = new LicBorrowLifeAccessor())
            {
                if (lbAccessor.Initialize())
                {
                    List<LicBorrowLifeAccessor.BorrowInfo> lastBorrowState = lbAccessor.GetLocalBorrowingState();
                    foreach (LicBorrowLifeAccessor.BorrowInfo borrowInfo in lastBorrowState)
                    {
                        ret.Add(new LocalLicBInfo(borrowInfo.LicenseName, borrowInfo.StartDate, borrowInfo.EndDate));
                    }
                }
                else
                {
                    // On accessor failure, the empty list is returned and the failure is only
                    // logged.
                    UserMessages.MessageHandler.Instance.WriteToLog("Failed retrieving local borrowing information.", true);
                }
            }

            return ret;
        }

        /// <summary>
        /// isRenewable picks the date: renewUntilDate for a renewal, expirationDate otherwise. The
        /// chosen date is formatted by ShortDate2FlexFormatString and passed with the dat file path
        /// to BorrowLicenseObject. If the chosen date is null, no call is made and the method
        /// returns true with an empty message.
        /// </summary>
        internal bool BorrowLicense(string licenseName, string licenseVersion, bool isRenewable, DateTime? renewUntilDate, DateTime? expirationDate, out string lastErrorMessage, out int lastErrorCode)
        {
            lastErrorMessage = string.Empty;
            lastErrorCode = 0;
            StringBuilder errorMessage = new StringBuilder();

            bool ret = true;
            using (LicBorrowLifeAccessor lbAccessor = new LicBorrowLifeAccessor())
            {
                if (lbAccessor.Initialize())
                {
                    if (isRenewable)
                    {
                        if (renewUntilDate.HasValue)
                        {
                            // GetValueOrDefault turns a null result into false, so an unknown
                            // outcome counts as a failure.
                            if (!lbAccessor.BorrowLicenseObject(
                                    licenseName,
                                    licenseVersion,
                                    licBDatFile.FullName,
                                    renewUntilDate.Value.ShortDate2FlexFormatString()).GetValueOrDefault())
                            {
                                ret = false;
                                // The accessor's own error text comes first, then a line naming
                                // the license, version and date. lastErrorCode is copied from the
                                // accessor.
                                errorMessage.AppendLine(lbAccessor.Error);
                                errorMessage.AppendLine("Failed to renew: " + licenseName + " " + licenseVersion + " " + renewUntilDate.Value.ShortDate2FlexFormatString() + ".");
                                lastErrorCode = lbAccessor.LastErrorCode;
                            }
                        }
                    }
                    else
                    {
                        if (expirationDate.HasValue)
                        {
                            if (!lbAccessor.BorrowLicenseObject(
                                    licenseName,
                                    licenseVersion,
                                    licBDatFile.FullName,
                                    expirationDate.Value.ShortDate2FlexFormatString()).GetValueOrDefault())
                            {
                                ret = false;
                                errorMessage.AppendLine(lbAccessor.Error);
                                errorMessage.AppendLine("Failed to borrow: " + licenseName + " " + licenseVersion + " " + expirationDate.Value.ShortDate2FlexFormatString() + ".");
                                lastErrorCode = lbAccessor.LastErrorCode;
                            }
                        }
                    }

                }
                else
                {
                    ret = false;
                    errorMessage.AppendLine(lbAccessor.Error);
                    errorMessage.AppendLine("Expiration date was not provided by user or was not valid.");
                    lastErrorCode = lbAccessor.LastErrorCode;
                    UserMessages.MessageHandler.Instance.WriteToLog("Failed retrieving local borrowing information.", true);
                }
            }

            // The message is empty whenever ret is true.
            lastErrorMessage = errorMessage.ToString();
            return ret;
        }

        /// <summary>
        /// Returns a borrowed license to the FLEX License Manager
        /// </summary>
        /// <param name="licenseName">License name</param>
        /// <returns>-1 if the accessor could not be initialized; otherwise the result of the return</returns>
        internal int ReturnLicense(string licenseName)
        {
            int ret = -1;

            using (LicBorrowLifeAccessor lbAccessor = new LicBorrowLifeAccessor())
            {
                if (lbAccessor.Initialize())
                {
                    // Returning inside the using block still disposes the accessor. The version
                    // argument is passed as an empty string.
                    return lbAccessor.ReturnBorrowedLicense(licenseName, "", licBDatFile.FullName);
                }
                else
                {
                    UserMessages.MessageHandler.Instance.WriteToLog("Failed to initialize LicB life accessor fore license: " + licenseName, true);
                }
            }

            return ret;
        }

        internal List<UserConfig> GetFNLServerUsage()
        {
            LicBorrowLifeAccessor lbAccessor = new LicBorrowLifeAccessor();

            List<UserConfig> retVal = new List<UserConfig>();
            if (lbAccessor.Initialize())
            {
                // Usage rows come from the accessor's lmstat-based query against the current dat
                // file. If the accessor fails to initialize, an empty list is returned.
                List<LicBorrowLifeAccessor.UserConfig> userDictionary = lbAccessor.GetOverallUsageUsingLmstat(licBDatFile.FullName);
                foreach (LicBorrowLifeAccessor.UserConfig userConfig in userDictionary)
                {
                    retVal.Add(new UserConfig(userConfig.UserName, userConfig.Host, userConfig.LicenseName, userConfig.StartDate, userConfig.EndDate, userConfig.FlexError));
                }
            }

            return retVal;
        }

        internal bool Connected(string server, string port)
        {
            bool connected = false;

            using (LicBorrowLifeAccessor lbAccessor = new LicBorrowLifeAccessor())
            {
                if (lbAccessor.Initialize())
                {
                    // A separate temp dat file is written, so the check uses the given server and
                    // port without touching licBDatFile.
                    string tempDatFile = NetLicenseFileAccessor.GetTempLicenseDatFile();
                    NetLicenseFileAccessor.Write(tempDatFile, server, port);
                    bool? success = lbAccessor.IsAvailable("dummyLic", "1.0", tempDatFile);
                    // Reachability is judged from the accessor's error flags after the query. The
                    // server counts as reachable unless the server-down or cannot-connect flag is
                    // exactly true, so other errors still yield true.
                    connected = lbAccessor.IsErrorLicenseServerDown != true;
                    connected = connected && lbAccessor.IsErrorCannotConnectLicenseServer != true;

                    try
                    {
                        // A cleanup failure is only logged and does not change the result.
                        File.Delete(tempDatFile);
                    }
                    catch (Exception deleteEx)
                    {
                        UserMessages.MessageHandler.Instance.WriteExceptionToLog("Failed deleting temp file used for LicB server ping: " + tempDatFile, deleteEx, true);
                    }
                }
                else
                {
                    connected = false;
                    UserMessages.MessageHandler.Instance.WriteToLog("LicBServer ping failed. Server: " + server + " Port: " + port, false);
                }
            }

            return connected;
        }

        internal void ReInitialize()
        {
            // Initialize copies server and port only once, so this must run after the
            // configuration changes for later queries to use the new values.
            Initialize(ApplicationState.Instance.LicenseBorrowingConfig);
        }

        #endregion Methods

        #region Properties
        public bool IsConnected
        {
            get
            {
                // Not cached: every read performs a live check against the server and port
                // captured by the last Initialize.
                return Connected(fnlBorrowServer, fnlBorrowPort);
            }
        }
        #endregion Properties
    }
}
