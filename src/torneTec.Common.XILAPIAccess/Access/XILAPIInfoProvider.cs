/*
 * Finds the XIL API MAPort implementations available on this machine and keeps the list of them. A
 * single, lazily created instance searches the standard manifest folder under the common
 * application data folder, the testbench search directories, and directories from extensions.
 * Every file there with an extension that ends in imf is read as XML, and each
 * NetTestbenchImplementation node becomes an API info. That info is kept only if it is supported,
 * has version 2.0.1 or 2.1.0, has a wrapper assembly that reports an MAPort, and has an identifier
 * not found before. Results of each step are collected as child messages and shown as one message
 * tree at the end of a search.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using torneTec.Common.MessageHandler;
using torneTec.Common.XILAPIAccess.Helper;
using torneTec.Common.XILAPIAccess.Messages;
using torneTec.Common.XILAPIAccess.ServiceProvider;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
using torneTec.Common.XILAPIServices;

namespace torneTec.Common.XILAPIAccess.Access
{
    using Exception = System.Exception;
    using AssemblyLoader = torneTec.Common.XILAPIAccess.Helper.AssemblyLoader;

    public class XILAPIInfoProvider
    {
        #region Members

        private readonly MessageHandlerWrapper messageHandlerWrapper;
        private readonly TestbenchSearchDirectories testbenchSearchDirectories;

        /// <summary>
        /// Filled by searches and never cleared here, so entries from earlier searches stay in it.
        /// </summary>
        private readonly List<IAPIInfo> apiInfos = new List<IAPIInfo>();
        /// <summary>
        /// The single instance, created and first searched by GetInstance.
        /// </summary>
        private static XILAPIInfoProvider xilapiInfoProvider;

        private const string MessageHandlerName = "XIL API MAPort";

        #endregion Members

        #region Constructors

        private XILAPIInfoProvider()
        {
            messageHandlerWrapper = new MessageHandlerWrapper(() => { return MessageHandlerName; });
            // The search directories get this instance so that changes to them start a new search
            // here.
            testbenchSearchDirectories = new TestbenchSearchDirectories(this, messageHandlerWrapper);
        }

        #endregion Constructors

        #region Properties

        public List<IAPIInfo> ApiInfos
        {
            get { return apiInfos; }
        }

        public TestbenchSearchDirectories TestbenchSearchDirectories
        {
            get { return testbenchSearchDirectories; }
        }

        public static bool ExistInstance
        {
            get { return xilapiInfoProvider != null; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The first call creates the instance and runs the first search before returning it, so
        /// callers always receive a list that has been searched once.
        /// </summary>
        public static XILAPIInfoProvider GetInstance()
        {
            if (xilapiInfoProvider == null)
            {
                xilapiInfoProvider = new XILAPIInfoProvider();
                xilapiInfoProvider.SearchMAPortImplementations();
                return xilapiInfoProvider;
            }
            else
            {
                return xilapiInfoProvider;
            }
        }

        /// <summary>
        /// Runs one full search: standard path, then the testbench directories in list order, then
        /// directories from extensions. Since apiInfos is kept between searches, an implementation
        /// found again is reported as a duplicate and not added a second time.
        /// </summary>
        internal void SearchMAPortImplementations()
        {
            using (var configurationReader = new ConfigurationReader(messageHandlerWrapper))
            {
                SearchMAPortImplementationsInDirectory(GetImfStandardPath(), configurationReader);

                foreach (var dir in testbenchSearchDirectories.AsList)
                {
                    SearchMAPortImplementationsInDirectory(dir, configurationReader);
                }

                SearchMAPortImplementationsFromExtensions(configurationReader);
            }

            // The message that no implementation was found is added only when the list is still
            // empty after all sources.
            if (apiInfos.Count == 0)
            {
                var noFound = new IDS_NO_XIL_API_IMPLEMENTATION_FOUND();
                messageHandlerWrapper.AddChildMessage(noFound);
            }

            var cxam = new IDS_CHECK_XIL_API_MAPORT_IMPLEMENTATIONS();
            messageHandlerWrapper.ShowMessageTree(cxam);
        }

        private void AddAPIInfoIfSupported(FileInfo fileInfo, string testbenchManifestFolder, ConfigurationReader configurationReader)
        {
            XmlTextReader textReader = null;
            try
            {
                if (!fileInfo.Exists)
                {
                    throw new Exception(string.Format(Resource.XILAPIInfoProvider_AddAPIInfoIfSupported_IMF_file__0__not_found_, fileInfo.Name));
                }

                var document = new XmlDocument();
                textReader = new XmlTextReader(fileInfo.FullName);
                // With no resolver, external references in the manifest are not loaded while the
                // document is parsed.
                textReader.XmlResolver = null;
                document.Load(textReader);
                var nodesImlementations = document.GetElementsByTagName("NetTestbenchImplementation");

                foreach (XmlNode implementation in nodesImlementations)
                {
                    // Each implementation node has its own try, so a bad node is reported and the
                    // other nodes in the same file are still read.
                    try
                    {
                        var apiInfo = CreateAPIInfoFromXMLNode(implementation, testbenchManifestFolder, configurationReader);

                        if (CheckMAPortIsImplementedAndVersionsAreSupported(apiInfo))
                        {
                            // The first info with a given MAPort identifier wins; later ones are
                            // reported with the file they came from.
                            if (apiInfos.Any(item => item.MAPortIdentifier.Equals(apiInfo.MAPortIdentifier)))
                            {
                                var dmfi = new IDS_DUPLICATE_MAPORT_FOUND(apiInfo.MAPortIdentifier.ToString(), fileInfo.FullName);
                                messageHandlerWrapper.ShowMessage(dmfi);
                            }
                            else
                            {
                                apiInfos.Add(apiInfo);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        var rxim2 = new IDS_READ_XIL_API_MANIFEST(fileInfo.FullName, e.Message);
                        messageHandlerWrapper.AddChildMessage(rxim2);
                    }
                }
            }
            catch (Exception e)
            {
                var rxim = new IDS_READ_XIL_API_MANIFEST(fileInfo.FullName, e.Message);
                messageHandlerWrapper.AddChildMessage(rxim);
            }
            finally
            {
                textReader?.Close();
            }
        }

        /// <summary>
        /// Returns true only for a non-null, supported info with version 2.0.1 or 2.1.0 whose
        /// wrapper assembly reports an MAPort. Every other case adds a message and returns false.
        /// </summary>
        private bool CheckMAPortIsImplementedAndVersionsAreSupported(IAPIInfo apiInfo)
        {
            var mapImplemented = false;
            if (apiInfo != null)
            {
                if (!apiInfo.Supported)
                {
                    var xas = new IDS_XIL_API_NOT_SUPPORTED(apiInfo.ToString());
                    messageHandlerWrapper.AddChildMessage(xas);
                }
                else
                {
                    var xilVersion = apiInfo.MAPortIdentifier.Version;
                    if (xilVersion == "2.0.1" || xilVersion == "2.1.0")
                    {
                        mapImplemented = CheckXilApiImplementMAport(apiInfo);
                    }
                    else
                    {
                        var xnsifrfxil = new IDS_XIL_API_NOT_SUPPORTEDIMPLEMENTATION_FOUND(apiInfo.ToString(), apiInfo.MAPortIdentifier.Version, "2.0.1 and 2.1.0");
                        messageHandlerWrapper.AddChildMessage(xnsifrfxil);
                    }
                }
            }

            return mapImplemented;
        }

        /// <summary>
        /// Loads the MAPort wrapper assembly chosen for the identifier and asks it whether the
        /// implementation provides an MAPort. The loader is disposed after the check. Every failure
        /// is turned into a message and a false result.
        /// </summary>
        private bool CheckXilApiImplementMAport(IAPIInfo apiInfo)
        {
            var mapImplemented = false;

            try
            {
                using (var loader = new AssemblyLoader())
                {
                    var assemblyName = MAPortFactory.GetMaPortWrapperAssemblyName(apiInfo.MAPortIdentifier);
                    var proxy = loader.LoadAssembly(assemblyName);

                    if (proxy.ImplementMAPort(apiInfo))
                    {
                        mapImplemented = true;
                        var xaif = new IDS_XIL_API_IMPLEMENTATION_FOUND(apiInfo.ToString());
                        messageHandlerWrapper.AddChildMessage(xaif);
                    }
                    else
                    {
                        var xaifnmp = new IDS_XIL_API_IMPLEMENTATION_FOUND_NO_MAPORT(apiInfo.ToString());
                        messageHandlerWrapper.AddChildMessage(xaifnmp);
                    }
                }
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // Errors thrown inside a reflected call arrive wrapped, so the message of the
                // innermost exception is used.
                var cmi = new IDS_CHECK_MAPORT_IMPLEMENTATIONS(apiInfo.ToString(), e.GetBaseException().Message);
                messageHandlerWrapper.AddChildMessage(cmi);
            }
            catch (Exception e)
            {
                var cmii = new IDS_CHECK_MAPORT_IMPLEMENTATIONS(apiInfo.ToString(), e.Message);
                messageHandlerWrapper.AddChildMessage(cmii);
            }

            return mapImplemented;
        }

        /// <summary>
        /// Turns the manifest node into MAPort info and then into an API info using the
        /// configuration reader and the manifest's folder.
        /// </summary>
        private IAPIInfo CreateAPIInfoFromXMLNode(XmlNode node, string testbenchManifestFolder, ConfigurationReader configurationReader)
        {
            var mapInfo = IMFReader.CreateMAPortInfo(node);
            return ApiInfo.CreateInstance(configurationReader, testbenchManifestFolder, mapInfo);
        }

        private string GetImfStandardPath()
        {
            var imfPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // Builds the standard manifest folder ASAM\XIL\Implementation under the common
            // application data folder.
            imfPath = Path.Combine(imfPath, "ASAM", "XIL", "Implementation");
            return imfPath;
        }

        /// <summary>
        /// Searches directories given by an IXILAPISearchPathService if one is registered. Without
        /// a service nothing happens, and any error is shown as a message rather than thrown.
        /// </summary>
        private void SearchMAPortImplementationsFromExtensions(ConfigurationReader configurationReader)
        {
            try
            {
                var xilapiSearchPathService = ServiceProviderHelper.GetService<IXILAPISearchPathService>();

                if (xilapiSearchPathService != null)
                {
                    var searchPathes = xilapiSearchPathService.GetSearchPathesFromExtensions();
                    foreach (var dir in searchPathes)
                    {
                        SearchMAPortImplementationsInDirectory(dir, configurationReader);
                    }
                }
            }
            catch (Exception ex)
            {
                var sdfefe = new IDS_SEARCH_DIRECTORIES_FROM_EXTENSION_FAILED(ex.Message);
                messageHandlerWrapper.ShowMessage(sdfefe);
            }
        }

        /// <summary>
        /// A missing directory adds a no-implementation message and is skipped. Only files directly
        /// in the directory are looked at, not files in its subfolders.
        /// </summary>
        private void SearchMAPortImplementationsInDirectory(string directory, ConfigurationReader configurationReader)
        {
            var dirInfo = new DirectoryInfo(directory);

            if (!dirInfo.Exists)
            {
                var notFound = new IDS_NO_XIL_API_IMPLEMENTATION_FOUND();
                messageHandlerWrapper.AddChildMessage(notFound);
                return;
            }

            var files = dirInfo.GetFiles();
            // The Extension property includes the dot, and EndsWith is case-sensitive here, so
            // ".imf" matches and ".IMF" does not.
            foreach (var fileInfo in files.Where(fileInfo => fileInfo.Extension.EndsWith("imf")))
            {
                AddAPIInfoIfSupported(fileInfo, dirInfo.FullName, configurationReader);
            }
        }

        #endregion Methods
    }
}
