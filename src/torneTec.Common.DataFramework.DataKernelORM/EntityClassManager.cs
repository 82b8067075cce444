/*
 * Keeps a static registry of entity type descriptions, keyed by name and version, and turns them
 * into real .NET classes at runtime. The first time a compiled class is requested, C# source is
 * generated from text templates for every registered description that has no class yet. All that
 * source is compiled together into one in-memory assembly, and each resulting type is stored back
 * on its description. Callers then get factory delegates and nested per-property accessor types
 * from those compiled classes by reflection. Reset swaps out the shared registry.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.DataFramework.DataKernelBase;
using torneTec.Common.DataFramework.DataKernelBase.DataAccessors;
using torneTec.Common.DataFramework.DataKernelORM.Collections;
using torneTec.Common.DataFramework.DataKernelORM.Entities;
using torneTec.Common.DataFramework.DataKernelORM.Properties;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.DataAccessor;
using Microsoft.CSharp;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace torneTec.Common.DataFramework.DataKernelORM
{
	public static class EntityClassManager
	{
		/// <summary>
		/// Non-interface types are always accepted; an interface passes only if it, or its generic
		/// definition, is a key of SupportedInterfaceTypes.
		/// </summary>
		internal static bool SupportsType(Type type)
		{
			// Collection types are only supported with interface types, since we need Getter/Setter methods on them.
			// Therefore we can only support IList<T> and IDictionary<TKey, TValue> (or other user defined interfaces represented by those).
			// All other collection types (such as concrete classes or other assemblies) are not supported due to missing Getter/Setter methods on those types.
			if (type.IsInterface && !SupportsInterfaceType(type))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// An exact match is tried first, then the open definition: IList&lt;string&gt; fails the
		/// first lookup but matches through IList&lt;&gt;, while ICollection&lt;string&gt; matches
		/// neither.
		/// </summary>
		private static bool SupportsInterfaceType(Type type)
		{
			if (SupportedInterfaceTypes.ContainsKey(type) == true)
			{
				return true;
			}

			if (type.IsGenericType == true)
			{
				var definition = type.GetGenericTypeDefinition();

				if (SupportedInterfaceTypes.ContainsKey(definition))
				{
					return true;
				}
			}
			
			return false;
		}

		/// <summary>
		/// Resolved once when the class is initialised; Compile adds these assemblies as references
		/// so generated code can use their types.
		/// </summary>
		internal static readonly Assembly SystemCoreAssembly = Assembly.GetAssembly(typeof(Action));
		internal static readonly Assembly BasicDataStructureInterfacesAssembly = Assembly.GetAssembly(typeof(IProperty<,>));
		internal static readonly Assembly BasicDataStructuresAssembly = Assembly.GetAssembly(typeof(SimpleProperty<,>));
		internal static readonly Assembly FundamentalTypesAssembly = Assembly.GetAssembly(typeof(Bool3));
		internal static readonly Assembly AccessInterfaceAssembly = Assembly.GetAssembly(typeof(IDataAccessor<>));
		internal static readonly Assembly AccessHelpersAssembly = Assembly.GetAssembly(typeof(SimpleDataAccessor<>));
		internal static readonly Assembly DataKernelBaseAssembly = Assembly.GetAssembly(typeof(ConfigReader));

		/// <summary>
		/// Maps each supported collection interface (open generic) to the transactioned class that
		/// generated code instantiates for properties of that interface.
		/// </summary>
		private static Dictionary<Type, Type> SupportedInterfaceTypes = new Dictionary<Type, Type>
		{
			{ typeof(IList<>), typeof(TransactionedList<>) },
			{ typeof(IDictionary<,>), typeof(TransactionedDictionary<,>) }
		};

		/// <summary>
		/// Registry shared by all methods; descriptions are added here and gain their compiled type
		/// lazily in GenerateTypes.
		/// </summary>
		private static Dictionary<Pair<string, double>, EntityTypeInfo> EntityTypeInfos = new Dictionary<Pair<string, double>, EntityTypeInfo>();

		/// <summary>
		/// The first registration for a name/version pair wins; later calls with the same pair are
		/// ignored, even if their property lists differ.
		/// </summary>
		internal static void AddEntityTypeInformation(string name, double version, IEnumerable<Pair<string, Type>> properties)
		{
			var key = new Pair<string, double>(name, version);

			if (!EntityTypeInfos.ContainsKey(key))
			{
				EntityTypeInfos.Add(key, new EntityTypeInfo(name, version, properties));
			}
		}

		/// <summary>
		/// Returns null for an unregistered name/version; a registered entry without a type
		/// triggers one batch compile for all pending entries, not just this one.
		/// </summary>
		internal static Type GetEntityClassType(string name, double version)
		{
			var key = new Pair<string, double>(name, version);

			EntityTypeInfo info;

			if (EntityTypeInfos.TryGetValue(key, out info))
			{
				// If we don't already have an implementation type for this entity type
				// we need to compile it first.
				if (info.EntityClassType == null)
				{
					GenerateTypes();
				}
				
				return info.EntityClassType;
			}

			return null;
		}

		/// <summary>
		/// The generated class must expose a public method named Create whose signature fits
		/// Func&lt;long, EntityBase&gt;, otherwise delegate creation throws.
		/// </summary>
		internal static Func<long, EntityBase> GetCreateFunc(Type entityClassType)
		{
			return (Func<long, EntityBase>)Delegate.CreateDelegate(typeof(Func<long, EntityBase>), entityClassType.GetMethod("Create"));
		}

		internal static Func<long, EntityBase, EntityType, EntityBase> GetCopyFunc(Type entityClassType)
		{
			return (Func<long, EntityBase, EntityType, EntityBase>)Delegate.CreateDelegate(typeof(Func<long, EntityBase, EntityType, EntityBase>), entityClassType.GetMethod("Copy"));
		}

		/// <summary>
		/// Looks up a nested type named after the property plus "Accessor" (property "Title" gives
		/// "TitleAccessor") and calls its constructor with the kernel and entity type.
		/// </summary>
		internal static IKernelDataAccessor CreateDataAccessor(DataKernel kernel, EntityType entityType, Type entityClassType, string propertyName, Type propertyType)
		{
			return (IKernelDataAccessor)Activator.CreateInstance(
				entityClassType.GetNestedType(propertyName + "Accessor"),
				kernel,
				entityType);
		}

		private static void GenerateTypes()
		{
			var timer = Stopwatch.StartNew();

			// Both passes below read the same registry values, so the second pass sees exactly the
			// entries the first pass generated source for.
			var members = EntityTypeInfos.Values;

			var assemblyReferences = new HashSet<Assembly>();

			var sources = new List<string>();

			foreach (var info in members)
			{
				if (info.EntityClassType == null)
				{					
					var source = info.GenerateSourceCode(assemblyReferences);
					
					sources.Add(source);
				}
			}

			// All pending sources go into a single compilation, so one compile error fails the
			// whole batch and leaves every pending type unset.
			var assembly = Compile(sources.ToArray(), assemblyReferences);

			foreach(var info in members)
			{
				if (info.EntityClassType == null)
				{					
					// The lookup prefixes a namespace to EntityClassTypeName, so this name has to
					// agree with what Templates.Namespace and Templates.TypeDef produce.
					var type = assembly.GetType("torneTec.Common.DataFramework.DataKernelORM.Generated." + info.EntityClassTypeName);
					info.EntityClassType = type;
				}
			}

			timer.Stop();
		}

		[SuppressMessage("Microsoft.Security", "CA5127")]		
		private static Assembly Compile(string[] sources, HashSet<Assembly> assemblyReferences)
		{
			// These references are added to the caller's set, which already holds the assemblies
			// of every property type, and the HashSet drops duplicates.
			assemblyReferences.Add(Assembly.Load("mscorlib.dll"));
			assemblyReferences.Add(SystemCoreAssembly);
			assemblyReferences.Add(BasicDataStructureInterfacesAssembly);
			assemblyReferences.Add(BasicDataStructuresAssembly);
			assemblyReferences.Add(AccessInterfaceAssembly);
			assemblyReferences.Add(AccessHelpersAssembly);
			assemblyReferences.Add(DataKernelBaseAssembly);
			assemblyReferences.Add(Assembly.GetExecutingAssembly());
			var codeProvider = new CSharpCodeProvider(new Dictionary<string, string> { { "CompilerVersion", "v4.0" } });

			var parameters = new CompilerParameters();
			parameters.GenerateInMemory = true;
			parameters.GenerateExecutable = false;

			foreach (var reference in assemblyReferences)
			{
				// The compiler takes references as file paths, so each assembly is passed by its
				// Location.
				parameters.ReferencedAssemblies.Add(reference.Location);
			}

			var defineCompilerParameter = "/define:{0}";
			var defines = string.Empty;

			defines += "SAFE_READ;";	// DSCONFIGDEPLOY-2431: Loading a model should result in a Read-only state. 
			defines += "SAFE_WRITE;";	// DSCONFIGDEPLOY-2437: By default saving a model shall not be supported. Write clients shall have to opt-in for this behaviour.
			defines += "UNDOREDO;";		// DSCONFIGDEPLOY-2418: Use a transaction-based approach to Undo/Redo


			// The trailing semicolon is trimmed, giving "/define:SAFE_READ;SAFE_WRITE;UNDOREDO" as
			// the option string.
			parameters.CompilerOptions = string.Format(defineCompilerParameter, defines.TrimEnd(';')); 

			CompilerResults results = codeProvider.CompileAssemblyFromSource(parameters, sources);
			if (results.Errors.HasErrors)
			{
				// Every compiler error is joined into one exception message, one error per line.
				throw new InvalidOperationException(string.Join(Environment.NewLine, results.Errors.Cast<CompilerError>().Select(e => e.ToString())));
			}
			return results.CompiledAssembly;
		}

		/// <summary>
		/// Calls to this method are compiled in only when the VERIFY symbol is defined; it throws
		/// on the first property name that appears twice.
		/// </summary>
		[Conditional("VERIFY")]
		private static void EnsureUniqueProperties(string typeName, double version, IEnumerable<Pair<string, Type>> propIds)
		{
			var hashset = new HashSet<string>();

			foreach (var propId in propIds.Select(propId => propId.First))
			{
				if (hashset.Add(propId) == false)
				{
					throw new AccessException("Ambiguous definition of Property '{0}' for EntityType '{1}' (version {2}).", propId, typeName, version);
				}
			}
		}

		/// <summary>
		/// Registry lookups return null until descriptions are registered again; types already
		/// handed out keep working.
		/// </summary>
		public static void Reset()
		{
			EntityTypeInfos = new Dictionary<Pair<string, double>, EntityTypeInfo>();
		}

		/// <summary>
		/// Holds one entity description: its name, version, property name/type pairs and, once
		/// compiled, its generated class.
		/// </summary>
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
				// The properties are copied into a new list, so later changes to the caller's
				// sequence do not affect generation.
				this.properties = new List<Pair<string, Type>>(properties);
			}

			internal string Name => name;

			internal double Version => version;

			internal IEnumerable<Pair<string, Type>> PropertyInfos => properties;

			internal string EntityClassTypeName
			{
				get
				{
					// Underscores are doubled before dots become underscores, so "a_b" and "a.b"
					// map to "a__b" and "a_b". For example, "My_Model.Item" version 1.5 gives
					// "My__Model_Item_1__5".
					var builder = new StringBuilder(this.name);
					
					builder.Replace("_", "__");
					builder.Replace('.', '_');
					builder.Append('_');
					// Make sure the numeric string conversion is not inferred by the local culture / language settings.
					builder.Append(this.version.ToString(new NumberFormatInfo { NumberDecimalSeparator = "__" }));

					return builder.ToString();
				}
			}

			internal Type EntityClassType
			{
				get => entityClassType;
				// The type may be set only once; a second assignment of any non-null value throws.
				set
				{
					if (entityClassType != null)
					{
						throw new InvalidOperationException();
					}
					entityClassType = value;
				}
			}

			
			/// <summary>
			/// Builds one compilation unit for the entity. The single brace after the copy
			/// statements closes a block opened by the templates, because the final two braces
			/// close the type and the namespace.
			/// </summary>
			internal string GenerateSourceCode(HashSet<Assembly> assemblyReferences)
			{
				string entityClassTypeName = this.EntityClassTypeName;

				StringBuilder result = new StringBuilder();

				result.Append(Templates.Using);
				result.AppendLine(Templates.Namespace);
				result.AppendLine("{");
				result.AppendLine(Replace(Templates.TypeDef, entityClassTypeName));
				result.AppendLine("{");
				
				result.AppendLine(Replace(Templates.Create, entityClassTypeName));
				result.AppendLine(Replace(Templates.Copy, entityClassTypeName));
				result.AppendLine(Replace(Templates.Constructor, entityClassTypeName));
				result.AppendLine(Replace(Templates.CopyConstructor, entityClassTypeName));

				// Create CopyProperty
				foreach(var prop in properties)
				{
					result.AppendLine(GetCopyPropertyStatement(prop));
				}
				
				result.AppendLine("}");

				var loadPropsBuilder = new StringBuilder();
				var writePropsBuilder = new StringBuilder();

				// Counts the properties. Each write statement gets its index, and the final count
				// goes to the Write template, so three properties give indices 0 to 2 and a count
				// of 3.
				int i = 0;

				foreach(var prop in properties)
				{
					// The original name and its lowercase form fill different template
					// placeholders, so "Title" also yields "title".
					var propertyName = prop.First.ToLowerInvariant();
					
					if (prop.Second.IsInterface)
					{
						// Its a List or dictionary						
						var itemTypeString = GetPropertyTypeString(prop.Second);
						Type implementationType;
						var typeString = GetImplementationTypeString(prop.Second, out implementationType);

						result.AppendLine(
							Replace(Templates.Property,
							prop.First,
							propertyName,
							typeString));
						result.AppendLine(
							Replace(Templates.CollectionDataAccessor,
							entityClassTypeName, 
							prop.First,
							typeString,
							itemTypeString));

						loadPropsBuilder.AppendLine(Replace(Templates.LoadSetCollectionProperty,
							propertyName,
							itemTypeString,
							typeString,
							prop.First));
						writePropsBuilder.AppendLine(Replace(Templates.WriteGetCollectionProperty, i.ToString(CultureInfo.InvariantCulture), propertyName));
					}
					else
					{
						var typeString = GetPropertyTypeString(prop.Second);
						
						result.AppendLine(
							Replace(Templates.Property,
							prop.First,
							propertyName,
							typeString));
					
						result.AppendLine(Replace(Templates.DataAccessor, entityClassTypeName, prop.First, typeString));

						loadPropsBuilder.AppendLine(Replace(Templates.LoadSetProperty,
							propertyName,
							typeString));
					
						writePropsBuilder.AppendLine(Replace(Templates.WriteGetProperty, i.ToString(CultureInfo.InvariantCulture), propertyName));						
					}

					// The property type's assemblies, including those of generic arguments, are
					// collected so the compile step can reference them.
					AddAssemblyReferences(prop.Second, assemblyReferences);

					i++;
				}

				result.AppendLine(Templates.Load);
				result.AppendLine(loadPropsBuilder.ToString());
				result.AppendLine("}");

				result.Append(Replace(Templates.Write, i.ToString(CultureInfo.InvariantCulture)));
				result.AppendLine(writePropsBuilder.ToString());
				result.AppendLine(Templates.WriteEnd);

				result.AppendLine("}");
				result.AppendLine("}");

				return result.ToString();
			}

			private void AddAssemblyReferences(Type type, HashSet<Assembly> assemblyReferences)
			{
				// Recurses into generic arguments, so IDictionary<string, Foo> adds the assembly
				// of IDictionary<,>, the assembly of string and Foo's assembly.
				if (type.IsGenericType == true)
				{
					assemblyReferences.Add(type.GetGenericTypeDefinition().Assembly);
					foreach (var typeArugment in type.GetGenericArguments())
					{
						AddAssemblyReferences(typeArugment, assemblyReferences);
					}
				}
				else
				{
					assemblyReferences.Add(type.Assembly);
				}
			}

			/// <summary>
			/// Collection properties are copied by building a new transactioned wrapper around the
			/// other entity's collection, and a null collection stays null. Other properties use
			/// the default copy template.
			/// </summary>
			private static string GetCopyPropertyStatement(Pair<string, Type> property)
			{
				if (property.Second.IsInterface == true)
				{
					Type type;
					var implString = GetImplementationTypeString(property.Second, out type);
					return Replace(Templates.CopySpecialProperty, property.First, "other." + property.First + " != null ? new " + implString + "(\"" + property.First + "\", this, entityType, other." + property.First + ") : null");
				}
				else
				{
					return Replace(Templates.CopyDefaultProperty, property.First);
				}
			}

			/// <summary>
			/// A closed interface such as IList&lt;int&gt; misses the first lookup, then its
			/// definition maps to TransactionedList&lt;&gt; and is closed over int. Unsupported
			/// interfaces throw NotSupportedException.
			/// </summary>
			private static string GetImplementationTypeString(Type type, out Type implementationType)
			{
				if (EntityClassManager.SupportedInterfaceTypes.TryGetValue(type, out implementationType))
				{
					return implementationType.FullName;
				}
				else if (type.IsGenericType && EntityClassManager.SupportedInterfaceTypes.TryGetValue(type.GetGenericTypeDefinition(), out implementationType))
				{
					implementationType = implementationType.MakeGenericType(type.GetGenericArguments());
					return GetPropertyTypeString(implementationType);
				}

				throw new NotSupportedException(string.Format("Type '{0}' is not supported.", type.FullName));
			}

			/// <summary>
			/// Renders C# source syntax instead of the reflection name with its backtick suffix.
			/// IDictionary&lt;string, IList&lt;int&gt;&gt; becomes
			/// "System.Collections.Generic.IDictionary&lt;System.String,
			/// System.Collections.Generic.IList&lt;System.Int32&gt;&gt;".
			/// </summary>
			public static string GetPropertyTypeString(Type type)
			{
				if (type.IsGenericType == true)
				{
					var sb = new StringBuilder();
					var genericDefinition = type.GetGenericTypeDefinition();
					
					sb.Append(genericDefinition.FullName.Remove(genericDefinition.FullName.IndexOf('`')));
					sb.Append("<");

					var typeArguments = type.GetGenericArguments();
					for (int i = 0; i < typeArguments.Length; i++)
					{
						var arg = typeArguments[i];

						sb.Append(GetPropertyTypeString(arg));

						if (i < typeArguments.Length - 1)
						{
							sb.Append(", ");
						}
					}

					sb.Append(">");

					return sb.ToString();
				}
				else
				{
					return type.FullName;
				}
			}

			/// <summary>
			/// Replaces the positional placeholders "{0}", "{1}" and so on in order with the given
			/// values; placeholders without a matching value are left as they are.
			/// </summary>
			private static string Replace(string str, params string[] values)
			{
				for (int i = 0; i < values.Length; i++)
				{
					str = str.Replace("{" + i + "}", values[i]);
				}

				return str;
			}
		}
	}
}
