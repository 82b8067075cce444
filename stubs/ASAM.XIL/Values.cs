// Stand-in for the ASAM XIL API value containers: the values that the simulated test bench
// (Simulation.cs) reads, writes and records.
using System.Collections.Generic;
using System.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;

namespace ASAM.XIL.Implementation.Simulation
{
    /// <summary>
    /// Generic scalar, vector and matrix containers hold a DataType tag and a value, and answer
    /// each typed interface by casting the stored value to that interface's element type.
    /// ValueFactory pairs each create method with its DataType. The vector and matrix constructors
    /// copy the given lists, so later changes to the caller's lists do not reach them.
    /// </summary>
    internal class ScalarValue<T> : IFloatValue, IIntValue, IUintValue, IBooleanValue, IStringValue
    {
        public ScalarValue(DataType type, T value)
        {
            Type = type;
            Value = value;
        }

        public DataType Type { get; }

        public T Value { get; }

        double IFloatValue.Value => (double)(object)Value;

        long IIntValue.Value => (long)(object)Value;

        ulong IUintValue.Value => (ulong)(object)Value;

        bool IBooleanValue.Value => (bool)(object)Value;

        string IStringValue.Value => (string)(object)Value;
    }

    internal class Attributes : IAttributes
    {
        public string Name { get; set; }
    }

    internal class VectorValue<T> : IFloatVectorValue, IIntVectorValue, IUintVectorValue, IBooleanVectorValue, IStringVectorValue
    {
        public VectorValue(DataType type, IList<T> value, string name = null)
        {
            Type = type;
            Value = value.ToList();
            Attributes = new Attributes { Name = name };
        }

        public DataType Type { get; }

        public List<T> Value { get; }

        public ulong Count => (ulong)Value.Count;

        public IAttributes Attributes { get; }

        IList<double> IFloatVectorValue.Value => (IList<double>)Value;

        IList<long> IIntVectorValue.Value => (IList<long>)Value;

        IList<ulong> IUintVectorValue.Value => (IList<ulong>)Value;

        IList<bool> IBooleanVectorValue.Value => (IList<bool>)Value;

        IList<string> IStringVectorValue.Value => (IList<string>)Value;
    }

    internal class MatrixValue<T> : IFloatMatrixValue, IIntMatrixValue, IUintMatrixValue, IBooleanMatrixValue
    {
        public MatrixValue(DataType type, IEnumerable<IList<T>> rows)
        {
            Type = type;
            Value = rows.Select(row => (IList<T>)row.ToList()).ToList();
        }

        public DataType Type { get; }

        public IList<IList<T>> Value { get; }

        public ulong RowCount => (ulong)Value.Count;

        public ulong ColumnCount => Value.Count == 0 ? 0 : (ulong)Value[0].Count;

        IList<IList<double>> IFloatMatrixValue.Value => (IList<IList<double>>)Value;

        IList<IList<long>> IIntMatrixValue.Value => (IList<IList<long>>)Value;

        IList<IList<ulong>> IUintMatrixValue.Value => (IList<IList<ulong>>)Value;

        IList<IList<bool>> IBooleanMatrixValue.Value => (IList<IList<bool>>)Value;
    }

    internal class ValueFactory : IValueFactory
    {
        public IFloatValue CreateFloatValue(double value) => new ScalarValue<double>(DataType.eFLOAT, value);

        public IIntValue CreateIntValue(long value) => new ScalarValue<long>(DataType.eINT, value);

        public IUintValue CreateUintValue(ulong value) => new ScalarValue<ulong>(DataType.eUINT, value);

        public IBooleanValue CreateBooleanValue(bool value) => new ScalarValue<bool>(DataType.eBOOLEAN, value);

        public IStringValue CreateStringValue(string value) => new ScalarValue<string>(DataType.eSTRING, value);

        public IFloatVectorValue CreateFloatVectorValue(IList<double> value) => new VectorValue<double>(DataType.eFLOAT_VECTOR, value);

        public IIntVectorValue CreateIntVectorValue(IList<long> value) => new VectorValue<long>(DataType.eINT_VECTOR, value);

        public IUintVectorValue CreateUintVectorValue(IList<ulong> value) => new VectorValue<ulong>(DataType.eUINT_VECTOR, value);

        public IBooleanVectorValue CreateBooleanVectorValue(IList<bool> value) => new VectorValue<bool>(DataType.eBOOLEAN_VECTOR, value);

        public IFloatMatrixValue CreateFloatMatrixValue(IList<double>[] value) => new MatrixValue<double>(DataType.eFLOAT_MATRIX, value);

        public IIntMatrixValue CreateIntMatrixValue(IList<long>[] value) => new MatrixValue<long>(DataType.eINT_MATRIX, value);

        public IUintMatrixValue CreateUintMatrixValue(IList<ulong>[] value) => new MatrixValue<ulong>(DataType.eUINT_MATRIX, value);

        public IBooleanMatrixValue CreateBooleanMatrixValue(IList<bool>[] value) => new MatrixValue<bool>(DataType.eBOOLEAN_MATRIX, value);
    }
}
