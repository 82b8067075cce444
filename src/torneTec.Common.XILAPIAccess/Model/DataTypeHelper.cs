namespace torneTec.Common.XILAPIAccess.Model
{
    using System;

    using XILAPIInterfaces.Enums;

    /// <summary>
    ///     Some helper class to get array or size of a XIL API DataType.
    /// </summary>
    public class DataTypeHelper
    {
        private DataTypeHelper()
        {
        }

        /// <summary>
        ///     Creates an empty array of the XIL API DataType with the given size.
        /// </summary>
        /// <param name="dataType">The raster XIL API DataType (e.g. UInt32).</param>
        /// <param name="size">The size of the</param>
        /// <returns>The array object</returns>
        public static Array CreateObjectArray(DataType dataType, long size)
        {
            switch (dataType)
            {
                case DataType.Int32:
                    // Int32 and UInt32 arrays are widened to 64-bit elements, which is why
                    // SizeOfDataType reports 8 bytes for them.
                    return new Int64[size]; // Do not use Int32, because this type can create a crash in some XIL API models.
                case DataType.Float64:
                    return new Double[size];
                case DataType.Byte:
                    return new Byte[size];
                case DataType.UInt32:
                    return new UInt64[size]; // Do not use UInt32, because this type can create a crash in some XIL API models.
                case DataType.String:
                    return new String[size];
                default:
                    // Any other data type yields null rather than an exception, so callers must
                    // check for it.
                    return null;
            }
        }

        /// <summary>
        ///     Gets the size of the given XIL API DataType.
        /// </summary>
        /// <param name="dataType">A instance of the <see cref="DataType" /> enumeration.</param>
        /// <returns>The size (in bytes) of the <see cref="DataType" /> member.</returns>
        public static long SizeOfDataType(DataType dataType)
        {
            // A result of -1 marks a data type that has no known size.
            long result = -1;

            switch (dataType)
            {
                case DataType.String:
                    // String counts 2 bytes, which matches one UTF-16 character.
                    result = 2;
                    break;
                case DataType.Int32:
                case DataType.UInt32:
                case DataType.Float64:
                    result = 8;
                    break;
                case DataType.Byte:
                    result = 1;
                    break;
            }

            return result;
        }
    }
}
