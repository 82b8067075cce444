using System.Collections.Generic;

namespace DsDTADotNetWrapper
{	
	/// <summary>Represents the complete synthetic System of a ControlDesk project.</summary>
	public unsafe class DsCDTADNApplication
	{
		/// <summary>Delivers the settings of the complete DCI experiment.</summary>
		/// <returns>Settings of the complete DCI experiment.</returns>
		public DsCDTADNApplConfiguration getApplConfiguration()
		{
			// Returns the shared configuration object, not a copy, so changes made by the caller
			// are seen through this application.
			return ApplConfiguration;
		}

		/// <summary>Pointer to internal C++ object.</summary>
		private IDsCDTAApplication * pDtaAppl;
		/// <summary>List of capture objects belonging to the DCI experiment.</summary>
		private IList<DsCDTADNCapture> captureObjectList;
		/// <summary>Representation of all settings of the DCI experiment.</summary>
		private DsCDTADNApplConfiguration ApplConfiguration;
		/// <summary>Hint, if it is a MP hardware system.</summary>
		private bool bIsMP;
		/// <summary>Hint, if it is a SCALEXIO hardware system.</summary>
		private bool bIsSCALEXIO;
		/// <summary>Hint, if it is a HostService DCI experiment.</summary>
		private bool bIsHostService;
	};
}
