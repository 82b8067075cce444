namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// Base data type of a model variable. Callers name the same type in several ways; each alias
/// stands for the value it is set to.
/// </summary>
public enum DataType
{
    Bool,
    Float,
    Int,
    Uint,
    String,

    BOOLEAN = Bool,
    Byte = Bool,
    DOUBLE = Float,
    Float64 = Float,
    LONG = Int,
    Int32 = Int,
    Integer64 = Int,
    ULONG = Uint,
    UInt32 = Uint,
    UnsignedInteger64 = Uint,
    STRING = String,
    T_STRING = String,
}
