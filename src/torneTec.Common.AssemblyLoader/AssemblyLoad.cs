using System;
using System.IO;
using System.Reflection;

namespace torneTec.Common.AssemblyLoader
{
    /// <summary>Finds types by name in the loaded assemblies and in the assemblies of a folder.</summary>
    public static class AssemblyLoad
    {
        /// <summary>
        /// The type of the full name, looked up in every loaded assembly, then in the .dll and .exe
        /// files of baseDir (null: the folder of this assembly); null when none holds it.
        /// </summary>
        public static Type GetType(string typeName, string baseDir)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(typeName, false);
                if (type != null)
                {
                    return type;
                }
            }

            string dir = baseDir ?? Path.GetDirectoryName(typeof(AssemblyLoad).Assembly.Location);
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext != ".dll" && ext != ".exe")
                {
                    continue;
                }
                try
                {
                    Type type = Assembly.LoadFrom(file).GetType(typeName, false);
                    if (type != null)
                    {
                        return type;
                    }
                }
                catch (BadImageFormatException)
                {
                }
                catch (FileLoadException)
                {
                }
            }
            return null;
        }
    }
}
