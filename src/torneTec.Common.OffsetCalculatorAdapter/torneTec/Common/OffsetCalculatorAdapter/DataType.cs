namespace torneTec.Common.OffsetCalculatorAdapter
{
	/// <summary>
	/// The data types of a data element; the numbering is shared with the native offset calculator.
	/// </summary>
	public enum DataType
	{
		Bool,
		Float32,
		Float64,
		Int,
		Int8,
		Int16,
		Int32,
		Int64,
		Uint,
		Uint8,
		Uint16,
		Uint32,
		Uint64,
		Struct
	}
}
