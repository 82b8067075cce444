/*
 * Creates a native capture data reader in the constructor and forwards warning messages to
 * OnWarning subscribers. Before creating it, the constructor calls readLoggingLevelFromReg only
 * while the module's logging level still equals uint.MaxValue. Dispose() passes true and then
 * suppresses finalization.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	public partial class DsCDTADNCaptureDataReader : IDisposable
	{
		private WarningEvent m_OnWarning;

		private unsafe IDsCDTACaptureDataReader* pDtaCapDataReader;

		public unsafe DsCDTADNCaptureDataReader()
		{
			if (uint.MaxValue == DtaNativeModule.g_dwLoggingLevel)
			{
				DtaNativeModule.readLoggingLevelFromReg();
			}
			pDtaCapDataReader = null;
			pDtaCapDataReader = DtaNativeModule.createCaptureDataReader();
		}

		public event WarningEvent OnWarning
		{
			// Add and remove are synchronized on the instance, so two concurrent subscriptions
			// cannot overwrite each other's combined delegate.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				m_OnWarning = (WarningEvent)Delegate.Combine(m_OnWarning, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				m_OnWarning = (WarningEvent)Delegate.Remove(m_OnWarning, value);
			}
		}

		[SpecialName]
		protected void raise_OnWarning(string message)
		{
			// The field is read once into a local, so a concurrent remove between the null check
			// and the call cannot leave a null delegate to invoke.
			WarningEvent warningEvent = m_OnWarning;
			if (warningEvent != null)
			{
				warningEvent.Invoke(message);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Dispose() runs the managed cleanup, which also releases the native reader; the other
			// path releases only the native reader.
			if (disposing)
			{
				disposeManaged();
			}
			else
			{
				releaseNative();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
