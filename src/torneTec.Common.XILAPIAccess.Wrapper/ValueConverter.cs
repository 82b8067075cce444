/*
 * Translates values between plain .NET scalars and arrays and the XIL value container objects a
 * testbench works with, in both directions. ConvertToBaseValue picks a testbench.ValueFactory
 * method from the variable-info kind (vector, matrix, string, scalar) and its data type.
 * ConverteToObject maps containers back to the same .NET shapes, and ConverteToByteArray flattens
 * a container into raw bytes. On the .NET side matrices are flat column-major arrays, while the
 * containers hold lists of rows, so private helpers reorder elements in each direction. Booleans
 * travel as bytes holding 0 or 1, and SizeOfDataType supplies the per-element byte width used by
 * the byte-array paths.
 */
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
using ASAM.XIL.Interfaces.Testbench;
using torneTec.Common.XILAPIAccess.Model;
using torneTec.Common.XILAPIInterfaces.Base;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using ModelDataType = torneTec.Common.XILAPIInterfaces.Enums.DataType;

namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    /// <summary>
    /// Holds only static members; the private constructor keeps it from being instantiated.
    /// </summary>
    public class ValueConverter
    {
        /// <summary>
        /// This class provides static methods for value converting
        /// </summary>
        private ValueConverter() { }

        /// <summary>
        /// This method converts a value to IBaseValue
        /// </summary>
        /// <param name="value">Value to convert</param>
        /// <param name="variableInfo">Information about the variable</param>
        /// <param name="testbench">Current testbench</param>
        /// <returns></returns>
        public static IBaseValue ConvertToBaseValue(object value, IVariableInfo variableInfo, ITestbench testbench)
        {
            // Each branch below either assigns a value from testbench.ValueFactory or throws
            // NotSupportedException.
            IBaseValue result = null;

            // The runtime type of the variable info selects the shape, and its DataType then
            // selects the element type; an info of any other type reaches the final
            // NotSupportedException.
            if (variableInfo is VectorVariableInfo)
            {
                switch (variableInfo.DataType)
                {
                    case ModelDataType.Bool:
                        // Boolean vectors arrive as a byte[] in which any nonzero byte counts as
                        // true, e.g. {0, 1, 7} becomes {false, true, true}; passing a bool[] fails
                        // the cast with InvalidCastException.
                        bool[] booleanValue = ((byte[])value).Select(temp => temp != 0).ToArray();
                        result = testbench.ValueFactory.CreateBooleanVectorValue(booleanValue);
                        break;
                    case ModelDataType.Float:
                        // These array casts need the exact element type: a long[] passed for a
                        // Float variable throws InvalidCastException rather than being converted.
                        result = testbench.ValueFactory.CreateFloatVectorValue((double[])value);
                        break;
                    case ModelDataType.Int:
                        result = testbench.ValueFactory.CreateIntVectorValue((long[])value);
                        break;
                    case ModelDataType.Uint:
                        result = testbench.ValueFactory.CreateUintVectorValue((ulong[])value);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            else if (variableInfo is MatrixVariableInfo)
            {
                // XSize is the row count and YSize the column count; the flat input must hold
                // exactly XSize*YSize elements or the helper throws ArgumentException.
                MatrixVariableInfo matrixVariableInfo = (MatrixVariableInfo)variableInfo;
                switch (variableInfo.DataType)
                {
                    case ModelDataType.Bool:
                        // Boolean matrices use their own helper because each stored byte has to
                        // become a bool rather than being unboxed directly.
                        IList<bool>[] booleanValue = ConvertBoolArrayToListArray(value, (int)matrixVariableInfo.XSize, (int)matrixVariableInfo.YSize);
                        result = testbench.ValueFactory.CreateBooleanMatrixValue(booleanValue);
                        break;
                    case ModelDataType.Float:
                        IList<double>[] doubleValue = ConvertArrayToListArray<double>(value, (int)matrixVariableInfo.XSize, (int)matrixVariableInfo.YSize);
                        result = testbench.ValueFactory.CreateFloatMatrixValue(doubleValue);
                        break;
                    case ModelDataType.Int:
                        IList<long>[] intValue = ConvertArrayToListArray<long>(value, (int)matrixVariableInfo.XSize, (int)matrixVariableInfo.YSize);
                        result = testbench.ValueFactory.CreateIntMatrixValue(intValue);
                        break;
                    case ModelDataType.Uint:
                        IList<ulong>[] uintValue = ConvertArrayToListArray<ulong>(value, (int)matrixVariableInfo.XSize, (int)matrixVariableInfo.YSize);
                        result = testbench.ValueFactory.CreateUintMatrixValue(uintValue);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            else
            {
                if (variableInfo is StringVariableInfo)
                {
                    // The value must be a string or null; any other object fails the cast.
                    result = testbench.ValueFactory.CreateStringValue((string)value);
                }
                else
                {
                    if (variableInfo is ScalarVariableInfo)
                    {
                        switch (variableInfo.DataType)
                        {
                            case ModelDataType.Bool:
                                // Unboxing needs a boxed byte exactly, so a boxed int 1 or a bool
                                // throws InvalidCastException; any nonzero byte means true.
                                bool booleanValue = (byte)value != 0;
                                result = testbench.ValueFactory.CreateBooleanValue(booleanValue);
                                break;
                            case ModelDataType.Float:
                                result = testbench.ValueFactory.CreateFloatValue((double)value);
                                break;
                            case ModelDataType.Int:
                                result = testbench.ValueFactory.CreateIntValue((long)value);
                                break;
                            case ModelDataType.Uint:
                                result = testbench.ValueFactory.CreateUintValue((ulong)value);
                                break;
                            default:
                                throw new NotSupportedException();
                        }
                    }
                    else
                    {
                        // Variable infos that are none of the four recognised kinds are rejected
                        // here.
                        throw new NotSupportedException();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method converts a IBaseValue to a byte array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        public static byte[] ConverteToByteArray(IBaseValue baseValue)
        {
            // Scalars become their BitConverter bytes in machine byte order; vectors and matrices
            // are flattened with each element taking SizeOfDataType bytes, matrices in
            // column-major order.
            byte[] result = null;
            switch (baseValue.Type)
            {
                case DataType.eSTRING:
                    IStringValue stringValue = baseValue as IStringValue;
                    // Strings always yield a fixed 510-byte buffer; because exactly 510 bytes are
                    // copied, the array from StringVariableHelper.ConvertString must be at least
                    // that long or BlockCopy throws ArgumentException.
                    result = new byte[510];
                    System.Buffer.BlockCopy(StringVariableHelper.ConvertString(stringValue.Value), 0, result, 0, 510);
                    break;
                case DataType.eBOOLEAN:
                    var booleanValue = baseValue as IBooleanValue;
                    // A scalar boolean takes two bytes here (a short of 1 or 0), unlike the one
                    // byte per element used for boolean vectors and matrices.
                    result = BitConverter.GetBytes(booleanValue.Value ? (short)1 : (short)0);
                    break;
                case DataType.eBOOLEAN_VECTOR:
                    // The vector and matrix cases use direct casts, so an object whose Type
                    // disagrees with its interface throws InvalidCastException here.
                    IBooleanVectorValue booleanVector = (IBooleanVectorValue)baseValue;
                    result = ConvertBoolVectorToByteArray(booleanVector);
                    break;
                case DataType.eBOOLEAN_MATRIX:
                    IBooleanMatrixValue booleanMatrix = (IBooleanMatrixValue)baseValue;
                    result = ConvertBoolMatrixToByteArray(booleanMatrix);
                    break;
                case DataType.eINT:
                    var intValue = baseValue as IIntValue;
                    result = BitConverter.GetBytes(intValue.Value);
                    break;
                case DataType.eINT_VECTOR:
                    IIntVectorValue intVector = (IIntVectorValue)baseValue;
                    // The generic argument must match the container's element type, because the
                    // helper casts the stored list to IList<long> without any numeric conversion.
                    result = ConvertVectorToByteArray<long>(intVector);
                    break;
                case DataType.eINT_MATRIX:
                    IIntMatrixValue intMatrix = (IIntMatrixValue)baseValue;
                    result = ConvertMatrixToByteArray<long>(intMatrix);
                    break;
                case DataType.eUINT:
                    var uintValue = baseValue as IUintValue;
                    result = BitConverter.GetBytes(uintValue.Value);
                    break;
                case DataType.eUINT_VECTOR:
                    IUintVectorValue uintVector = (IUintVectorValue)baseValue;
                    result = ConvertVectorToByteArray<ulong>(uintVector);
                    break;
                case DataType.eUINT_MATRIX:
                    IUintMatrixValue uintMatrix = (IUintMatrixValue)baseValue;
                    result = ConvertMatrixToByteArray<ulong>(uintMatrix);
                    break;
                case DataType.eFLOAT:
                    var floatValue = baseValue as IFloatValue;
                    result = BitConverter.GetBytes(floatValue.Value);
                    break;
                case DataType.eFLOAT_VECTOR:
                    IFloatVectorValue floatVector = (IFloatVectorValue)baseValue;
                    result = ConvertVectorToByteArray<double>(floatVector);
                    break;
                case DataType.eFLOAT_MATRIX:
                    IFloatMatrixValue floatMatrix = (IFloatMatrixValue)baseValue;
                    result = ConvertMatrixToByteArray<double>(floatMatrix);
                    break;
                default:
                    throw new NotSupportedException();
            }

            return result;
        }

        /// <summary>
        /// This method converts a IBaseValue to an object
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        public static object ConverteToObject(IBaseValue baseValue)
        {
            // Results mirror the inputs ConvertToBaseValue accepts: a byte 0 or 1 for scalar
            // booleans, byte[] for boolean vectors and matrices, typed arrays for the rest and
            // column-major order for matrices, so a value read here can be passed back through
            // that method.
            object result = null;
            switch (baseValue.Type)
            {
                case DataType.eSTRING:
                    IStringValue stringValue = baseValue as IStringValue;
                    // If the object does not implement IStringValue despite its Type, the result
                    // stays null instead of throwing; the int, uint and float scalar cases behave
                    // the same way.
                    if (stringValue != null)
                    {
                        result = stringValue.Value;
                    }
                    break;
                case DataType.eBOOLEAN:
                    IBooleanValue booleanValue = baseValue as IBooleanValue;
                    // A boolean comes back as a byte, not a bool, matching what ConvertToBaseValue
                    // unboxes; an object lacking IBooleanValue yields 0 rather than null.
                    result = booleanValue != null && booleanValue.Value ? (byte)1 : (byte)0;
                    break;
                case DataType.eBOOLEAN_VECTOR:
                    IVectorValue booleanVector = (IVectorValue)baseValue;
                    result = ConvertBoolVectorToArray(booleanVector);
                    break;
                case DataType.eBOOLEAN_MATRIX:
                    IMatrixValue booleanMatrix = (IMatrixValue)baseValue;
                    // The flat result is column-major: for a 2x3 matrix, row 1's values land at
                    // indices 1, 3 and 5.
                    result = ConvertBoolMatrixToArray(booleanMatrix);
                    break;
                case DataType.eINT:
                    IIntValue intValue = baseValue as IIntValue;
                    if (intValue != null)
                    {
                        result = intValue.Value;
                    }
                    break;
                case DataType.eINT_VECTOR:
                    IVectorValue intVector = (IVectorValue)baseValue;
                    result = ConvertVectorToArray<long>(intVector);
                    break;
                case DataType.eINT_MATRIX:
                    IMatrixValue intMatrix = (IMatrixValue)baseValue;
                    result = ConvertMatrixToArray<long>(intMatrix);
                    break;
                case DataType.eUINT:
                    IUintValue uintValue = baseValue as IUintValue;
                    if (uintValue != null)
                    {
                        result = uintValue.Value;
                    }
                    break;
                case DataType.eUINT_VECTOR:
                    IVectorValue uintVector = (IVectorValue)baseValue;
                    result = ConvertVectorToArray<ulong>(uintVector);
                    break;
                case DataType.eUINT_MATRIX:
                    IMatrixValue uintMatrix = (IMatrixValue)baseValue;
                    result = ConvertMatrixToArray<ulong>(uintMatrix);
                    break;
                case DataType.eFLOAT:
                    IFloatValue floatValue = baseValue as IFloatValue;
                    if (floatValue != null)
                    {
                        result = floatValue.Value;
                    }
                    break;
                case DataType.eFLOAT_VECTOR:
                    IVectorValue floatVector = (IVectorValue)baseValue;
                    result = ConvertVectorToArray<double>(floatVector);
                    break;
                case DataType.eFLOAT_MATRIX:
                    IMatrixValue floatMatrix = (IMatrixValue)baseValue;
                    result = ConvertMatrixToArray<double>(floatMatrix);
                    break;
                default:
                    throw new NotSupportedException();
            }

            return result;
        }

        /// <summary>
        /// This method determines the size of a specific dataType
        /// </summary>
        /// <param name="dataType">Specific datatype</param>
        /// <returns></returns>
        internal static int SizeOfDataType(DataType dataType)
        {
            // Widths are per element and shared by the scalar, vector and matrix forms of a type:
            // 1 for booleans, 8 for float, int and uint, and 2 for strings, the size of one UTF-16
            // char; unknown types throw NotSupportedException.
            int result = 0;
            switch (dataType)
            {
                case DataType.eBOOLEAN:
                case DataType.eBOOLEAN_VECTOR:
                case DataType.eBOOLEAN_MATRIX:
                    result = sizeof(byte);
                    break;
                case DataType.eFLOAT:
                case DataType.eFLOAT_VECTOR:
                case DataType.eFLOAT_MATRIX:
                    result = sizeof(double);
                    break;
                case DataType.eINT:
                case DataType.eINT_VECTOR:
                case DataType.eINT_MATRIX:
                    // sizeof(double) and sizeof(long) are both 8, so int elements get the width of
                    // the long values the int containers hold.
                    result = sizeof(double);
                    break;
                case DataType.eUINT:
                case DataType.eUINT_VECTOR:
                case DataType.eUINT_MATRIX:
                    result = sizeof(ulong);
                    break;
                case DataType.eSTRING:
                case DataType.eSTRING_VECTOR:
                case DataType.eSTRING_MATRIX:
                    result = sizeof(char);
                    break;
                default:
                    throw new NotSupportedException();
            }

            return result;
        }

        /// <summary>
        /// This method converts a column-major array to an array of lists
        /// </summary>
        /// <param name="valueObject">Array to convert</param>
        /// <param name="xSize">Number of rows</param>
        /// <param name="ySize">Number of columns</param>
        /// <returns></returns>
        private static IList<T>[] ConvertArrayToListArray<T>(object valueObject, int xSize, int ySize) where T : struct
        {
            // valueObject must be a one-dimensional array, since GetValue with a single index
            // throws ArgumentException for arrays of other ranks.
            Array array = (Array)valueObject;
            // The size is checked before anything is read: a 6-element array passes for xSize 2
            // and ySize 3, while 5 or 7 elements throw; with xSize 0 an empty array gives an empty
            // result.
            if (array.Length != xSize * ySize)
            {
                throw new ArgumentException(Resource.ConvertArrayToListArray_Array_Size_Not_Valid);
            }

            IList<T>[] result = new IList<T>[xSize];
            for (int row = 0; row < xSize; row++)
            {
                result[row] = new List<T>(ySize);
                for (int column = 0; column < ySize; column++)
                {
                    // Column-major read: element (row, column) sits at row + xSize*column, so for
                    // xSize 2 and ySize 3 row 1 gathers indices 1, 3 and 5. The (T) cast unboxes,
                    // so an int[] given for T long throws InvalidCastException.
                    result[row].Add((T)array.GetValue(row + xSize * column));
                }
            }

            return result;
        }

        /// <summary>
        /// This method converts a column-major byte array to an array of boolean lists
        /// </summary>
        /// <param name="valueObject">Array to convert</param>
        /// <param name="xSize">Number of rows</param>
        /// <param name="ySize">Number of columns</param>
        /// <returns></returns>
        private static IList<bool>[] ConvertBoolArrayToListArray(object valueObject, int xSize, int ySize)
        {
            Array array = (Array)valueObject;
            if (array.Length != xSize * ySize)
            {
                throw new ArgumentException(Resource.ConvertArrayToListArray_Array_Size_Not_Valid);
            }

            IList<bool>[] result = new IList<bool>[xSize];
            for (int row = 0; row < xSize; row++)
            {
                result[row] = new List<bool>(ySize);
                for (int column = 0; column < ySize; column++)
                {
                    // Same column-major index as the generic helper; each element must be a boxed
                    // byte, and nonzero means true.
                    result[row].Add((byte)array.GetValue(row + xSize * column) != 0);
                }
            }

            return result;
        }

        /// <summary>
        /// This method converts a boolean matrix to a column-major byte array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        private static byte[] ConvertBoolMatrixToArray(IMatrixValue baseValue)
        {
            byte[] result = null;
            // RowCount and ColumnCount size the output, while the loop walks the rows actually
            // stored; matrix.Count must not exceed rowCount and no row may hold more than
            // columnCount items, or a write goes past the array and throws
            // IndexOutOfRangeException.
            int rowCount = (int)baseValue.RowCount;
            int columnCount = (int)baseValue.ColumnCount;
            IList<IList<bool>> matrix = null;

            // Only eBOOLEAN_MATRIX is accepted and other types throw ArgumentException; when the
            // object lacks IBooleanMatrixValue, matrix stays null and the method returns null.
            if (baseValue.Type == DataType.eBOOLEAN_MATRIX)
            {
                IBooleanMatrixValue booleanMatrix = baseValue as IBooleanMatrixValue;
                if (booleanMatrix != null)
                {
                    matrix = booleanMatrix.Value;
                }
            }
            else
            {
                throw new ArgumentException();
            }

            if (matrix != null)
            {
                result = new byte[rowCount * columnCount];
                for (int row = 0; row < matrix.Count; row++)
                {
                    IList<bool> rowValues = matrix[row];
                    // Each row starts at its own index and steps by rowCount per column, which
                    // yields column-major order: with rowCount 2, row 0 writes indices 0, 2, 4 and
                    // row 1 writes 1, 3, 5.
                    long index = row;
                    foreach (bool item in rowValues)
                    {
                        result[index] = item ? (byte)1 : (byte)0;
                        index += rowCount;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method converts a boolean matrix to a byte array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        private static byte[] ConvertBoolMatrixToByteArray(IMatrixValue baseValue)
        {
            byte[] result = null;
            // For boolean matrices size is 1, so each element occupies one byte in the result.
            int size = SizeOfDataType(baseValue.Type);
            int rowCount = (int)baseValue.RowCount;
            int columnCount = (int)baseValue.ColumnCount;
            // The generic helper already returns the elements in column-major order, so this byte
            // layout matches ConvertBoolMatrixToArray.
            bool[] values = ConvertMatrixToArray<bool>(baseValue);

            result = new byte[rowCount * columnCount * size];
            for (int i = 0; i < values.Length; i++)
            {
                // BitConverter yields two bytes for the short and only the first size bytes are
                // copied; on a little-endian machine that first byte is the low byte, holding 1 or
                // 0.
                System.Buffer.BlockCopy(BitConverter.GetBytes(values[i] ? (short)1 : (short)0), 0, result, i * size, size);
            }

            return result;
        }

        /// <summary>
        /// This method converts a boolean vector to a byte array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        private static byte[] ConvertBoolVectorToArray(IVectorValue baseValue)
        {
            byte[] result = null;
            IList<bool> vector = null;

            // As in the matrix case, a wrong Type throws ArgumentException, while an object that
            // lacks the interface makes the method return null.
            if (baseValue.Type == DataType.eBOOLEAN_VECTOR)
            {
                IBooleanVectorValue booleanVector = baseValue as IBooleanVectorValue;
                if (booleanVector != null)
                {
                    vector = booleanVector.Value;
                }
            }
            else
            {
                throw new ArgumentException();
            }

            if (vector != null)
            {
                // One byte per element, 1 for true and 0 for false, e.g. {true, false} becomes {1,
                // 0}.
                result = vector.Select(value => value ? (byte)1 : (byte)0).ToArray();
            }

            return result;
        }

        /// <summary>
        /// This method converts a boolean vector to a byte array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        private static byte[] ConvertBoolVectorToByteArray(IBooleanVectorValue baseValue)
        {
            byte[] result = null;
            // Count sizes the buffer while the loop runs over the values actually read, so the two
            // must agree for every element to land inside the result.
            int count = (int)baseValue.Count;
            int size = SizeOfDataType(baseValue.Type);
            bool[] values = ConvertVectorToArray<bool>(baseValue);

            result = new byte[count * size];
            for (int i = 0; i < values.Length; i++)
            {
                System.Buffer.BlockCopy(BitConverter.GetBytes(values[i] ? (short)1 : (short)0), 0, result, i * size, size);
            }

            return result;
        }

        /// <summary>
        /// This method converts a matrix to a column-major array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        private static Z[] ConvertMatrixToArray<Z>(IMatrixValue baseValue)
        {
            // Z must be the container's exact element type: casting Value to IList<IList<Z>>
            // performs no numeric conversion, so for example Z long on a float matrix throws
            // InvalidCastException.
            Z[] result = null;
            int rowCount = (int)baseValue.RowCount;
            int columnCount = (int)baseValue.ColumnCount;
            IList<IList<Z>> matrix = null;

            // Types other than the four matrix kinds, string matrices included, throw
            // ArgumentException; a matching Type whose object lacks the interface leaves matrix
            // null, and null is returned.
            switch (baseValue.Type)
            {
                case DataType.eBOOLEAN_MATRIX:
                    IBooleanMatrixValue booleanMatrix = baseValue as IBooleanMatrixValue;
                    if (booleanMatrix != null)
                    {
                        matrix = (IList<IList<Z>>)booleanMatrix.Value;
                    }
                    break;
                case DataType.eFLOAT_MATRIX:
                    IFloatMatrixValue floatMatrix = baseValue as IFloatMatrixValue;
                    if (floatMatrix != null)
                    {
                        matrix = (IList<IList<Z>>)floatMatrix.Value;
                    }
                    break;
                case DataType.eINT_MATRIX:
                    IIntMatrixValue intMatrix = baseValue as IIntMatrixValue;
                    if (intMatrix != null)
                    {
                        matrix = (IList<IList<Z>>)intMatrix.Value;
                    }
                    break;
                case DataType.eUINT_MATRIX:
                    IUintMatrixValue uintMatrix = baseValue as IUintMatrixValue;
                    if (uintMatrix != null)
                    {
                        matrix = (IList<IList<Z>>)uintMatrix.Value;
                    }
                    break;
                default:
                    throw new ArgumentException();
            }

            if (matrix != null)
            {
                result = new Z[rowCount * columnCount];
                for (int row = 0; row < matrix.Count; row++)
                {
                    IList<Z> rowValues = matrix[row];
                    // Same column-major walk as ConvertBoolMatrixToArray, placing each item at row
                    // + rowCount*column.
                    long index = row;
                    foreach (Z item in rowValues)
                    {
                        result[index] = item;
                        index += rowCount;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method converts a matrix to a byte array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        private static byte[] ConvertMatrixToByteArray<Z>(IMatrixValue baseValue)
        {
            byte[] result = null;
            // Buffer.BlockCopy copies the raw memory of the primitive array, so each element keeps
            // its in-memory bytes in machine order; a 2x2 float matrix gives 4*8 = 32 bytes, in
            // column-major order.
            int size = SizeOfDataType(baseValue.Type);
            int rowCount = (int)baseValue.RowCount;
            int columnCount = (int)baseValue.ColumnCount;
            Array values = ConvertMatrixToArray<Z>(baseValue);

            result = new byte[rowCount * columnCount * size];
            // BlockCopy needs an array of primitive elements and throws ArgumentNullException when
            // values is null, which happens when the object lacks its matrix interface.
            System.Buffer.BlockCopy(values, 0, result, 0, rowCount * columnCount * size);

            return result;
        }

        /// <summary>
        /// This method converts a vector to an array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        private static Z[] ConvertVectorToArray<Z>(IVectorValue baseValue)
        {
            Z[] result = null;
            IList<Z> vector = null;

            // Vectors follow the matrix pattern: an unsupported Type throws ArgumentException, and
            // a matching Type without the interface returns null.
            switch (baseValue.Type)
            {
                case DataType.eBOOLEAN_VECTOR:
                    IBooleanVectorValue booleanVector = baseValue as IBooleanVectorValue;
                    if (booleanVector != null)
                    {
                        vector = (IList<Z>)booleanVector.Value;
                    }
                    break;
                case DataType.eFLOAT_VECTOR:
                    IFloatVectorValue floatVector = baseValue as IFloatVectorValue;
                    if (floatVector != null)
                    {
                        vector = (IList<Z>)floatVector.Value;
                    }
                    break;
                case DataType.eINT_VECTOR:
                    IIntVectorValue intVector = baseValue as IIntVectorValue;
                    if (intVector != null)
                    {
                        vector = (IList<Z>)intVector.Value;
                    }
                    break;
                case DataType.eUINT_VECTOR:
                    IUintVectorValue uintVector = baseValue as IUintVectorValue;
                    if (uintVector != null)
                    {
                        vector = (IList<Z>)uintVector.Value;
                    }
                    break;
                default:
                    throw new ArgumentException();
            }

            if (vector != null)
            {
                // ToArray copies the list into a new array, so later changes to the container's
                // list do not reach the result.
                result = vector.ToArray();
            }

            return result;
        }

        /// <summary>
        /// This method converts a vector to a byte array
        /// </summary>
        /// <param name="baseValue">Value to convert</param>
        /// <returns></returns>
        private static byte[] ConvertVectorToByteArray<Z>(IVectorValue baseValue)
        {
            byte[] result = null;
            int count = (int)baseValue.Count;
            int size = SizeOfDataType(baseValue.Type);
            Z[] values = ConvertVectorToArray<Z>(baseValue);

            // The buffer holds Count*size bytes, e.g. a 3-element uint vector yields 3*8 = 24
            // bytes; Count must not exceed the array length, or BlockCopy throws
            // ArgumentException.
            result = new byte[count * size];
            System.Buffer.BlockCopy(values, 0, result, 0, count * size);

            return result;
        }
    }
}
