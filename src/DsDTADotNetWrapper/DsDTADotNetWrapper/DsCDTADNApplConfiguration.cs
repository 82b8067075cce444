namespace DsDTADotNetWrapper
{	
	/// <summary>Application configuration represents settings of the DCI experiment.</summary>
	public unsafe class DsCDTADNApplConfiguration
	{
		/// <summary>Constructor.</summary>
		public DsCDTADNApplConfiguration()
		{
			// The wrapper starts with no native object; one is attached through
			// initInternalDtaObj.
			pDtaApplConf = (IDsCDTAApplConfiguration *)null;
		}

		/// <summary>This method initializes the internally used C++ object.</summary>
		/// <param name="pDtaApplConfiguration">Pointer to C++ object of IDsCDTAApplConfiguration</param>
		internal void initInternalDtaObj(IDsCDTAApplConfiguration * pDtaApplConfiguration)
		{
			// The pointer is stored as given; ownership of the native object is not taken here.
			pDtaApplConf = pDtaApplConfiguration;
		}

		/// <summary>This method deletes the internally used C++ object.</summary>
		internal void deleteInternalDtaObj()
		{
			// Only the reference is dropped; nothing here releases the native object.
			pDtaApplConf = (IDsCDTAApplConfiguration *)null;
		}

		/// <summary>Pointer to internal C++ object.</summary>
		private IDsCDTAApplConfiguration * pDtaApplConf;
	};
}
