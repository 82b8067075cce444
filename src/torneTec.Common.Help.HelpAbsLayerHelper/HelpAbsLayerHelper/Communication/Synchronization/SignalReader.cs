/*
 * Waits for the named event that another process sets through SignalWriter. Read returns true only
 * if the event is signalled within Timeout milliseconds. A missing handle, a timeout or an
 * exception returns false, and only exceptions are logged.
 */
using System;

using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization.Event;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization
{
	public class SignalReader : SignalBase
	{
		public SignalReader(ILogger logger, string eventIdentifier, int timeout) : base(logger, eventIdentifier)
		{
			Timeout = timeout;
		}

		public int Timeout { get; }

		/// <summary>
		/// Same as Read(false): the timeout is not used for opening the event, but the wait below
		/// still uses it.
		/// </summary>
		public bool Read()
		{
			return Read(false);
		}

		public bool Read(bool useTimout)
		{
			try
			{
				EventSync = new EventSync(EventIdentifier);
				if (useTimout)
				{
					// Timeout is passed to AccessEvent only when the caller asks for it.
					EventWaitHandle = EventSync.AccessEvent(Timeout);
				}
				else
				{
					EventWaitHandle = EventSync.AccessEvent();
				}

				// No handle means the event could not be reached, which is reported as not
				// signalled.
				if (EventWaitHandle == null)
				{
					return false;
				}

				// The wait is limited by Timeout in both modes.
				var waitResult = EventWaitHandle.WaitOne(Timeout);

				if (waitResult)
				{
					return true;
				}
			}
			catch (Exception exception)
			{
				Logger.Log(exception, MessageType.Error);
			}

			return false;
		}
	}
}
