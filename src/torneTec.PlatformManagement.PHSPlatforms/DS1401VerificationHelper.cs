using System;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Class that implements the verification of the DS1401 platform.
    /// </summary>
    public sealed class DS1401VerificationHelper : PhsPlatformVerificationHelper
    {
        /// <summary>
        /// The reboot detection mask.
        /// </summary>
        private const uint RebootMask = 0x42420000;

        /// <summary>
        /// Counter that i incremented each time the DS1401 was rebooted after power on. 
        /// </summary>
        private ushort rebootCounter;


        /// <summary>initializes the new instance</summary>
        /// <param name="owner"></param>
        /// <param name="typeFactory"></param>
        public DS1401VerificationHelper(IPlatformObject owner, IObjectFactory typeFactory)
            : base(owner, typeFactory)
        {
        }

        /// <summary>initializes the new instance</summary>
        /// <param name="owner"></param>
        /// <param name="hostAppIndex"></param>
        /// <param name="typeFactory"></param>
        public DS1401VerificationHelper(IPlatformObject owner, int hostAppIndex, IObjectFactory typeFactory)
            : this(owner, typeFactory)
        {
        }

        /// <summary>initializes the helper class</summary>
        public override void Initialize()
        {
            // The initialized check makes repeated calls do nothing.
            if (!Initialized)
            {
                base.Initialize();
            }
        }
        
        /// <summary>
        /// Initializes the VerificationHelper.
        /// </summary>
        /// <param name="clibAccess"></param>
        public override void Initialize(IClibAccessManagement clibAccess)
        {
            if (!Initialized)
            {
                // Base initialization runs before the reboot check, which needs the board index
                // and connection type.
                base.Initialize(clibAccess);

                // check the DS1401 for last time it was rebooted.
                // any subsequent reboot will be detected by DetectBoard which
                // is called by the verification helper
                bool rebooted;
                // The result is dropped here; this call only reads or stores the flag so that
                // DetectBoard can compare against it later.
                CheckRebootFlag(clibAccess, out rebooted);
            }
        }

        /// <summary>
        /// Detects a board connection.
        /// </summary>
        /// <param name="clibAccessHelper">clibaccess helper</param>
        /// <returns>the detection info</returns>
        public override DetectionInfo DetectBoard(ClibAccessHelper clibAccessHelper)
        {
            DetectionInfo detectionInfo = base.DetectBoard(clibAccessHelper);

            // The reboot flag is only read from a detected board.
            if (detectionInfo.Detected)
            {
                bool rebooted;
                CheckRebootFlag(clibAccessHelper, out rebooted);
                // Only the flag state is compared, so a reboot is reported at most once per
                // counter change.
                detectionInfo.RebootDetected = rebooted;
            }

            return detectionInfo;
        }

        /// <summary>
        /// Checks if the flag that is set on reboot is still set.
        /// </summary>
        private void CheckRebootFlag(IClibAccessManagement clibAccess, out bool rebooted)
        {
            using (ClibAccessHelper clibAccessHelper = new ClibAccessHelper(BoardIndex, ConnectionType, clibAccess))
            {
                CheckRebootFlag(clibAccessHelper, out rebooted);
            }
        }

        /// <summary>
        /// Checks if the flag that is set on reboot is still set.
        /// </summary>
        public override void CheckRebootFlag(ClibAccessHelper clibAccessHelper, out bool rebooted)
        {
            // Any ClibAccessException leaves rebooted false, so a failed read never reports a
            // reboot.
            rebooted = false;
            try
            {
                // reboot flag is held in the VIP2 and it is set to the memory mapped on reboot
                UInt32 rebootFlag = clibAccessHelper.PlatformAccess.GetRebootFlag();

                // The upper 16 bits must equal the mask's upper half; the lower 16 bits hold the
                // counter written by this helper.
                if ((rebootFlag & 0xFFFF0000) == RebootMask)
                {
                    // For example, flag 0x42420003 gives counter 3; when the stored counter is 2,
                    // a reboot is reported and 3 is kept.
                    UInt16 counter = Convert.ToUInt16(rebootFlag & 0x0000FFFF);
                    // The first read after construction, with counter 0, reports a reboot when the
                    // board holds any non-zero counter.
                    if (rebootCounter != counter)
                    {
                        rebooted = true;
                        rebootCounter = counter;
                    }
                }
                else
                {
                    // A flag without the mask means the board memory was reset, so this counts as
                    // a reboot and a new marked value is written.
                    rebooted = true;
                    // The counter goes up before it is added; at 65535 the ushort wraps to 0 and
                    // the flag becomes 0x42420000 exactly.
                    rebootFlag = RebootMask + ++rebootCounter;
                    // on first reboot detection we store a well-known value in VIP to identify a later reboot 
                    clibAccessHelper.PlatformAccess.SetRebootFlag(rebootFlag); 
                    // store the EEPROM contents of the current clib session
                    IClibAccess clibAccess = clibAccessHelper.PlatformAccess.ClibAccess;
                    // EEPROM contents are stored only when the access object exists, after the new
                    // flag is written.
                    if (null != clibAccess)
                        clibAccess.StoreEEPROMContents();
                }

            }
            catch (ClibAccessException)
            {}
        }
    }
}
