/*
 * Holds the parsed command-line values, with defaults set by the constructor. CheckErrorTime is
 * clamped to a fixed range on assignment. OutputLevel is derived from QuietModeOn and the "-ol"
 * value. Validate fills in IsValid and ActionAndTargetAreUnique after parsing.
 */
using System;
using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.CmdLoader
{
    class CommandOptions
    {
        /// <summary>
        /// Stays at this default unless "-ol" supplies a value in 0..5.
        /// </summary>
        private OutputLevel outputLevel = OutputLevel.OL_4_Error_ChkError_Warning_CmdLoader;
        private Int32 checkErrorTime = 0;
        private String platformName;

        internal bool StopRTA;
        internal bool StartRTA;
        internal bool SuppressStart;

        internal string ClientToRegister;

        /// <summary>
        /// UNKNOWN means no "-t" value was parsed. Validate requires a known value for a client
        /// target and UNKNOWN for a platform-name target.
        /// </summary>
        internal PlatformTypeInput PlatformTypeOfNetClient;
        internal bool ActionAndTargetAreUnique;
        internal bool RegisterAllPlatforms;
        internal bool IsValid;
        internal string Application;
        internal bool LoadToFlash;
        internal bool QuietModeOn;
        internal bool HelpRequired;

        internal CommandOptions()
        {
            IsValid = false;
            Application = String.Empty;
            this.platformName = String.Empty;
            LoadToFlash = false;
            QuietModeOn = false;
            RegisterAllPlatforms = false;
            HelpRequired = false;
            ClientToRegister = String.Empty;

            PlatformTypeOfNetClient = PlatformTypeInput.UNKNOWN;
            this.ActionAndTargetAreUnique = false;
        }

        internal String PlatformName
        {
            get
            {
                return platformName;
            }
            set
            {
                platformName = value;
            }
        }

        internal Int32 CheckErrorTime
        {
            get
            {
                return checkErrorTime;
            }
            set
            {
                checkErrorTime = value;
                // Clamps to 0..MAX_CHECK_ERROR_TIME. For example, -5 becomes 0, 300 becomes 120,
                // and 45 stays 45.
                checkErrorTime = checkErrorTime < 0 ? 0 : checkErrorTime;
                checkErrorTime = checkErrorTime > CmdLoaderConstants.MAX_CHECK_ERROR_TIME ? CmdLoaderConstants.MAX_CHECK_ERROR_TIME : checkErrorTime;
            }
        }

        internal OutputLevel OutputLevel
        {
            get
            {
                // Quiet mode overrides any "-ol" value, whichever option came first on the command
                // line.
                if (this.QuietModeOn)
                {
                    return OutputLevel.OL_0_Quiet;
                }
                else
                {
                    return this.outputLevel;
                }
            }
        }

        internal void SetOutputLevel(Int32 ol)
        {
            // Values 0 to 5 are cast straight to OutputLevel. Anything else, such as 7 or -1,
            // resets to the default instead of producing an error.
            if (ol < 0 || ol > 5)
            {
                outputLevel = OutputLevel.OL_4_Error_ChkError_Warning_CmdLoader;
                return;
            }

            this.outputLevel = (OutputLevel)ol;
        }
    }
}
