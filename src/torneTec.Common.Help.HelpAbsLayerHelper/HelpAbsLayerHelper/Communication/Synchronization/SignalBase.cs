/*
 * Holds the logger and the name of a system-wide event that SignalReader waits on and SignalWriter
 * sets.
 */
using System.Threading;

using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization
{
	public abstract class SignalBase
	{
		protected SignalBase(ILogger logger, string eventIdentifier)
		{
			Logger = logger;
			EventIdentifier = eventIdentifier;
		}

		protected ILogger Logger { get; }
		protected string EventIdentifier { get; }
		/// <summary>
		/// Both handles are replaced by a new instance on every Read, Write or Reset call.
		/// </summary>
		protected EventSync EventSync { get; set; }
		protected EventWaitHandle EventWaitHandle { get; set; }
	}
}
