/*
 * Checks through P/Invoke whether a runtime licence can be obtained from a native licensing
 * library. The constructor creates a native object identified by an integer cookie. Initialize
 * stores the licence and records whether the library file is present. IsAvailable initializes the
 * native object on first use with the licence's name, version and location, then asks it for
 * validity. Initialize must run first, because the public IsAvailable reads Name, Version and
 * Location from the stored licence outside any try block.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

using torneTec.SessionManagerGUI.LicenseInfoView;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.LicenseLifeAccessor
{
    public class FlexNetLifeAccessor : IDisposable
    {
        /// <summary>FlexNet's error codes for a licence server that can't be reached and one that is down.</summary>
        public const int LM_CANNOT_CONNECT_LICENSE_SERVER = -15;
        public const int LM_SERVER_DOWN = -96;

        #region P/invokes

        /// <summary>
        /// Every import binds by ordinal rather than by export name, so these ordinals must match
        /// the library's export table; a missing library shows up as an exception at the first
        /// call.
        /// </summary>
        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Unicode, EntryPoint = "#1")]
        private static extern Int32 CreateNLObject();

        /// <summary>
        /// Unlike the other imports, this one uses ANSI marshalling, so the name, version and
        /// location are passed as narrow strings.
        /// </summary>
        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Ansi, EntryPoint = "#3")]
        private static extern bool InitializeNLObject(Int32 lCookie, string sName, string sVersion, int iUnused, string sLocation, int iUnused2);

        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Unicode, EntryPoint = "#6")]
        private static extern int NLObjectProbablyValid(Int32 lCookie);

        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Unicode, EntryPoint = "#8")]
        private static extern IntPtr NLObjectLastError(Int32 lCookie);   
        
        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Unicode, EntryPoint = "#2")]
        private static extern bool DestroyNLObject(Int32 lCookie);

        #endregion

        #region Private members

        private bool flexNetAvailable = false;
        /// <summary>
        /// Zero means no native object is held: it stays zero if creation throws and is reset to
        /// zero after destruction.
        /// </summary>
        private int lCookie = 0;

        private bool disposed = false;
        /// <summary>
        /// Only IsAvailable sets this, after its first native initialization attempt; until then
        /// Initialize keeps returning true and replaces the stored licence on each call.
        /// </summary>
        private bool initialized = false;

        RuntimeLicenseViewModel runtimeLicense = null;
        #endregion



        /// <summary>
        /// Constructor.
        /// </summary>
        public FlexNetLifeAccessor()
        {
            this.IsErrorCannotConnectLicenseServer = false;
            this.IsErrorLicenseServerDown = false;
            this.Error = "";
            try
            {
                // If this throws, the cookie stays 0 and Dispose skips destruction, while
                // Initialize later recomputes flexNetAvailable from the file's presence alone.
                this.lCookie = FlexNetLifeAccessor.CreateNLObject();
            }
            catch (Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog("FlexNetLifeAccessor: CreateNLObject failed.", ex, true);
                this.flexNetAvailable = false;
            }
        }
        /// <summary>
        /// Destructor.
        /// </summary>
        ~FlexNetLifeAccessor()
        {
            Dispose(false);
        }






        /// <param name="runtimeLicense"></param>
        /// <returns></returns>
        public bool Initialize(RuntimeLicenseViewModel runtimeLicense)
        {
            if (!initialized)
            {
                try
                {
                    string path = Path.Combine(ApplicationState.Instance.AppDirBin, @"CmnDSNLBackendx86.dll");
                    // Unless the library file sits in the application's bin directory, IsAvailable
                    // returns null without any native call.
                    flexNetAvailable = File.Exists(path);
                }
                catch (Exception ex)
                {
                    MessageHandler.Instance.WriteExceptionToLog("Initializing the FlexNetLifeAccessor failed.", ex, true);
                    this.flexNetAvailable = false;
                }

                this.runtimeLicense = runtimeLicense;

                return true;
            }
            else
            {
                return false; // Already initialized.
            }
        }

        public bool? IsAvailable()
        {
            return this.IsAvailable(Name, Version, Location);
        }

        /// <param name="name"></param>
        /// <param name="version"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        private bool? IsAvailable(string name, string version, string location)
        {
            if (this.flexNetAvailable)
            {
                try
                {
                    Error = "";
                    if (!this.initialized)
                    {
                        // The flag below is set whatever this returns, so the native object is
                        // initialized at most once and the validity query still runs after a
                        // failed initialization.
                        bool initalizeResult = FlexNetLifeAccessor.InitializeNLObject(lCookie, name, version, 0, location, 0);
                        this.initialized = true;
                    }

                    int probablyValid = FlexNetLifeAccessor.NLObjectProbablyValid(this.lCookie);

                    // Any nonzero result counts as a failure. For example, -96 fills Error from
                    // the native last-error text, sets IsErrorLicenseServerDown, logs the error
                    // and returns null; other nonzero codes only set Error.
                    if (probablyValid != 0)
                    {
                        this.Error = Marshal.PtrToStringAnsi(FlexNetLifeAccessor.NLObjectLastError(this.lCookie));
                        if (probablyValid == -15)
                        {
                            this.IsErrorCannotConnectLicenseServer = true;
                        }
                        else if (probablyValid == -96)
                        {
                            this.IsErrorLicenseServerDown = true;
                        }
                        MessageHandler.Instance.WriteToLog(string.Format("FlexNetLifeAccessor: IsAvailable failed. {0}", this.Error), true);
                        return null;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    MessageHandler.Instance.WriteExceptionToLog("FlexNetLifeAccessor: IsAvailable failed.", ex, true);
                    return null;
                }
            }

            // The result is never false: it is true for a valid licence and null for a failed
            // check, a thrown exception or an absent library.
            return null;
        }







        /// <summary>
        /// Realizes this.Dispose() method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }


        protected virtual void Dispose(bool disposing)
        {
            this.disposed = true;

            // Dispose() does not suppress finalization, so the finalizer calls Dispose(false)
            // later; because the cookie was zeroed, that second pass skips DestroyNLObject.
            if (this.lCookie != 0)
            {
                bool result = FlexNetLifeAccessor.DestroyNLObject(this.lCookie);
                this.lCookie = 0;
            }
        }






        public string Name
        {
            get
            {
                return this.runtimeLicense.LicenseName;
            }
        }

        public string Version
        {
            get
            {
                return this.runtimeLicense.Version;
            }
        }

        public string Location
        {
            get
            {
                return this.runtimeLicense.Location;
            }
        }

        public string Error { get; private set; }

        public bool IsErrorLicenseServerDown { get; private set; }
        /// <summary>
        /// Only IsAvailable sets these flags and nothing in this class clears them, so a flag from
        /// an earlier failure stays true after a later successful check.
        /// </summary>
        public bool IsErrorCannotConnectLicenseServer { get; private set; }



    }
}
