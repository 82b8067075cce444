// Stand-in for a vendor test bench: the simulated model that the in-memory MAPort runs
// (Simulation.cs). A model file lists tasks and variables:
//   <Model>
//     <Task Name="Periodic" Period="0.01" />
//     <Variable Name="Model Root/Speed" Type="Float" Value="0" Slope="2" Task="Periodic" />
//     <Variable Name="Model Root/Gains" Type="Int" Size="3" Value="1;2;3" />
//     <Variable Name="Model Root/Map" Type="Float" Rows="2" Columns="2" Value="1;2;3;4" />
//   </Model>
// Type is Float, Int, Uint, Bool or String; Size makes a vector, Rows and Columns a matrix (values
// row by row). A numeric scalar with a Slope grows by Slope per second of simulation time, in the
// steps of its task. ReadOnly="true" refuses writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo;
using ASAM.XIL.Interfaces.Testbench.Common.MetaInfo.Enum;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer;
using ASAM.XIL.Interfaces.Testbench.Common.ValueContainer.Enum;
using ASAM.XIL.Interfaces.Testbench.MAPort;

namespace ASAM.XIL.Implementation.Simulation
{
    internal class SimTask : ITaskInfo
    {
        public string Name { get; set; }

        public TaskType Type => Period > 0 ? TaskType.Periodic : TaskType.NonPeriodic;

        public double Period { get; set; }
    }

    internal class SimVariable : IMAPortVariableInfo
    {
        public string Name { get; set; }

        public DataType DataType { get; set; }

        public ulong XSize { get; set; } = 1;

        public ulong YSize { get; set; } = 1;

        public bool Readable => true;

        public bool Writeable { get; set; } = true;

        /// <summary>The tasks that can sample the variable.</summary>
        public IList<string> AvailableTasks { get; set; }

        public double Slope { get; set; }

        /// <summary>double, long, ulong, bool or string; an array for a vector, an array of rows for a matrix.</summary>
        public virtual object Value { get; set; }
    }

    /// <summary>
    /// An element of a vector or matrix variable, named as the sub-element formats "{0}[{1}]" and
    /// "{0}[{1}][{2}]" name it; a matrix element's name gives the row first (049 sizes a matrix with the
    /// port's YSize, its row count, as X).
    /// </summary>
    internal class SimElement : SimVariable
    {
        private readonly SimVariable vector;
        private readonly int index;
        private readonly int row;

        public SimElement(SimVariable vector, int index, string name, int row = -1)
        {
            this.vector = vector;
            this.index = index;
            this.row = row;
            Name = name;
            DataType = vector.DataType - (row < 0 ? 5 : 10);
            Writeable = vector.Writeable;
            AvailableTasks = vector.AvailableTasks;
        }

        public override object Value
        {
            get => Elements.GetValue(index);
            set => Elements.SetValue(value, index);
        }

        /// <summary>The vector, or the matrix row that holds the element.</summary>
        private Array Elements => (Array)(row < 0 ? vector.Value : ((Array)vector.Value).GetValue(row));
    }

    internal class SimModel
    {
        public readonly List<SimTask> Tasks = new List<SimTask>();
        public readonly Dictionary<string, SimVariable> Variables = new Dictionary<string, SimVariable>();

        public static SimModel Load(string path)
        {
            var model = new SimModel();
            XElement root = XDocument.Load(path).Root;
            foreach (XElement task in root.Elements("Task"))
            {
                model.Tasks.Add(new SimTask { Name = (string)task.Attribute("Name"), Period = Number((string)task.Attribute("Period") ?? "0") });
            }

            foreach (XElement element in root.Elements("Variable"))
            {
                string type = (string)element.Attribute("Type") ?? "Float";
                ulong size = ulong.Parse((string)element.Attribute("Size") ?? "0", CultureInfo.InvariantCulture);
                ulong rows = ulong.Parse((string)element.Attribute("Rows") ?? "0", CultureInfo.InvariantCulture);
                ulong columns = ulong.Parse((string)element.Attribute("Columns") ?? "0", CultureInfo.InvariantCulture);
                int kind = rows > 0 ? 2 : size > 0 ? 1 : 0;
                string task = (string)element.Attribute("Task");
                var variable = new SimVariable
                {
                    Name = (string)element.Attribute("Name"),
                    DataType = TypeOf(type, kind),
                    XSize = kind == 2 ? columns : Math.Max(size, 1),
                    YSize = kind == 2 ? rows : 1,
                    Writeable = (string)element.Attribute("ReadOnly") != "true",
                    Slope = Number((string)element.Attribute("Slope") ?? "0"),
                    AvailableTasks = task != null ? new List<string> { task } : model.Tasks.Select(item => item.Name).ToList()
                };
                string[] texts = ((string)element.Attribute("Value") ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                int count = (int)(variable.XSize * variable.YSize);
                object[] values = Enumerable.Range(0, count).Select(i => Parse(type, i < texts.Length ? texts[i] : null)).ToArray();
                if (kind == 0)
                {
                    variable.Value = values[0];
                }
                else if (kind == 1)
                {
                    variable.Value = ToArray(type, values);
                }
                else
                {
                    Array matrix = Array.CreateInstance(ToArray(type, new object[0]).GetType(), (int)rows);
                    Enumerable.Range(0, (int)rows).Select(r => ToArray(type, values.Skip(r * (int)columns).Take((int)columns).ToArray())).ToArray().CopyTo(matrix, 0);
                    variable.Value = matrix;
                }

                model.Variables.Add(variable.Name, variable);
            }

            return model;
        }

        /// <summary>Runs one step of the task: the variables that it computes move on by their slope.</summary>
        public void Step(SimTask task)
        {
            foreach (SimVariable variable in Variables.Values.Where(v => v.Slope != 0 && v.AvailableTasks.FirstOrDefault() == task.Name))
            {
                double delta = variable.Slope * task.Period;
                switch (variable.Value)
                {
                    case double d:
                        variable.Value = d + delta;
                        break;
                    case long l:
                        variable.Value = l + (long)Math.Round(delta);
                        break;
                    case ulong u:
                        variable.Value = (ulong)((long)u + (long)Math.Round(delta));
                        break;
                }
            }
        }

        public IBaseValue Read(SimVariable variable)
        {
            // By the declared type: the runtime lets a long[] pass for a ulong[] and back.
            object value = variable.Value;
            switch (variable.DataType)
            {
                case DataType.eFLOAT: return new ScalarValue<double>(DataType.eFLOAT, (double)value);
                case DataType.eINT: return new ScalarValue<long>(DataType.eINT, (long)value);
                case DataType.eUINT: return new ScalarValue<ulong>(DataType.eUINT, (ulong)value);
                case DataType.eBOOLEAN: return new ScalarValue<bool>(DataType.eBOOLEAN, (bool)value);
                case DataType.eSTRING: return new ScalarValue<string>(DataType.eSTRING, (string)value);
                case DataType.eFLOAT_VECTOR: return new VectorValue<double>(DataType.eFLOAT_VECTOR, (double[])value);
                case DataType.eINT_VECTOR: return new VectorValue<long>(DataType.eINT_VECTOR, (long[])value);
                case DataType.eUINT_VECTOR: return new VectorValue<ulong>(DataType.eUINT_VECTOR, (ulong[])value);
                case DataType.eBOOLEAN_VECTOR: return new VectorValue<bool>(DataType.eBOOLEAN_VECTOR, (bool[])value);
                case DataType.eFLOAT_MATRIX: return new MatrixValue<double>(DataType.eFLOAT_MATRIX, (double[][])value);
                case DataType.eINT_MATRIX: return new MatrixValue<long>(DataType.eINT_MATRIX, (long[][])value);
                case DataType.eUINT_MATRIX: return new MatrixValue<ulong>(DataType.eUINT_MATRIX, (ulong[][])value);
                case DataType.eBOOLEAN_MATRIX: return new MatrixValue<bool>(DataType.eBOOLEAN_MATRIX, (bool[][])value);
                default: throw new NotSupportedException();
            }
        }

        /// <summary>The value as it is stored, taken from a value of the variable's own type.</summary>
        public static object ToStored(SimVariable variable, IBaseValue value)
        {
            if (value.Type != variable.DataType)
            {
                throw new ArgumentException(string.Format("The value of type {0} does not fit the variable {1} of type {2}.", value.Type, variable.Name, variable.DataType));
            }

            switch (value)
            {
                case ScalarValue<double> d: return d.Value;
                case ScalarValue<long> l: return l.Value;
                case ScalarValue<ulong> u: return u.Value;
                case ScalarValue<bool> b: return b.Value;
                case ScalarValue<string> s: return s.Value;
                case VectorValue<double> d: return Sized(variable, d.Value.ToArray());
                case VectorValue<long> l: return Sized(variable, l.Value.ToArray());
                case VectorValue<ulong> u: return Sized(variable, u.Value.ToArray());
                case VectorValue<bool> b: return Sized(variable, b.Value.ToArray());
                case MatrixValue<double> d: return Sized(variable, d.Value.Select(r => r.ToArray()).ToArray());
                case MatrixValue<long> l: return Sized(variable, l.Value.Select(r => r.ToArray()).ToArray());
                case MatrixValue<ulong> u: return Sized(variable, u.Value.Select(r => r.ToArray()).ToArray());
                case MatrixValue<bool> b: return Sized(variable, b.Value.Select(r => r.ToArray()).ToArray());
                default: throw new NotSupportedException();
            }
        }

        /// <summary>The value as a number, for conditions: booleans count as 1 and 0.</summary>
        public static double AsNumber(object value)
        {
            return value is bool b ? (b ? 1 : 0) : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        private static T[] Sized<T>(SimVariable variable, T[] value)
        {
            // A matrix is stored as its YSize rows (049 reads the port's YSize as the row count).
            ulong size = value is Array[] ? variable.YSize : variable.XSize;
            if ((ulong)value.Length != size)
            {
                throw new ArgumentException(string.Format("The variable {0} has {1} elements, not {2}.", variable.Name, size, value.Length));
            }

            return value;
        }

        private static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static DataType TypeOf(string type, int kind)
        {
            DataType scalar;
            switch (type)
            {
                case "Float": scalar = DataType.eFLOAT; break;
                case "Int": scalar = DataType.eINT; break;
                case "Uint": scalar = DataType.eUINT; break;
                case "Bool": scalar = DataType.eBOOLEAN; break;
                case "String": scalar = DataType.eSTRING; break;
                default: throw new FormatException("Unknown variable type " + type);
            }

            return kind == 0 ? scalar : scalar + (kind == 1 ? 5 : 10);
        }

        private static object Parse(string type, string text)
        {
            switch (type)
            {
                case "Float": return text == null ? 0.0 : Number(text);
                case "Int": return text == null ? 0L : long.Parse(text, CultureInfo.InvariantCulture);
                case "Uint": return text == null ? 0UL : ulong.Parse(text, CultureInfo.InvariantCulture);
                case "Bool": return text == "true" || text == "1";
                default: return text ?? string.Empty;
            }
        }

        private static object ToArray(string type, object[] values)
        {
            switch (type)
            {
                case "Float": return values.Cast<double>().ToArray();
                case "Int": return values.Cast<long>().ToArray();
                case "Uint": return values.Cast<ulong>().ToArray();
                case "Bool": return values.Cast<bool>().ToArray();
                default: return values.Cast<string>().ToArray();
            }
        }
    }
}
