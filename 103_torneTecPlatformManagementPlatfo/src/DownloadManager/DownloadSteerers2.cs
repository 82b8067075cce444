using System;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.PlatformObjects.DownloadManager
{
    /// <summary>
    /// The steerer of an automation client's load with its load options: it loads to flash where
    /// the options say so, starts after loading where they say so, and asks nothing.
    /// </summary>
    public class AutomationDownloadSteerer2 : AutomationDownloadSteerer
    {
        public AutomationDownloadSteerer2(MessageWrapper messageWrapper, LoadOption options)
            : base((options & LoadOption.LoadToFlash) == LoadOption.LoadToFlash, (options & (LoadOption.LoadAndStart | LoadOption.StartApp)) != LoadOption.None)
        {
            MessageWrapper = messageWrapper;
            Options = options;
        }

        public MessageWrapper MessageWrapper { get; }

        public LoadOption Options { get; }

        /// <summary>The name of the platform that loads.</summary>
        public string PlatformName { get; set; }

        /// <summary>The platform of a name (the platform that loads).</summary>
        public Func<string, IPlatformObject> PlatformObjectGetterFunctor { get; set; }
    }

    /// <summary>
    /// The steerer of a load that a user starts from a platform's menu, with its load options.
    /// </summary>
    public class InteractiveDownloadSteerer2 : AutomationDownloadSteerer2
    {
        public InteractiveDownloadSteerer2(MessageWrapper messageWrapper, LoadOption options)
            : base(messageWrapper, options)
        {
        }
    }
}
