using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.LicBServerAccessor
{
    /// <summary>
    /// Access to the FlexNet licence borrowing server through the FlexNet client library (CmnDSNLBackendx86.dll,
    /// here its stand-in, which refuses every licence). A licence is looked up on the server of a licence file
    /// (.dat) with its server and port; what the library refuses comes back as Error and LastErrorCode. The
    /// library gives no borrowing state or server usage, so none is listed, and borrow and return are refused.
    /// </summary>
    internal class LicBorrowLifeAccessor : IDisposable
    {
        private const int LicenseServerCannotConnect = -15;
        private const int LicenseServerDown = -96;
        private const int BorrowRefused = -1;

        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Unicode, EntryPoint = "#1")]
        private static extern Int32 CreateNLObject();

        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Ansi, EntryPoint = "#3")]
        private static extern bool InitializeNLObject(Int32 lCookie, string sName, string sVersion, int iUnused, string sLocation, int iUnused2);

        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Unicode, EntryPoint = "#6")]
        private static extern int NLObjectProbablyValid(Int32 lCookie);

        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Unicode, EntryPoint = "#8")]
        private static extern IntPtr NLObjectLastError(Int32 lCookie);

        [DllImport("CmnDSNLBackendx86.dll", CharSet = CharSet.Unicode, EntryPoint = "#2")]
        private static extern bool DestroyNLObject(Int32 lCookie);

        internal class LicenseConfig
        {
            public string Name { get; set; }
            public string Version { get; set; }
            public int Count { get; set; }
            public string FlexError { get; set; }
            public int ErrorCode { get; set; }
        }

        internal class BorrowInfo
        {
            public string LicenseName { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
        }

        internal class UserConfig
        {
            public string UserName { get; set; }
            public string Host { get; set; }
            public string LicenseName { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
            public string FlexError { get; set; }
        }

        public string Error { get; private set; } = string.Empty;
        public int LastErrorCode { get; private set; }
        public bool? IsErrorLicenseServerDown { get; private set; }
        public bool? IsErrorCannotConnectLicenseServer { get; private set; }

        /// <summary>
        /// True where the FlexNet client library lies beside the program.
        /// </summary>
        public bool Initialize()
        {
            bool available = File.Exists(Path.Combine(ApplicationState.Instance.AppDirBin, "CmnDSNLBackendx86.dll"));
            if (!available)
            {
                this.Error = "The FlexNet client library CmnDSNLBackendx86.dll is missing.";
            }
            return available;
        }

        /// <summary>
        /// Asks the library whether the licence is valid on the server of the licence file; null where it refuses.
        /// </summary>
        public bool? IsAvailable(string licenseName, string licenseVersion, string licenseFile)
        {
            try
            {
                int cookie = CreateNLObject();
                try
                {
                    InitializeNLObject(cookie, licenseName, licenseVersion, 0, licenseFile, 0);
                    int result = NLObjectProbablyValid(cookie);
                    if (result == 0)
                    {
                        return true;
                    }
                    this.LastErrorCode = result;
                    this.Error = Marshal.PtrToStringAnsi(NLObjectLastError(cookie));
                    this.IsErrorCannotConnectLicenseServer = result == LicenseServerCannotConnect;
                    this.IsErrorLicenseServerDown = result == LicenseServerDown;
                    return null;
                }
                finally
                {
                    DestroyNLObject(cookie);
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog("LicBorrowLifeAccessor: the FlexNet client library failed.", ex, true);
                this.Error = ex.Message;
                this.IsErrorCannotConnectLicenseServer = true;
                return null;
            }
        }

        /// <summary>
        /// The licence's count on the server: 0 with the library's error where it refuses.
        /// </summary>
        public LicenseConfig GetLicenseInfo(string licenseName, string licenseVersion, string licenseFile)
        {
            bool available = this.IsAvailable(licenseName, licenseVersion, licenseFile) == true;
            return new LicenseConfig { Name = licenseName, Version = licenseVersion, Count = available ? 1 : 0, FlexError = this.Error, ErrorCode = this.LastErrorCode };
        }

        public List<BorrowInfo> GetLocalBorrowingState()
        {
            return new List<BorrowInfo>();
        }

        public List<UserConfig> GetOverallUsageUsingLmstat(string licenseFile)
        {
            return new List<UserConfig>();
        }

        /// <summary>
        /// Borrowing needs a valid licence on the server; refused otherwise.
        /// </summary>
        public bool? BorrowLicenseObject(string licenseName, string licenseVersion, string licenseFile, string untilDate)
        {
            if (this.IsAvailable(licenseName, licenseVersion, licenseFile) != true)
            {
                this.Error = "Borrowing " + licenseName + " until " + untilDate + " refused: " + this.Error;
                this.LastErrorCode = this.LastErrorCode == 0 ? BorrowRefused : this.LastErrorCode;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only a borrowed licence can be returned; none is borrowed, so -1.
        /// </summary>
        public int ReturnBorrowedLicense(string licenseName, string licenseVersion, string licenseFile)
        {
            this.Error = licenseName + " is not borrowed.";
            return BorrowRefused;
        }

        public void Dispose()
        {
        }
    }
}
