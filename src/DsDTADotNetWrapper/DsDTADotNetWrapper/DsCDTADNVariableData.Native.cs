using System;
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	public unsafe partial class DsCDTADNVariableData
	{
		/// <summary>Size in bytes of one value of the data type; 0 for an unspecified type.</summary>
		public static uint getDataSize(DsEDTADNDataType DataType)
		{
			switch (DataType)
			{
				case DsEDTADNDataType.dtInt8:
				case DsEDTADNDataType.dtUInt8:
				case DsEDTADNDataType.dtBit:
					return 1;
				case DsEDTADNDataType.dtInt16:
				case DsEDTADNDataType.dtUInt16:
					return 2;
				case DsEDTADNDataType.dtInt32:
				case DsEDTADNDataType.dtUInt32:
				case DsEDTADNDataType.dtFloat:
					return 4;
				case DsEDTADNDataType.dtInt64:
				case DsEDTADNDataType.dtUInt64:
				case DsEDTADNDataType.dtDouble:
				case DsEDTADNDataType.dtRefSyscount:
				case DsEDTADNDataType.dtRefTimestamp:
					return 8;
				default:
					return 0;
			}
		}

		/// <summary>Sets the captured values: numSteps samples of getSampleDataSize() bytes each.</summary>
		internal void setValues(byte[] Values, uint ulNumSteps)
		{
			m_Value = Values;
			m_ulNumSteps = ulNumSteps;
		}

		/// <summary>Copies ulN1 * ulN2 values of ulDataSize bytes into a vector.</summary>
		private void CreateVector<T>(out object retObj, byte* pbData, DsEDTADataType dtaDataType, uint ulN1, uint ulN2, uint ulDataSize, [MarshalAs(UnmanagedType.U1)] bool bColOrientated) where T : unmanaged
		{
			T[] vector = new T[ulN1 * ulN2];
			for (uint i = 0; i < vector.Length; i++)
			{
				vector[i] = *(T*)(pbData + i * ulDataSize);
			}
			retObj = vector;
		}

		/// <summary>Copies a matrix of ulNRows by ulNColumns values, stored column by column when bColOrientated.</summary>
		private void CreateMatrix<T>(out object retObj, byte* pbData, DsEDTADataType dtaDataType, uint ulNRows, uint ulNColumns, uint ulDataSize, [MarshalAs(UnmanagedType.U1)] bool bColOrientated) where T : unmanaged
		{
			T[,] matrix = new T[ulNRows, ulNColumns];
			for (uint r = 0; r < ulNRows; r++)
			{
				for (uint c = 0; c < ulNColumns; c++)
				{
					uint index = bColOrientated ? c * ulNRows + r : r * ulNColumns + c;
					matrix[r, c] = *(T*)(pbData + index * ulDataSize);
				}
			}
			retObj = matrix;
		}
	}
}
