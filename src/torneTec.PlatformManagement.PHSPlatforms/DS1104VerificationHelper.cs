using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Foundation.Messages;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using System;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Helper for detecting the board's availability and validity.
    /// </summary>
    public sealed class DS1104VerificationHelper : PhsPlatformVerificationHelper
    {
        //--------------handling of board internal runtime aplication errors reading--------------
        internal const string DS_PROPERTY_EXCEPTION_FLAG = "ExceptionFlag";         //!< The boards property name 'ExceptionFlag'.
        internal const string DS_PROPERTY_BOOT_STATE = "BootState";                 //!< The boards property name 'BootState'.
        /// <summary>
        /// Matches the ExceptionFlag board property; the match disables verification for the rest
        /// of this helper's lifetime.
        /// </summary>
        internal const long DS_VALUEOF_EXCEPTION_FLAG = 1793;                       //!< The value of the property 'ExceptionFlag' that represents an opcode generic RTOS exception - INTERRUPT_FRAME_OVERRUN.
        internal const string DS_MODUL_PLATFORM_MANAGEMENT = "Platform Management"; //!< The description of the local module for the DS1104 driver Software.
        internal const long DS_MAIN_MODUL_NR = 6;                                   //!< The main module number for own (not default supplied by ClibAccess) error.
        internal const long DS_SUB_MODUL_NR = 1802;                                 //!< The sub module number for own (not default supplied by ClibAccess) error.

        /// <summary>
        /// Once false, it never returns to true, so DetectBoard stops querying the board for good.
        /// </summary>
        private bool bPlatformIsValid = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1104VerificationHelper"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="typeFactory">The type factory.</param>
        public DS1104VerificationHelper(IPlatformObject owner, IObjectFactory typeFactory)
            : base(owner, typeFactory)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1104VerificationHelper"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="hostAppIndex">Index of the host application.</param>
        /// <param name="typeFactory">The type factory.</param>
        public DS1104VerificationHelper(IPlatformObject owner, int hostAppIndex, IObjectFactory typeFactory)
            : this(owner, typeFactory)
        {
        }

        /// <summary>
        /// Retrieve required data and establish connection to the desired board.
        /// </summary>
        public override void Initialize()
        {
            if (!Initialized)
            {
                base.Initialize();
            }
        }

        /// <summary>
        /// Detects the board.
        /// </summary>
        /// <returns>Specific information about the detected board.</returns>
        public override DetectionInfo DetectBoard(ClibAccessHelper clibAccessHelper)
        {
            DetectionInfo info = null;
            if (this.bPlatformIsValid)
            {
                info = base.DetectBoard(clibAccessHelper);
                // The exception flag is read only for a detected board, so an undetected board
                // keeps verification enabled.
                if (info.Detected)
                {
                    this.CheckExceptionFlag(clibAccessHelper, info);
                    this.VerificationEnabled = this.bPlatformIsValid;
                }
            }
            else
            {
                this.VerificationEnabled = false;
            }

            return info;
        }

        /// <summary>
        /// Evaluates the detection data giving out required events.
        /// </summary>
        /// <param name="info">The detection information.</param>
        protected override void Evaluate(DetectionInfo info)
        {
            // On the first evaluation the current info stands in as the previous one, so only a
            // reboot or an invalid platform raises an event.
            var lastInfo = this.lastDetectionInfo ?? info;

            this.lastDetectionInfo = info;

            // An invalid previous platform raises the event on every evaluation, not only on a
            // change.
            if (info.Detected != lastInfo.Detected ||
                info.RunningState != lastInfo.RunningState ||
                info.RebootDetected ||
                !lastInfo.PlatformValid)
            {
                var e = new PlatformVerificationEventArgs();
                e.OldDetectionInfo = lastInfo;
                e.DetectionInfo = info;
                this.OnPlatformStateChanged(this, e);
            }
        }

        /// <summary>Checks if actual exception flag is not the etalon value DS_VALUEOF_EXCEPTION_FLAG.</summary>
        /// <param name="clibAccessHelper">The helper to achieve access to the specific platform.</param>
        /// <param name="info">Specific information about the detected board.</param>
        private void CheckExceptionFlag(ClibAccessHelper clibAccessHelper, DetectionInfo info)
        {
            try
            {
                object property = clibAccessHelper.PlatformAccess.GetBoardProperty(DS_PROPERTY_EXCEPTION_FLAG);
                if (property != null)
                {
                    uint val = 0;
                    // Throws OverflowException for negative or oversized values, and
                    // FormatException for strings that are not numbers; these are not caught by
                    // the ClibAccessException handler.
                    val = Convert.ToUInt32(property);

                    if (DS_VALUEOF_EXCEPTION_FLAG == val)
                    {
                        this.bPlatformIsValid = false;
                    }

                    if (!this.bPlatformIsValid)
                    {
                        var messageWrapper = new TLSMessageWrapper();
                        messageWrapper.Initialize(DS_MAIN_MODUL_NR, DS_SUB_MODUL_NR, DS_MODUL_PLATFORM_MANAGEMENT);
                        messageWrapper.SubmitAndForget(BasePlatformNG.NewMessageWithModuleName(new ERROR_ARITHMETICAL_EXCEPTION_OCCURED(this.OwnerPlatform.PoName), DS_MODUL_PLATFORM_MANAGEMENT));

                        // simulate detection values for avoiding successive ones
                        this.lastDetectionInfo.PlatformValid = false;
                        // Both the stored and the current info are marked invalid with state 4, so
                        // Evaluate raises the event and the platform reports
                        // ERROR_ARITHMETICAL_EXCEPTION.
                        this.lastDetectionInfo.ApplicationState = 4;
                        info.PlatformValid = false;
                        info.ApplicationState = 4;
                        this.VerificationEnabled = false;
                    }
                }
            }
            catch (ClibAccessException)
            {
            }
        }
    }

}
