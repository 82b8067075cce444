using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DsDTADotNetWrapper
{
	/// <summary>Represents information parameter of capture and stimuli variables.</summary>
	/// <remarks>Data type of capture variables is read only.</remarks>
	public class DsCDTADNVariableInfo
	{
		/// <summary>TrcFlags bit marking a read-only variable.</summary>
		private const uint RDEF_VALUE_IS_READONLY = 0x00000001u;
		/// <summary>TrcFlags bit marking a disabled variable.</summary>
		private const uint RDEF_VALUE_IS_DISABLED = 0x00800000u;

		/// <summary>Constructor.</summary>
		public DsCDTADNVariableInfo()
		{
			// Reference fields start as null, so getVariablePath, getOffset, getDimensions,
			// getUnit and both scaling getters can return null on an unfilled info.
			this.m_Identifier = null;
			this.m_VariablePath = null;
			this.m_lProcessorIdx = 0;
			this.m_ulAddress = 0;
			this.m_Offset = null;
			// With dtUnspecified, getSampleDataSize gives whatever
			// DsCDTADNVariableData.getDataSize returns for that type.
			this.m_DataType = DsEDTADNDataType.dtUnspecified;
			this.m_Dimensions = null;
			// All flag bits are clear, so isReadOnly and isDisabled both start false.
			this.m_ulTrcFlags = 0;
			this.m_Unit = null;
			this.m_lCaptureTaskIndex = 0;
			this.m_bColOrientated = false;
			this.m_ReadScaling = null;
			this.m_WriteScaling = null;
			this.m_ullBitmask = 0;
		}

		/// <summary>Set identifier [alias] to option Alias attribute of the Capture Variable Info.</summary>
		/// <param name="NewIdentifier">Identifier out of a list of available variables.</param>
		public void setIdentifier(string NewIdentifier)
		{
			this.m_Identifier = NewIdentifier;
		}

		/// <summary>Retrieves the path (qualified name) of the LVModel variable.</summary>
		/// <example><code>m21_M1::m21_P1::f1</code> Path of variable</example>
		/// <returns>Path (qualified name) of the LVModel variable.</returns>
		public string getVariablePath()
		{
			return this.m_VariablePath;
		}

		/// <summary>Retrieves the data type of the LVModel variable.</summary>
		/// <returns>Data type of the LVModel variable [byte, integer, single, etc.].</returns>
		public DsEDTADNDataType getDataType()
		{
			return this.m_DataType;
		}

		/// <summary>Delivers the address of the LVModel variable.</summary>
		/// <returns>Address of the LVModel variable.</returns>
		public uint getAddress()
		{
			return m_ulAddress;
		}

		/// <summary>Retrieve TrcFlags of the variable (defined in client environment).</summary>
		/// <returns>Variable properties.</returns>
		public uint getTrcFlags()
		{
			return m_ulTrcFlags;
		}

		/// <summary>Gets number of values of the variable.</summary>
		/// <returns>Delivers the number of data values the  variable represents.</returns>
		public uint getNumValues()
		{
			// Copies the field to a local so the null check and the call below use the same
			// reference.
			DsCDTADNDimensions Dimensions = this.m_Dimensions;
			if (null != Dimensions)
			{
				return Dimensions.getNumEntries();
			}
			// A variable without dimensions reports 0 values rather than throwing.
			return 0;
		}

		/// <summary>Retrieves the multi-dimensional offset relative to the master data variable.</summary>
		/// <returns>Multi-dimensional offset relative to the master data variable.</returns>
		public IList<uint> getOffset()
		{
			return m_Offset;
		}

		/// <summary>Retrieves the multi-dimensional structuring of the variable data.</summary>
		/// <returns>Multi-dimensional structuring of the variable data.</returns>
		public DsCDTADNDimensions getDimensions()
		{
			return m_Dimensions;
		}

		/// <summary>Retrieves the unit of the variable data.</summary>
		/// <returns>Unit of the variable data.</returns>
		public string getUnit()
		{
			return m_Unit;
		}

		/// <summary>Retrieves the size of a capture data sample of the variable, in bytes.</summary>
		/// <returns>Retrieved data sample size.</returns>
		public uint getSampleDataSize()
		{
			// This is the size of one element, independent of the dimensions.
			// DsCDTADNVariableData.initialize multiplies it by the entry count. For example, 4
			// bytes times 6 entries gives 24.
			return DsCDTADNVariableData.getDataSize(m_DataType);
		}

		/// <summary>Indicates whether data values [elements] are stored column orientated.</summary>
		/// <returns>True, if data values [elements] are stored column orientated.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isColOrientated()
		{
			return m_bColOrientated;
		}

		/// <summary>Indicates whether variable is read-only.</summary>
		/// <returns>True, if variable is read-only.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isReadOnly()
		{
			bool bReadOnly = false;
			// Tests only bit 0x1. Other bits, including the disabled bit, do not affect the
			// result.
			if ((m_ulTrcFlags & RDEF_VALUE_IS_READONLY) != 0)
			{
				bReadOnly = true;
			}
			return bReadOnly;
		}

		/// <summary>Indicates whether variable is disabled.</summary>
		/// <returns>True, if variable is disabled.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool isDisabled()
		{
			bool bDisabled = false;
			// Tests only bit 0x00800000, so a variable can be read-only and disabled at the same
			// time.
			if ((m_ulTrcFlags & RDEF_VALUE_IS_DISABLED) != 0)
			{
				bDisabled = true;
			}
			return bDisabled;
		}

		/// <summary>Gets the index of the processor [MIT module] that the corresponding capture variable belongs to.</summary>
		/// <returns>Index of the processor that the corresponding capture variable belongs to.</returns>
		public int getProcessorIdx()
		{
			return m_lProcessorIdx;
		}

		/// <summary>Sets capture task index to Additional Information Structure of the Capture Variable Info.</summary>
		public void setCaptureTaskIndex(int lCaptureTaskIndex)
		{
			// Stored without range checks; negative values are accepted.
			m_lCaptureTaskIndex = lCaptureTaskIndex;
		}

		/// <summary>Retrieves the current value of the Alias field of the Capture Variable Info.</summary>
		/// <returns>Identifier of capture variable.</returns>
		public string getIdentifier()
		{
			return m_Identifier;
		}

		/// <summary>Checks the internal read-scaling object, if one exists. If there is a read-scaling, true is returned otherwise false.</summary>
		/// <returns>True, if a read-scaling object exists, otherwise false.</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool hasScaling()
		{
			// Only the read scaling is checked. A variable with only a write scaling reports
			// false.
			return null != m_ReadScaling ? true : false;
		}

		/// <summary>Retrieves a DsCDTADNScaling object, which contains all data about how to scale OR unscale an actual value of the  variable  for read [DsEDTAReadAccess] access.</summary>
		/// <returns>Reference to a scaling object for read scaling [DsEDTAReadAccess].</returns>
		public DsCDTADNScaling getReadScaling()
		{
			return m_ReadScaling;
		}

		/// <summary>Retrieves a DsCDTADNScaling object, which contains all data about how to scale OR unscale an actual value of the  variable  for write [DsEDTAWriteAccess] access.</summary>
		/// <returns>Reference to a scaling object for write scaling [DsEDTAWriteAccess].</returns>
		public DsCDTADNScaling getWriteScaling()
		{
			return m_WriteScaling;
		}

		/// <summary>Bitmmask of the Variable.</summary>
		/// <returns>Bitmmask of the Variable.</returns>
		public ulong getBitmask()
		{
			return m_ullBitmask;
		}

		/// <summary>Identifier.</summary>
		private string m_Identifier;
		/// <summary>Variable path.</summary>
		private string m_VariablePath;
		/// <summary>ProcIdx.</summary>
		private int m_lProcessorIdx;
		/// <summary>Address.</summary>
		private UInt32 m_ulAddress;  
		/// <summary>Offset.</summary>
		private IList<uint> m_Offset;
		/// <summary>DataType.</summary>
		private DsEDTADNDataType m_DataType;
		/// <summary>Dimensions.</summary>
		private DsCDTADNDimensions m_Dimensions;
		/// <summary>Read scaling.</summary>
		private DsCDTADNScaling m_ReadScaling;
		/// <summary>Write scaling.</summary>
		private DsCDTADNScaling m_WriteScaling;
		/// <summary>TrcFlags.</summary>
		private UInt32 m_ulTrcFlags;
		/// <summary>Unit.</summary>
		private string m_Unit;
		/// <summary>Capture task index.</summary>
		private int m_lCaptureTaskIndex;
		/// <summary>Is column orientated.</summary>
		private bool m_bColOrientated;
		/// <summary>Bitmask.</summary>
		private UInt64 m_ullBitmask;
    };
}
