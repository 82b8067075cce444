/*
 * Loads a named assembly into its own AppDomain and calls static methods of a fixed wrapper type
 * in it by reflection. LoadAssembly builds the domain from the current domain's settings and
 * returns a MarshalByRefObject proxy living there. The proxy loads the assembly on first use.
 * Dispose unloads the domain, so LoadAssembly must come first.
 */
namespace torneTec.Common.XILAPIAccess.Helper
{
    using System;
    using System.Reflection;
    using System.Security.Policy;
    using torneTec.Common.XILAPIAccess.Messages;
    using torneTec.Common.XILAPIAccess.Wrapper;
    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    internal class AssemblyLoader : IDisposable
    {
        /// <summary>
        /// Shared by all loaders, so domains get distinct names such as XILAPIMAPort_0, then
        /// XILAPIMAPort_1.
        /// </summary>
        private static int i = 0;
        /// <summary>
        /// Holds only the most recent domain; a second LoadAssembly call replaces it, and Dispose
        /// unloads just that one.
        /// </summary>
        private AppDomain appDomain;

        public void Dispose()
        {
            AppDomain.Unload(this.appDomain);
        }

        public Proxy LoadAssembly(string assamblyName)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            setup.ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            setup.LoaderOptimization = LoaderOptimization.MultiDomainHost;
            Evidence evidence = AppDomain.CurrentDomain.Evidence;
            this.appDomain = AppDomain.CreateDomain("XILAPIMAPort_" + i++, evidence, setup);
            // Because Proxy derives from MarshalByRefObject, a transparent proxy is returned and
            // its methods execute inside the new domain.
            Proxy proxy = (Proxy)this.appDomain.CreateInstanceAndUnwrap(typeof(Proxy).Assembly.FullName, typeof(Proxy).FullName);
            // Only records the name; the assembly loads later in GetMAPortType.
            proxy.AssemblyName = assamblyName;
            return proxy;
        }

        public class Proxy : MarshalByRefObject
        {
            private Assembly assembly;

            public string AssemblyName { get; set; }

            public IMAPortWrapper CreateInstance(IAPIInfo apiInfo, MessageHandlerWrapper messageHandlerWrapper)
            {
                IMAPortWrapper result = null;
                Type type = this.GetMAPortType();
                if (type != null)
                {
                    // Invoked with a null target, so it must be a public static method with
                    // exactly these parameter types.
                    var method = type.GetMethod("CreateInstance", new Type[] {
                        typeof(IAPIInfo), typeof(MessageHandlerWrapper)
                    });
                    if (method != null)
                    {
                        object obj = method.Invoke(null, new object[] { apiInfo, messageHandlerWrapper });
                        if (obj != null)
                        {
                            result = obj as IMAPortWrapper;
                        }
                    }
                }
                // A missing type or method, a null return or a result that is not an
                // IMAPortWrapper all end here.
                if (result == null) throw new NullReferenceException();
                return result;
            }
            
            public bool ImplementMAPort(IAPIInfo apiInfo)
            {
                bool result = false;
                Type type = this.GetMAPortType();
                var method = type.GetMethod("ImplementMAPort", new Type[] {
                    typeof(IAPIInfo)
                });
                // Returns false when no matching static method exists.
                if (method != null)
                {
                    result = (bool)method.Invoke(null, new object[] { apiInfo });
                }
                return result;
            }

            private Type GetMAPortType()
            {
                // Caches the loaded assembly so later calls reuse it.
                if (this.assembly == null)
                {
                    assembly = Assembly.Load(this.AssemblyName);
                }

                // Yields null when the assembly has no such type.
                Type type = this.assembly.GetType("torneTec.Common.XILAPIAccess.Wrapper.XIL.MAPortWrapper");

                return type;
            }
        }
    }
}
