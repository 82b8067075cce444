/*
 * Defines the SmartPlatforms user messages for starting, stopping, unloading, restarting and
 * reloading applications on a platform. Each is a BaseMessage subclass whose constructor fixes its
 * severity, module identity and dialog format, then appends its text parameters. All twelve share
 * module name SmartPlatforms, main number 6 and sub-number 1849, and are told apart only by
 * MessageCode 1 to 12, each used once. Informational messages use STDMESSAGE, errors use STDLIST
 * and the two Quest messages use DETAILS.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.SmartPlatforms.Messages
{
    public class InfoUnloadSucceeded : BaseMessage
    {
        public InfoUnloadSucceeded(
          string applicationName,
          string platformName)
          : base(Severity.INFORMATION)
        {
            this.ModuleName = "SmartPlatforms";
            // Main number 6 and sub-number 1849 are repeated verbatim in every class below;
            // changing them in one class alone would give that message a different identity from
            // the rest of the module.
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            // This code identifies the message within module 6/1849; codes 1 through 12 are all
            // taken, so a new message here needs 13 or higher.
            this.MessageCode = 1;
            this.DialogFormat = DialogFormat.STDMESSAGE;
            // Parameters are appended in call order, so application name takes the first position
            // and platform name the second; swapping these calls swaps the values the message
            // receives.
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    public class InfoStopSucceeded : BaseMessage
    {
        public InfoStopSucceeded(
          string applicationName,
          string platformName)
          : base(Severity.INFORMATION)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 2;
            this.DialogFormat = DialogFormat.STDMESSAGE;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    public class InfoStartSucceeded : BaseMessage
    {
        /// <summary>
        /// Unlike its siblings, this constructor takes object rather than string for both values,
        /// so non-string values can be passed and AddParameter receives them as object.
        /// </summary>
        public InfoStartSucceeded(
          object applicationName,
          object platformName)
          : base(Severity.INFORMATION)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 3;
            this.DialogFormat = DialogFormat.STDMESSAGE;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    public class ErrorUnloadFailed : BaseMessage
    {
        public ErrorUnloadFailed(
          string applicationName,
          string platformName)
          : base(Severity.ERROR)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 4;
            // The error messages use STDLIST, while the informational ones use STDMESSAGE.
            this.DialogFormat = DialogFormat.STDLIST;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    public class ErrorStopFailed : BaseMessage
    {
        public ErrorStopFailed(
          string applicationName,
          string platformName)
          : base(Severity.ERROR)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 5;
            this.DialogFormat = DialogFormat.STDLIST;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    public class ErrorRestartFailed : BaseMessage
    {
        /// <summary>
        /// Restart failure carries only the platform name, so this message has a single parameter,
        /// unlike the two-parameter messages around it.
        /// </summary>
        public ErrorRestartFailed(string platformName)
          : base(Severity.ERROR)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 6;
            this.DialogFormat = DialogFormat.STDLIST;
            this.AddParameter(platformName);
        }
    }

    public class ErrorStartFailed : BaseMessage
    {
        public ErrorStartFailed(string applicationName, string platformName)
          : base(Severity.ERROR)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 7;
            this.DialogFormat = DialogFormat.STDLIST;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    /// <summary>
    /// Codes 8 to 10 are the in-progress notices for unload, start and stop. They pair with the
    /// success codes 1 to 3 and the failure codes 4, 5 and 7.
    /// </summary>
    public class InfoUnloading : BaseMessage
    {
        public InfoUnloading(string applicationName, string platformName)
          : base(Severity.INFORMATION)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 8;
            this.DialogFormat = DialogFormat.STDMESSAGE;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    public class InfoStarting : BaseMessage
    {
        public InfoStarting(string applicationName, string platformName)
          : base(Severity.INFORMATION)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 9;
            this.DialogFormat = DialogFormat.STDMESSAGE;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    public class InfoStopping : BaseMessage
    {
        public InfoStopping(string applicationName, string platformName)
          : base(Severity.INFORMATION)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 10;
            this.DialogFormat = DialogFormat.STDMESSAGE;
            this.AddParameter(applicationName);
            this.AddParameter(platformName);
        }
    }

    public class QuestUnload : BaseMessage
    {
        /// <summary>
        /// Its second parameter is the application's status text rather than a platform name, and
        /// it is the only message built with Severity.QUESTION.
        /// </summary>
        public QuestUnload(string applicationName, string applicationStatus)
          : base(Severity.QUESTION)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 11;
            // DETAILS is used only by the two Quest messages.
            this.DialogFormat = DialogFormat.DETAILS;
            this.AddParameter(applicationName);
            this.AddParameter(applicationStatus);
        }
    }

    public class QuestReload : BaseMessage
    {
        /// <summary>
        /// Takes three parameters, added as application name, state, then platform name. Callers
        /// must pass them in that order, because they take those positions in the message.
        /// </summary>
        public QuestReload(string applicationname, string state, string platformname)
          : base(Severity.INFORMATION)
        {
            this.ModuleName = "SmartPlatforms";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1849;
            this.MessageCode = 12;
            this.DialogFormat = DialogFormat.DETAILS;
            this.AddParameter(applicationname);
            this.AddParameter(state);
            this.AddParameter(platformname);
        }
    }
}
