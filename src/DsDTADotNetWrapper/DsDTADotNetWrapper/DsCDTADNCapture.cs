using System;
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	/// <summary>Interface to capture data from ControlDesk.</summary>
	/// <remarks>Hold the reference to internally C++ object.</remarks>
	public unsafe class DsCDTADNCapture
	{
		/// <summary>Enables or disables synchronization of the capture result with each simulation step.</summary>
		/// <param name="bSynchroniseCaptureResult">True, if capture shall be synchronized with simulation. [recommended: true]</param>
		public void setSynchroniseCaptureResult([MarshalAs(UnmanagedType.U1)] bool bSynchroniseCaptureResult)
		{
			// Stored directly; initInternalDtaObj later resets this flag to true.
			this.bSynchroniseCaptureResult = bSynchroniseCaptureResult;
		}

		/// <summary>Indicates whether synchronization of the capture result is enabled.</summary>
		/// <returns>True, if capture result is synchronized with each simulation step.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isSynchroniseCaptureResult()
		{
			return bSynchroniseCaptureResult;
		}

		/// <summary>Initializes the internally used C++ object.</summary>
		/// <param name="pDtaCap">Pointer to IDsCDTACapture C++ object.</param>
		/// <param name="dnAppl">Reference to the .NET capture object.</param>
		internal void initInternalDtaObj(IDsCDTACapture* pDtaCap, DsCDTADNApplication dnAppl)
		{
			// Attaching a native object also resets the fetch state. Calling this again on a used
			// capture discards any earlier start time and first-fetch status.
			this.dnApplication = dnAppl;
			pDtaCapture = pDtaCap;
			// Synchronisation defaults to on each time a capture is attached, overriding any
			// earlier setSynchroniseCaptureResult call.
			bSynchroniseCaptureResult = true;
			bFirstFetch = true;
			dStartTime = 0.0;
		}

		/// <summary>Sets a variable determining whether or not the application that this object belongs to has been aborted.</summary>
		/// <param name="bApplAlive">New flag for application state.</param>
		internal void setIsApplicationAlive([MarshalAs(UnmanagedType.U1)] bool bApplAlive)
		{
			bApplicationAlive = bApplAlive;
		}

		/// <summary>Gets the pointer to the internally used C++ object.</summary>
		/// <returns>Pointer to internal C++ object.</returns>
		internal IDsCDTACapture* getInternalDtaObj()
		{
			return pDtaCapture;
		}

		/// <summary>Pointer to internal C++ object.</summary>
		private IDsCDTACapture * pDtaCapture;
		/// <summary>Application this capture obj belongs to.</summary>
		private DsCDTADNApplication dnApplication;
		/// <summary>Indicates whether the application that this capture obj belongs to, is still alive. By default this value must be true.</summary>
		private bool bApplicationAlive;
		/// <summary>Indicates, whether or not the capture result is synchronized with each simulation step.</summary>
		private bool bSynchroniseCaptureResult;
		/// <summary>Hint, if it is firstly after capture.</summary>
		private bool bFirstFetch;
		/// <summary>Measurement start time.</summary>
		private Double dStartTime;
	};
}
