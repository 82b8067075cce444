using System;
using System.Linq;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces.TypeFactories
{
    /// <summary>
    /// Creates objects from type names: a type of a named assembly, or an assembly-qualified one,
    /// also found among the loaded assemblies by its full name.
    /// </summary>
    public static class Factory
    {
        public static T CreateObjectFromAssembly<T>(string typeName, string assemblyName, bool throwOnError, params object[] ctorParams)
        {
            return CreateObjectQualified<T>(string.IsNullOrEmpty(assemblyName) ? typeName : typeName + ", " + assemblyName, throwOnError, ctorParams);
        }

        public static T CreateObjectQualified<T>(string qualifiedName, bool throwOnError, params object[] ctorParams)
        {
            try
            {
                var typeName = qualifiedName.Split(',')[0].Trim();
                var type = Type.GetType(qualifiedName, false)
                    ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null)
                    ?? Type.GetType(qualifiedName, true);
                return (T)Activator.CreateInstance(type, ctorParams ?? new object[0]);
            }
            catch (Exception) when (!throwOnError)
            {
                return default(T);
            }
        }
    }
}
