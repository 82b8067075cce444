using System;
using System.Collections.Generic;
using System.Globalization;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.DataFramework.DataKernelBase
{
    /// <summary>How many objects a relation relates one object to. ToOne and ToMany name the same values.</summary>
    public enum Multiplicity
    {
        One,
        Many,
        ToOne = One,
        ToMany = Many
    }

    /// <summary>One entity on the source side related to many: the multiplicity of a to-many relation.</summary>
    public enum Multiplicities
    {
        EntityOne = Multiplicity.Many
    }

    /// <summary>Settings shared by the kernels and their configuration reader.</summary>
    public static class Configuration
    {
        /// <summary>Numbers in configuration files are read culture-independently.</summary>
        public static readonly IFormatProvider Format = CultureInfo.InvariantCulture;

        /// <summary>The scalar property types that every kernel stores.</summary>
        public static readonly HashSet<Type> DefaultTypes = new HashSet<Type>
        {
            typeof(bool), typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
            typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal), typeof(char),
            typeof(string), typeof(DateTime), typeof(TimeSpan), typeof(Guid), typeof(Type), typeof(Bool3)
        };
    }
}

namespace torneTec.Common.DataFramework.DataKernelBase.RelationAccessors
{
    /// <summary>How a to-many relation keeps the children of an object: in order or as a set.</summary>
    public static class RelationImplementation
    {
        public enum Value
        {
            Ordered,
            Unordered,
            /// <summary>The main and the inverse direction of a meta relation, both unordered.</summary>
            Direct,
            Inverse
        }

        public static bool IsOrdered(Value value)
        {
            return value == Value.Ordered;
        }

        /// <summary>"ordered"/"true" and "unordered"/"false", in any case; anything else throws FormatException.</summary>
        public static Value StringToValue(string s)
        {
            switch ((s ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "ordered":
                case "true":
                    return Value.Ordered;
                case "unordered":
                case "false":
                    return Value.Unordered;
                default:
                    throw new FormatException("Invalid relation implementation '" + s + "'.");
            }
        }

        public static string ValueToString(Value value)
        {
            return value == Value.Ordered ? "ordered" : "unordered";
        }
    }
}

namespace torneTec.Common.DataFramework.DataKernelBase.Properties
{
    /// <summary>The messages of the kernels' exceptions.</summary>
    public static class Exception
    {
        public const string EntityCopyNotSupported = "Generator of {0} cannot copy the entity {1} of another entity type.";
        public const string EntityTypeAlreadyDefined = "The entity type '{0}' (version {1}) is already defined.";
        public const string EntityTypeGenerationArgument = "Invalid arguments: an entity type needs a name, optionally a model part, a version, a flag and a list of unassigned properties.";
        public const string InvalidEntity = "'{0}' is no valid entity here.";
        public const string NoWritePermission = "No write permission: writing needs a write transaction in its writing state.";
        public const string NoReadPermission = "No read permission: another thread holds a write transaction.";
        public const string RelationAlreadyDefined = "The relation '{0}' (version {1}) is already defined.";
        public const string WrongKernelInstance = "'{0}' belongs to another kernel.";
        public const string UnknownName = "'{0}' is no {1} of this kernel.";
        public const string WrongValueType = "'{0}' holds values of type {1}, not {2}.";
    }
}
