using System;
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{	
	/// <summary>Provides variable data.</summary>
	/// <remarks>
	///   <note type="caution">
	///      Be aware that data values retrieved for capture variables of type bit are always converted into dtInt8 type. 
	///      Use isColOrientated() and getSampleDataSize() before accessing the value object.<br />
	///   </note>
	///   Conversion into double is usable also for data values of type bit.
	/// </remarks>
	public unsafe partial class DsCDTADNVariableData
	{
		/// <summary>Constructor.</summary>
		public DsCDTADNVariableData()
		{
			// Until initialize runs, m_Dimensions is null, so getNumValues throws a
			// NullReferenceException.
			m_Value = null;
			m_ulNumSteps = 0;
			m_ConvertedValue = null;
			m_ulConvertedNumSteps = 0;
			m_DataType = DsEDTADNDataType.dtUnspecified;
			m_ulSampleDataSize = 0;
			// Defaults to column-oriented and to using converted data. The info-based initialize
			// overrides both values.
			m_bColOrientated = true;
			m_bUseConverted = true;
			m_Identifier = null;
			m_Dimensions = null;
			m_ullBitmask = 0;
		}

		/// <summary>Initializes the  data object  to reference variable data of a Capture Variable.</summary>
		/// <param name="VariableInfo">Reference compatible identifier contained by a DsCDTADNVariableInfo for identification.</param>
		public void initialize(DsCDTADNVariableInfo VariableInfo)
		{
			// hasScaling is passed as bUseConverted, so converted data is requested only when a
			// read scaling exists. A null VariableInfo throws here.
			initialize(VariableInfo.getDataType(), VariableInfo.getDimensions(), VariableInfo.getIdentifier(), VariableInfo.isColOrientated(), VariableInfo.hasScaling());
		}

		/// <summary>This method initializes the  data object  to reference variable data of a Capture Variable.</summary>
		/// <param name="DataType">Data type of capture variable as returned by DsCDTADNVariableInfo.getDataType()</param>
		/// <param name="Dimensions">Dimensions of the capture variable as returned by DsCDTADNVariableInfo.getDimensions()</param>
		/// <param name="Identifier">Identifier of capture variable [DsCDTADNVariableInfo.getIdentifier()].</param>
		/// <param name="bColOrientated">Data orientation as returned by DsCDTADNVariableInfo.isColOrientated()</param>
		/// <param name="bUseConverted">Defines if the converted data should be retrieved.</param>
		public void initialize(DsEDTADNDataType DataType, DsCDTADNDimensions Dimensions, string Identifier, [MarshalAs(UnmanagedType.U1)] bool bColOrientated, [MarshalAs(UnmanagedType.U1)] bool bUseConverted)
		{
			m_DataType = DataType;
			// This is the size in bytes of one full sample across all entries. For example, a 3x4
			// matrix of 8-byte values gives 8 * 12 = 96. A null Dimensions throws here, before any
			// field below is changed.
			m_ulSampleDataSize = getDataSize(DataType) * Dimensions.getNumEntries();
			m_bColOrientated = bColOrientated;
			m_bUseConverted = bUseConverted;
			m_Identifier = Identifier;
			m_Dimensions = Dimensions;
			// Re-initializing also resets the bitmask.
			m_ullBitmask = 0;

			// Any buffers from an earlier variable are dropped, so stale data cannot be read under
			// the new type and size.
			m_Value = null;
			m_ulNumSteps = 0;
			m_ConvertedValue = null;
			m_ulConvertedNumSteps = 0;
		}

		/// <summary>Delivers the native data value.</summary>
		/// <returns>Object containing all capture data values [could be array-based!]. Returned value can be null!</returns>
		public byte[] getValues()
		{
			return m_Value;
		}

		/// <summary>Delivers the converted data value, if scaling exists in the ControlDesk project.</summary>
		/// <returns>Object containing all capture data values [could be array-based!]. Returned value can be null!</returns>
		public byte[] getConvertedValues()
		{
			return m_ConvertedValue;
		}

		/// <summary>Gets the number of data steps within the current simulation step.</summary>
		/// <returns>Number of capture variable data steps over the  capture duration.</returns>
		/// <remarks>Pitch of data values of a variable within one step.</remarks>
		public uint getNumSteps()
		{
			return m_ulNumSteps;
		}

		/// <summary>Gets the number of data steps within the current simulation step.</summary>
		/// <returns>Number of capture variable data steps over the  capture duration.</returns>
		/// <remarks>Pitch of converted data values of a variable within one step.</remarks>
		public uint getConvertedNumSteps()
		{
			return m_ulConvertedNumSteps;
		}

		/// <summary>Gets number of values of the variable.</summary>
		/// <returns>Delivers the number of data values the  variable represents.</returns>
		public uint getNumValues()
		{
			// Throws if initialize has not run, because m_Dimensions is still null.
			return m_Dimensions.getNumEntries();
		}

		/// <summary>Delivers the referenced dimensioning of the variable.</summary>
		/// <returns>Reference to the dimensioning.</returns>
		public DsCDTADNDimensions getDimensions()
		{
			return m_Dimensions;
		}

		/// <summary>Delivers the referenced data type of the variable.</summary>
		/// <returns>Data type of the variable.</returns>
		public DsEDTADNDataType getDataType()
		{
			return m_DataType;
		}

		/// <summary>Gets the size of a capture data sample of the variable, in bytes.</summary>
		/// <returns>The size of a capture data sample of the variable, in bytes. 0 If the size of a variable could not be determined.</returns>
		public uint getSampleDataSize()
		{
			return m_ulSampleDataSize;
		}

		/// <summary>Retrieves the current value of the column orientated property of the variable.</summary>
		/// <returns>True if variable is column orientated, otherwise false.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool getColOrientated()
		{
			return m_bColOrientated;
		}

		/// <summary>Identifier of the variable generated by the Capture.</summary>
		/// <returns>Identifier of this capture variable. null if invalid.</returns>
		public string getIdentifier()
		{
			return m_Identifier;
		}

		/// <summary>Checks whether converted data is used by this DsCDTADNVariableData object.</summary>
		/// <returns>True, if converted data is used, otherwise false.</returns>
		/// <remarks>Check whether a conversion is possible by calling DsCDTADNVariableInfo.hasScaling() first.</remarks>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool getUseConverted()
		{
			return m_bUseConverted;
		}

		/// <summary>Defines if the converted data is used by the DsCDTADNCVariableData object.</summary>
		/// <param name="bUseConverted">True, if converted data should be used, otherwise false.</param>
		public void setUseConverted([MarshalAs(UnmanagedType.U1)] bool bUseConverted)
		{
			// Only the flag changes; data already held in either buffer is kept.
			m_bUseConverted = bUseConverted;
		}

		/// <summary>Clears any existing data container.</summary>
		public void clearData()
		{
			// Type, dimensions, orientation and identifier are kept, so the object can be filled
			// again without calling initialize.
			m_Value = null;
			m_ulNumSteps = 0;
			m_ConvertedValue = null;
			m_ulConvertedNumSteps = 0;
		}

		/// <summary>Bitmask of the Variable.</summary>
		/// <returns>Bitmask of the Variable.</returns>
		public ulong getBitmask()
		{
			return m_ullBitmask;
		}

		/// <summary>Method to create internal object out of memory space with 1 dimension only.</summary>
		/// <param name="retObj">Object created out of the variable data.</param>
		/// <param name="pbData">Pointer to memory area with captured data.</param>
		/// <param name="dtaDataType">C data type.</param>
		/// <param name="bColOrientated">Storage orientation, columns or rows stored sequentially.</param>
		/// <param name="ulDataSize">Data size of single value entry.</param>
		/// <param name="Dimensions">Dimensions description of the underlying capture variable.</param>
		private void CreateNETObjFrom1DimVariable(out object retObj, byte* pbData
			, DsEDTADataType dtaDataType
			, [MarshalAs(UnmanagedType.U1)] bool bColOrientated
			, uint ulDataSize
			, DsCDTADNDimensions Dimensions)
		{
			// Only the first dimension is read; any further dimensions are ignored here.
			uint ulNElements = Dimensions.getNumEntriesOfDimension(0);
			// A first dimension of 0 is treated as a single scalar element, so a vector of length
			// 1 is built instead of an empty one.
			ulNElements = (0 == ulNElements) ? 1 : ulNElements;
			uint ulNLines = 1;

			// Types of the same width share one managed type: dtRefSyscount is read as Double and
			// dtRefTimestamp as UInt64. Any type not listed yields null rather than an error.
			switch (dtaDataType)
			{
				case DsEDTADataType.dtFloat:
					CreateVector<Single>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtDouble:
				case DsEDTADataType.dtRefSyscount:
					CreateVector<Double>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtInt32:
					CreateVector<Int32>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtInt64:
					CreateVector<Int64>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtInt8:
					CreateVector<SByte>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtInt16:
					CreateVector<Int16>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtUInt8:
					CreateVector<Byte>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtUInt16:
					CreateVector<UInt16>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtUInt32:
					CreateVector<UInt32>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				case DsEDTADataType.dtUInt64:
				case DsEDTADataType.dtRefTimestamp:
					CreateVector<UInt64>(out retObj, pbData, dtaDataType, ulNElements, ulNLines, ulDataSize, bColOrientated);
					break;
				default:
					retObj = null;
					break;
			}
		}

		/// <summary>Method to create internal object out of memory space with 2 dimensions.</summary>
		/// <param name="retObj">Object created out of the variable data.</param>
		/// <param name="pbData">Pointer to memory area with captured data.</param>
		/// <param name="dtaDataType">C data type.</param>
		/// <param name="bColOrientated">Storage orientation, columns or rows stored sequentially.</param>
		/// <param name="ulDataSize">Data size of single value entry.</param>
		/// <param name="Dimensions">Dimensions description of the underlying capture variable.</param>
		private void CreateNETObjFrom2DimVariable(out object retObj, byte* pbData
			, DsEDTADataType dtaDataType
			, [MarshalAs(UnmanagedType.U1)] bool bColOrientated
			, uint ulDataSize
			, DsCDTADNDimensions Dimensions)
		{
			// Dimensions 0 and 1 are taken as rows and columns. Any further dimensions are not
			// considered.
			uint ulNRows = Dimensions.getNumEntriesOfDimension(0);
			uint ulNColumns = Dimensions.getNumEntriesOfDimension(1);


			switch (dtaDataType)
			{
				// When rows or columns equal 1, the data is a row or column vector, so a vector is
				// built instead of a degenerate matrix. A matrix is built only when both counts
				// differ from 1; for example, 3x4 gives a matrix and 1x5 gives a vector.
				case DsEDTADataType.dtFloat:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<Single>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<Single>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtDouble:
				case DsEDTADataType.dtRefSyscount:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<Double>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<Double>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtInt32:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<Int32>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<Int32>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtInt64:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<Int64>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<Int64>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtInt8:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<SByte>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<SByte>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtInt16:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<Int16>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<Int16>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtUInt8:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<Byte>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<Byte>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtUInt16:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<UInt16>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<UInt16>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtUInt32:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<UInt32>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<UInt32>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				case DsEDTADataType.dtUInt64:
				case DsEDTADataType.dtRefTimestamp:
					if ((1 != ulNRows) && (1 != ulNColumns))
					{
						CreateMatrix<UInt64>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					else
					{
						CreateVector<UInt64>(out retObj, pbData, dtaDataType, ulNRows, ulNColumns, ulDataSize, bColOrientated);
					}
					break;
				// Data types not listed, such as bit or unspecified, yield null, so callers must
				// check the result.
				default:
					retObj = null;
					break;
			}
		}



		/// <summary>Values.</summary>
		private byte[] m_Value;
		/// <summary>Converted values.</summary>
		private byte[] m_ConvertedValue;
		/// <summary>Data type.</summary>
		private DsEDTADNDataType m_DataType;
		/// <summary>Dimensions.</summary>
		private DsCDTADNDimensions m_Dimensions;
		/// <summary>Size of internal storage.</summary>
		private uint m_ulSampleDataSize;
		/// <summary>Value steps.</summary>
		private uint m_ulNumSteps;
		/// <summary>Converted value steps.</summary>
		private uint m_ulConvertedNumSteps;
		/// <summary>Is column orientated.</summary>
		private bool m_bColOrientated;
		/// <summary>Optional to get raw or converted data.</summary>
		private bool m_bUseConverted;
		/// <summary>Identifier.</summary>
		private string m_Identifier;
		/// <summary>Bitmask.</summary>
		private ulong m_ullBitmask;
	};
}
