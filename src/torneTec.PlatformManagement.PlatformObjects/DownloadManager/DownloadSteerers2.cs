using System;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.PlatformObjects.DownloadManager
{
    /// <summary>
    /// The base of the steerers of a platform's own downloads: the load options decide the
    /// questions a download asks (load again, stop the running application, load to flash, start).
    /// </summary>
    public abstract class BaseDownloadSteererNG : IDownloadSteerer, ISteerer
    {
        protected BaseDownloadSteererNG(MessageWrapper messageWrapper, LoadOption options)
        {
            MessageWrapper = messageWrapper;
            Options = options;
        }

        public MessageWrapper MessageWrapper { get; }

        public LoadOption Options { get; }

        public string ApplicationPath { get; set; }

        public DownloadResult DownloadResult { get; set; } = DownloadResult.ResultUnknown;

        public string PlatformName { get; set; }

        public Func<string, IPlatformObject> PlatformObjectGetterFunctor { get; set; }

        public abstract object Query(string question, params object[] args);

        /// <summary>
        /// The answer that the options give: an application that is loaded already is loaded again
        /// only where forced (or silent); flash and start as the options say; anything else yes.
        /// </summary>
        protected object AnswerByOptions(string question)
        {
            switch (question)
            {
                case "ApplicationAlreadyLoaded":
                    return (Options & (LoadOption.ForceLoad | LoadOption.Silent)) != 0 || Options == LoadOption.None;
                case "LoadToFlash":
                case "ApplicationTargetFlash":
                    return (Options & LoadOption.LoadToFlash) != 0;
                case "AutoStart":
                    return (Options & (LoadOption.LoadAndStart | LoadOption.StartApp)) != 0;
                default:
                    return true;
            }
        }

        public void Trace(string what, params object[] args)
        {
            System.Diagnostics.Trace.WriteLine(args == null || args.Length == 0 ? what : string.Format(what, args));
        }

        public void Error(string what, params object[] args)
        {
            System.Diagnostics.Trace.TraceError(args == null || args.Length == 0 ? what : string.Format(what, args));
        }
    }

    /// <summary>
    /// The steerer of an automation client's download: nobody is asked, the options answer; an
    /// application that is loaded already is loaded again, as a single board's automation does.
    /// </summary>
    public class AutomationDownloadSteerer2 : BaseDownloadSteererNG
    {
        public AutomationDownloadSteerer2(MessageWrapper messageWrapper, LoadOption options)
            : base(messageWrapper, options)
        {
        }

        public override object Query(string question, params object[] args) => question == "ApplicationAlreadyLoaded" ? true : AnswerByOptions(question);
    }

    /// <summary>
    /// The steerer of a user's download: a question that comes with its message is shown to the
    /// user (OK or Yes goes on; anything else aborts the download), the others the options answer.
    /// </summary>
    public class InteractiveDownloadSteerer2 : BaseDownloadSteererNG
    {
        public InteractiveDownloadSteerer2(MessageWrapper messageWrapper, LoadOption options)
            : base(messageWrapper, options)
        {
        }

        public override object Query(string question, params object[] args)
        {
            var message = args != null && args.Length > 0 ? args[args.Length - 1] as BaseMessage : null;
            if (message == null || MessageWrapper == null)
            {
                return AnswerByOptions(question);
            }
            var answer = MessageWrapper.Submit(message);
            bool goOn = answer == DialogResultCode.OK || answer == DialogResultCode.Yes;
            if (!goOn)
            {
                DownloadResult = DownloadResult.DownloadAborted;
            }
            return goOn;
        }
    }
}
