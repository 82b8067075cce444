/*
 * Signals the named event so that readers waiting in SignalReader are released, and clears it
 * again. Errors are logged instead of thrown.
 */
using System;
using System.Threading;

using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization
{
	public class SignalWriter : SignalBase
	{
		public SignalWriter(ILogger logger, string eventIdentifier) : base(logger, eventIdentifier)
		{
		}

		public void Write()
		{
			try
			{
				EventSync = new EventSync(EventIdentifier);
				// A manual-reset event stays signalled, so every waiting reader, and any later
				// reader, passes until Reset is called.
				EventWaitHandle = EventSync.CreateEvent(true, EventResetMode.ManualReset);
				EventWaitHandle.Set();
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}

		/// <summary>
		/// Clears the signal, so readers wait for the next Write.
		/// </summary>
		public void Reset()
		{
			try
			{
				// A new EventSync is built for the same name, so Reset affects the event even if
				// Write ran on another instance or in another process.
				EventSync = new EventSync(EventIdentifier);
				EventSync.ResetEvent();
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}
		}
	}
}
