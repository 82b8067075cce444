/*
 * Registers entity type descriptions keyed by name and version, generates C# source for one class
 * per description from text templates, and compiles them into an in-memory assembly.
 * AddEntityTypeInformation fills the shared static EntityTypeInfos registry. The first
 * GetEntityClassType request for a type without a class triggers GenerateTypes. That call compiles
 * every pending description in one batch and stores each resulting Type exactly once.
 * GetCreateFunc, GetCopyFunc and CreateDataAccessor then find members of a compiled class by name:
 * "Create", "Copy" and a nested "<property>Accessor" type. Reset discards the registry.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelInMemory.Collections;
using torneTec.Common.DataFramework.DataKernelInMemory.Entities;
using torneTec.Common.DataFramework.DataKernelInMemory.Properties;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using Microsoft.CSharp;

namespace torneTec.Common.DataFramework.DataKernelInMemory
{
    /// <summary>
    /// Helper class for creating and instancing EntityClassTypes.<para/>
    /// Provides common methods for compiling and fetching source codes for dynamically created entity classes.<para/>
    /// Provides a valid DataAccessor-Instance to bind to the conjugate Properties.
    /// </summary>
    public static class EntityClassManager
    {
        #region SupportedInterfaceTypeMapping and Functionality

        /// <summary>
        /// Non-interface types are always accepted. Interfaces are accepted only when they, or
        /// their generic definition, appear in SupportedInterfaceTypes.
        /// </summary>
        internal static bool SupportsType(Type type)
        {
            return !type.IsInterface || SupportsInterfaceType(type);
        }

        private static bool SupportsInterfaceType(Type type)
        {
            //check build in interfaces (accessing internal data store and no interface version required)
            if (SupportedInterfaceTypes.ContainsKey(type))
            {
                return true;
            }

            //check generic interfaces (check original)
            if (type.IsGenericType)
            {
                // The map's keys are open definitions, so a closed type such as IList<int> only
                // matches after reducing it to IList<>.
                Type genType = type.GetGenericTypeDefinition();

                if (SupportedInterfaceTypes.ContainsKey(genType))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion SupportedInterfaceTypeMapping and Functionality

        #region Internal Functionality
        internal static readonly Assembly SystemCoreAssembly = Assembly.GetAssembly(typeof(Action));
        internal static readonly Assembly BasicDataStructureInterfacesAssembly = Assembly.GetAssembly(typeof(IProperty<,>));
        internal static readonly Assembly BasicDataStructuresAssembly = Assembly.GetAssembly(typeof(SimpleProperty<,>));
        internal static readonly Assembly FundamentalTypesAssembly = Assembly.GetAssembly(typeof(Bool3));
        internal static readonly Assembly AccessInterfaceAssembly = Assembly.GetAssembly(typeof(IDataAccessor<>));
        internal static readonly Assembly AccessHelpersAssembly = Assembly.GetAssembly(typeof(SimpleDataAccessor<>));
        internal static readonly Assembly DataKernelBaseAssembly = Assembly.GetAssembly(typeof(ConfigReader));

        #region SupportedInterfaceTypeMapping

        /// <summary>
        /// Maps open generic interface definitions to the open implementation types written into
        /// generated code. Interface-typed properties outside this map make source generation throw
        /// NotSupportedException.
        /// </summary>
        private static Dictionary<Type, Type> SupportedInterfaceTypes = new Dictionary<Type, Type>
        {
            //build in
            {typeof(IList<>), typeof(TransactionedList<>)},
            {typeof(IDictionary<,>), typeof(TransactionedDictionary<,>)}
        };

        #endregion SupportedInterfaceTypeMapping

        #endregion

        #region EntityTypeInfos (Properties, Dependencies, ...)

        /// <summary>
        /// Every lookup builds a new Pair, so matching entries depends on Pair's equality and hash
        /// code rather than on reference identity.
        /// </summary>
        private static Dictionary<Pair<string, double>, EntityTypeInfo> EntityTypeInfos =
            new Dictionary<Pair<string, double>, EntityTypeInfo>();

        internal static void AddEntityTypeInformation(string name, double version, IEnumerable<Pair<string, Type>> properties)
        {
            Pair<string, double> key = new Pair<string, double>(name, version);
            // A second registration with the same name and version is silently ignored, so the
            // first property list wins.
            if (!EntityTypeInfos.ContainsKey(key))
            {
                EntityTypeInfos.Add(key, new EntityTypeInfo(name, version, properties));
            }
        }

        #region EntityTypeInfo
        internal class EntityTypeInfo
        {
            private readonly string name;
            private readonly double version;
            private readonly List<Pair<string, Type>> properties;
            private Type entityClassType;

            internal EntityTypeInfo(string name, double version, IEnumerable<Pair<string, Type>> properties)
            {
                this.name = name;
                this.version = version;
                // Copies the sequence so that later changes to the caller's collection do not
                // alter the generated class.
                this.properties = new List<Pair<string, Type>>(properties);
            }

            internal string Name
            {
                get { return this.name; }
            }

            internal double Version
            {
                get { return this.version; }
            }

            internal IEnumerable<Pair<string, Type>> PropertyInfos
            {
                get { return this.properties; }
            }

            /// <summary>
            /// Builds the generated class name from name and version. For example, "My.Entity_A" at
            /// version 1.5 becomes "My_Entity__A_1__5". Underscores are doubled first, so "a_b"
            /// ("a__b") and "a.b" ("a_b") stay distinct. A whole version such as 2 just appends
            /// "2".
            /// </summary>
            internal string EntityClassTypeName
            {
                get
                {
                    StringBuilder result = new StringBuilder(this.name);
                    result.Replace("_", "__");
                    result.Replace('.', '_');
                    result.Append('_');
                    // The decimal separator is replaced by "__" because a '.' or ',' is not
                    // allowed in an identifier.
                    result.Append(this.version.ToString(new NumberFormatInfo
                    {
                        NumberDecimalSeparator = "__"
                    }));

                    return result.ToString();
                }
            }

            internal Type EntityClassType
            {
                get { return this.entityClassType; }
                // The type is write-once: a second assignment throws. GenerateTypes therefore only
                // assigns entries whose type is still null.
                set
                {
                    if (this.entityClassType != null)
                    {
                        throw new InvalidOperationException();
                    }
                    this.entityClassType = value;
                }
            }

            /// <summary>
            /// Assembles a complete source unit from Templates, filling positional placeholders
            /// with the class name and property data. It writes the factory, copy and constructor
            /// members first, then a copy constructor with one statement per property. Each
            /// property then gets a property and an accessor. It also adds the assemblies of the
            /// property types to the set, which the caller shares across all types compiled
            /// together.
            /// </summary>
            internal string GenerateSourceCode(HashSet<Assembly> assemblyReferences)
            {
                string nameString = this.EntityClassTypeName;
                StringBuilder result = new StringBuilder();

                result.Append(Templates.Using);

                result.AppendLine(Templates.Namespace);
                result.AppendLine("{");
                result.AppendLine(Replace(Templates.TypeDef, nameString));
                result.AppendLine("{");

                result.AppendLine(Replace(Templates.Create, nameString));
                result.AppendLine(Replace(Templates.Copy, nameString));
                result.AppendLine(Replace(Templates.Constructor, nameString));

                result.AppendLine(Replace(Templates.CopyConstructorDef, nameString));
                result.AppendLine("{");
                foreach (Pair<string, Type> pair in this.properties)
                {
                    result.AppendLine(GetCopyPropertyStatement(pair));
                }
                result.AppendLine("}");

                foreach (Pair<string, Type> pair in this.properties)
                {
                    // Interface-typed properties are declared with their mapped implementation
                    // type and get the collection accessor template. The interface type is passed
                    // as an extra placeholder value.
                    if (pair.Second.IsInterface)
                    {
                        string propertyType = GetPropertyTypeString(pair.Second);
                        Type dummy;
                        // Only the string is used here; the resolved implementation Type is
                        // discarded.
                        string implementationType = GetImplementationTypeString(pair.Second, out dummy);

                        result.AppendLine(Replace(Templates.Property, pair.First, implementationType));
                        result.AppendLine(Replace(Templates.CollectionDataAccessor, nameString, pair.First, implementationType, propertyType));
                    }
                    else
                    {
                        string propertyType = GetPropertyTypeString(pair.Second);
                        result.AppendLine(Replace(Templates.Property, pair.First, propertyType));
                        result.AppendLine(Replace(Templates.DataAccessor, nameString, pair.First, propertyType));
                    }

                    AddAssemblyReferences(pair.Second, assemblyReferences);
                }

                result.AppendLine("}");
                result.AppendLine("}");
                return result.ToString();
            }

            private void AddAssemblyReferences(Type type, HashSet<Assembly> assemblyReferences)
            {
                // Walks generic types recursively. For example, Dictionary<string, MyType> adds
                // the assembly of Dictionary<,>, then those of string and MyType.
                if (type.IsGenericType)
                {
                    assemblyReferences.Add(type.GetGenericTypeDefinition().Assembly);

                    foreach (Type genArg in type.GetGenericArguments())
                    {
                        AddAssemblyReferences(genArg, assemblyReferences);
                    }
                }
                else
                {
                    assemblyReferences.Add(type.Assembly);
                }
            }

            private static string GetCopyPropertyStatement(Pair<string, Type> property)
            {
                if (property.Second.IsInterface)
                {
                    Type dummy;
                    string implementationType = GetImplementationTypeString(property.Second, out dummy);

                    // For interface-typed properties, the copy builds a new implementation
                    // instance from the property name, this, entityType and the source value, or
                    // null when the source is null. The generated expression depends on an
                    // entityType identifier being in scope within the copy constructor template.
                    return Replace(Templates.CopySpecialProperty,
                        property.First,
                        "other." + property.First + " != null " +
                        "? new " + implementationType + "(\"" + property.First + "\", this, entityType, other." + property.First + ") " +
                        ": null");
                }

                return Replace(Templates.CopyDefaultProperty, property.First);
            }

            private static string GetImplementationTypeString(Type type, out Type implementationType)
            {
                //check build in interfaces (interface constructor required)
                if (EntityClassManager.SupportedInterfaceTypes.TryGetValue(type, out implementationType))
                {
                    return implementationType.FullName;
                }

                //check generic interfaces (check original)
                if (type.IsGenericType &&
                    EntityClassManager.SupportedInterfaceTypes.TryGetValue(type.GetGenericTypeDefinition(),
                        out implementationType))
                {
                    implementationType = implementationType.MakeGenericType(type.GetGenericArguments());

                    return GetPropertyTypeString(implementationType);
                }
                throw new NotSupportedException(string.Format("Type '{0}' is not supported.", type.FullName));
            }

            public static string GetPropertyTypeString(Type type)
            {
                // Produces a C# spelling of the type name, since FullName of a generic is not
                // valid source. For example, Dictionary<string, int> becomes
                // "System.Collections.Generic.Dictionary<System.String, System.Int32>". The
                // backtick arity suffix is cut off and the arguments are formatted recursively.
                string result;
                if (type.IsGenericType)
                {
                    StringBuilder builder = new StringBuilder();
                    Type genType = type.GetGenericTypeDefinition();
                    builder.Append(genType.FullName.Remove(genType.FullName.IndexOf('`')));
                    builder.Append("<");

                    Type[] genArgs = type.GetGenericArguments();
                    for (int i = 0; i < genArgs.Length; ++i)
                    {
                        Type genArg = genArgs[i];
                        builder.Append(GetPropertyTypeString(genArg));
                        if (i < genArgs.Length - 1)
                        {
                            builder.Append(", ");
                        }
                    }

                    builder.Append(">");
                    result = builder.ToString();
                }
                else
                {
                    result = type.FullName;
                }

                return result;
            }

            private static string Replace(string str, params string[] values)
            {
                for (int index = 0; index < values.Length; ++index)
                {
                    // Placeholders are replaced in index order, so "{0}" receives values[0], "{1}"
                    // receives values[1], and so on.
                    str = str.Replace("{" + index + "}", values[index]);
                }
                return str;
            }
        }
        #endregion EntityTypeInfo

        #endregion

        #region Compile

        /// <summary>
        /// Compiles all pending types in one compiler run, so registering many types costs a single
        /// compilation at the first request. Entries that already have a class are skipped in both
        /// loops.
        /// </summary>
        private static void GenerateTypes()
        {
            Stopwatch sw = Stopwatch.StartNew();

            HashSet<Assembly> assemblyReferences = new HashSet<Assembly>();
            List<string> sources = new List<string>();
            foreach (EntityTypeInfo info in EntityTypeInfos.Values)
            {
                if (info.EntityClassType == null)
                {
                    sources.Add(info.GenerateSourceCode(assemblyReferences));
                }
            }
            // Only reached from GetEntityClassType when at least one entry is pending, so the
            // source array is not empty.
            Assembly assembly = Compile(sources.ToArray(), assemblyReferences);
            foreach (EntityTypeInfo info in EntityTypeInfos.Values)
            {
                if (info.EntityClassType == null)
                {
                    // The namespace prefix has to match the namespace emitted by
                    // Templates.Namespace. If it does not, GetType returns null and the entry
                    // stays pending.
                    Type type = assembly.GetType("torneTec.Common.DataFramework.DataKernelInMemory.Generated." + info.EntityClassTypeName);
                    info.EntityClassType = type;
                }
            }
            sw.Stop();
        }

        private static Assembly Compile(string[] sources, HashSet<Assembly> assemblyReferences)
        {
            // Fixed references are added alongside the property-type assemblies collected during
            // generation. The HashSet drops duplicates.
            assemblyReferences.Add(Assembly.Load("mscorlib.dll"));
            assemblyReferences.Add(SystemCoreAssembly);
            assemblyReferences.Add(BasicDataStructureInterfacesAssembly);
            assemblyReferences.Add(BasicDataStructuresAssembly);
            assemblyReferences.Add(AccessInterfaceAssembly);
            assemblyReferences.Add(AccessHelpersAssembly);
            assemblyReferences.Add(DataKernelBaseAssembly);

            // Generated code refers to types in this assembly, such as EntityBase and the
            // transactioned collections, so the assembly references itself.
            assemblyReferences.Add(Assembly.GetExecutingAssembly());

            //prepare and compile source
            CodeDomProvider provider = new CSharpCodeProvider(new Dictionary<string, string>
            {
                /*use latest cSharp Compiler version available*/
                {"CompilerVersion", "v4.0"}
            });

            CompilerParameters param = new CompilerParameters();
            param.GenerateInMemory = true;
            param.GenerateExecutable = false;

            foreach (Assembly assembly in assemblyReferences)
            {
                // References are passed as file paths, so every assembly in the set must have been
                // loaded from disk.
                param.ReferencedAssemblies.Add(assembly.Location);
            }

            //compile the dynamically generated source
            string compilerSettings = "/define:{0}";
            string validatorSettings = string.Empty;

            validatorSettings += "SAFE_READ;";
            validatorSettings += "SAFE_WRITE;";
            validatorSettings += "UNDOREDO;";

            // Yields "/define:SAFE_READ;SAFE_WRITE;UNDOREDO". The trailing ';' is trimmed, so
            // these symbols are defined for conditional code in the generated source.
            param.CompilerOptions = string.Format(compilerSettings, validatorSettings.TrimEnd(';'));

            CompilerResults results = provider.CompileAssemblyFromSource(param, sources);
            // Warnings also appear in Errors but do not prevent a compiled assembly.
            if (results.Errors.HasErrors) // error while compiling
            {
                // All compiler messages, warnings included, are joined into the exception text so
                // a failing template or property type can be diagnosed.
                throw new InvalidOperationException(string.Join(Environment.NewLine,
                    results.Errors.Cast<CompilerError>().Select(e => e.ToString())));
            }

            return results.CompiledAssembly;
        }

        #endregion Compile

        #region IDataAccessor<T> and CreateEntity
        /// <summary>
        /// Returns null for an unregistered name and version. A registered entry without a class
        /// triggers a compilation of every pending entry, not just this one.
        /// </summary>
        internal static Type GetEntityClassType(string name, double version)
        {
            Pair<string, double> key = new Pair<string, double>(name, version);
            EntityTypeInfo info;
            if (EntityTypeInfos.TryGetValue(key, out info))
            {
                if (info.EntityClassType == null)
                {
                    GenerateTypes();
                }

                return info.EntityClassType;
            }

            return null;
        }

        internal static Func<long, EntityBase> GetCreateFunc(Type entityClassType)
        {
            // Binds to a static "Create" method taking a long and returning EntityBase.
            // CreateDelegate throws if the method is missing or its signature differs.
            var methodInfo = entityClassType.GetMethod("Create");
            return (Func<long, EntityBase>)Delegate.CreateDelegate(typeof(Func<long, EntityBase>), methodInfo);
        }

        internal static Func<long, EntityBase, EntityBase, EntityBase> GetCopyFunc(Type entityClassType)
        {
            // Same scheme as GetCreateFunc, for a static "Copy" method with three parameters.
            var methodInfo = entityClassType.GetMethod("Copy");
            return (Func<long, EntityBase, EntityBase, EntityBase>)Delegate.CreateDelegate(typeof(Func<long, EntityBase, EntityBase, EntityBase>), methodInfo);
        }

        internal static IKernelDataAccessor CreateDataAccessor(DataKernel kernel, EntityType entityType, Type entityClassType, string propertyName, Type propertyType)
        {
            // The accessor is a nested type named after the property, for example "NameAccessor"
            // for a property "Name". It is instantiated with the kernel and entity type as
            // constructor arguments.
            return (IKernelDataAccessor)Activator.CreateInstance(entityClassType.GetNestedType(propertyName + "Accessor"), kernel, entityType);
        }
        #endregion

        /// <summary>
        /// Calls are removed at compile time unless VERIFY is defined. When active, it throws on
        /// the first property name that appears twice.
        /// </summary>
        [Conditional("VERIFY")]
        private static void EnsureUniqueProperties(string typeName, double version, IEnumerable<Pair<string, Type>> propIds)
        {
            HashSet<string> propertyIdChecker = new HashSet<string>();
            foreach (string propId in propIds.Select(propId => propId.First))
            {
                if (!propertyIdChecker.Add(propId))
                {
                    throw new AccessException("Ambiguous definition of Property '{0}' for EntityType '{1}' (version {2}).", propId, typeName, version);
                }
            }
        }

        /// <summary>
        /// Replaces the registry rather than clearing it. Types already compiled stay loaded in the
        /// process, but a later registration of the same name and version is compiled again on its
        /// next request.
        /// </summary>
        public static void Reset()
        {
            EntityTypeInfos = new Dictionary<Pair<string, double>, EntityTypeInfo>();
        }
    }
}
