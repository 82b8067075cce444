namespace DsDTADotNetWrapper
{	
	/// <summary>Interface to represent a capture variable of ControlDesk.</summary>
	public unsafe class DsCDTADNVariable
	{
		public DsCDTADNVariable()
		{
			// Starts detached; getInternalDtaObj returns null until initInternalDtaObj has run.
			pDtaVariable = (IDsCDTAVariable *)null;
		}

		/// <summary>This method initializes the internally used C++ object.</summary>
		/// <param name="pDtaVar">Pointer to C++ object of IDsCDTAVariable</param>
		internal void initInternalDtaObj(IDsCDTAVariable* pDtaVar)
		{
			// The pointer is stored without checks; a null argument puts the object back into its
			// detached state.
			this.pDtaVariable = pDtaVar;
		}

		/// <summary>Gets the pointer to the internally used C++ object.</summary>
		/// <returns>Pointer to internal C++ object.</returns>
		internal IDsCDTAVariable* getInternalDtaObj()
		{
			return pDtaVariable;
		}

		/// <summary>Pointer to internal C++ object.</summary>
		private IDsCDTAVariable * pDtaVariable;
	};
}
