namespace torneTec.Common.XILAPIAccess.Wrapper
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Xml.Schema;

    using torneTec.Common.Configuration;
    using torneTec.Common.MessageHandler;
    using torneTec.Common.XILAPIAccess.Messages;
    using torneTec.Common.XILAPIAccess.ServiceProvider;
    using torneTec.Common.XILAPIInterfaces.Enums;

    /// <summary>
    /// Provides support for reading xil-api configuration xml files.
    /// </summary>
    public class ConfigurationReader : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReader"/> class.
        /// </summary>
        /// <param name="messageHandlerWrapper">The message handler wrapper.</param>
        public ConfigurationReader(MessageHandlerWrapper messageHandlerWrapper)
        {
            this.messageHandlerWrapper = messageHandlerWrapper;
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets the API information from a configuration file, if available.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        public void InitApiInfo(ApiInfo apiInfo)
        {
            // The first directory that yields a matching configuration wins. Later directories are
            // still enumerated but not parsed, so the order from GetConfigPaths sets the priority.
            bool supported = false;

            foreach (string path in this.GetConfigPaths())
            {
                if (!supported)
                {
                    // An exception from one directory is reported and the next directory is still
                    // tried. One unreadable folder does not stop the search.
                    try
                    {
                        supported = this.InitApiInfo(apiInfo, path);
                    }
                    catch (Exception exception)
                    {
                        IDS_XIL_API_CONFIG_ERROR_ANALYZE_FILES_ON_PATH message =
                            new IDS_XIL_API_CONFIG_ERROR_ANALYZE_FILES_ON_PATH(path, exception.Message);
                        this.messageHandlerWrapper.ShowMessage(message);
                    }
                }
            }

            // The built-in resource is used only when no file in any directory matched. It is the
            // only caller passing defaultConfiguration = true, which enables the fallbacks to a
            // version-only node and then to an attribute-less node.
            if (!supported)
            {
                try
                {
                    // The built-in document goes through neither Validate nor CheckVersion, unlike
                    // files on disk.
                    XmlDocument document = this.CreateXMLDocumentFromString(Resource.DS_XIL_API_MAPort_Config);

                    if (document != null)
                    {
                        this.InitApiInfo(apiInfo, document, true);
                    }
                }
                catch (Exception exception)
                {
                    IDS_LOAD_XIL_API_CONFIG_XML_FAILED_DEFAULT message =
                        new IDS_LOAD_XIL_API_CONFIG_XML_FAILED_DEFAULT(exception.Message);
                    this.messageHandlerWrapper.ShowMessage(message);
                }
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and
        /// unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls are ignored.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Only the reader of the most recently loaded file is still held here. Earlier
                // readers are closed in CreateXMLDocument when the next file is opened.
                if (this.xmlReader != null)
                {
                    this.xmlReader.Close();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Converts the string based API name to the corresponding APICall enumeration member.
        /// </summary>
        /// <param name="nameText">The name text.</param>
        /// <param name="apiCall">The extracted API call.</param>
        /// <returns><c>true</c>, if the name is valid and could be converted.</returns>
        private static bool ConvertApiCallNameString(string nameText, out APICall apiCall)
        {
            // Matching ignores case. Enum.TryParse also accepts numeric text such as "3".
            // APICallCount serves as the "no call" value when parsing fails.
            if (Enum.TryParse<APICall>(nameText, true, out apiCall))
            {
                return true;
            }

            apiCall = APICall.APICallCount;
            return false;
        }

        /// <summary>
        /// Converts the string representation of the synchronization type to the corresponding enumeration member.
        /// </summary>
        /// <param name="syncTypeText">The sync type text.</param>
        /// <param name="synchronizationType">The synchronization type enumeration member.</param>
        /// <returns><c>true</c>, if the type is valid  and could be converted.</returns>
        private static bool ConvertSyncTypeString(string syncTypeText, out SynchronizationType synchronizationType)
        {
            if (Enum.TryParse<SynchronizationType>(syncTypeText, true, out synchronizationType))
            {
                return true;
            }

            // Undefined is the result on failure. The caller only uses it when the method returns
            // true.
            synchronizationType = SynchronizationType.Undefined;
            return false;
        }

        /// <summary>
        /// Extracts a boolean value from the xml document.
        /// </summary>
        /// <param name="node">The parent xml node.</param>
        /// <param name="element">The property name.</param>
        /// <param name="result">The boolean value, if contained in the xml document.</param>
        /// <returns><c>true</c>, if the boolean value could be extracted from the xml document;
        /// otherwise <c>false</c>.</returns>
        private static bool ExtractBool(XmlNode node, string element, out bool result)
        {
            XmlNode element1 = node.SelectSingleNode(element);
            result = false;
            if (element1 != null)
            {
                string value = element1.InnerText;

                // "1" and "0" are accepted besides "true"/"false" in any case. Any other text,
                // such as "yes", returns false, so the caller keeps the property's current value.
                switch (value)
                {
                    case "1":
                        result = true;
                        return true;
                    case "0":
                        result = false;
                        return true;
                    default:
                        if (bool.TryParse(value, out result))
                        {
                            return true;
                        }

                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Extracts the integer value from the xml document.
        /// </summary>
        /// <param name="node">The parent xml node.</param>
        /// <param name="element">The property name.</param>
        /// <param name="result">The integer value, if contained in the xml document..</param>
        /// <returns><c>true</c>, if the integer value could be extracted from the xml document;
        /// otherwise <c>false</c>.</returns>
        private static bool ExtractInt(XmlNode node, string element, out int result)
        {
            XmlNode element1 = node.SelectSingleNode(element);
            // -1 is only a placeholder. A missing or non-numeric element returns false and the
            // caller ignores the result.
            result = -1;

            if (element1 != null)
            {
                string value = element1.InnerText;
                if (int.TryParse(value, out result))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Extracts the string value from the xml document.
        /// </summary>
        /// <param name="node">The parent xml node.</param>
        /// <param name="element">The property name.</param>
        /// <param name="result">The string value, if contained in the xml document.</param>
        /// <returns><c>true</c>, if the string value could be extracted from the xml document;
        /// otherwise <c>false</c>.</returns>
        private static bool ExtractString(XmlNode node, string element, out string result)
        {
            XmlNode element1 = node.SelectSingleNode(element);
            // An empty element is treated like a missing one. A configuration therefore cannot set
            // a string property to empty.
            result = string.Empty;

            if (element1 != null)
            {
                result = element1.InnerText;
                if (!string.IsNullOrEmpty(result))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks the version configuration file version.
        /// </summary>
        /// <param name="xmlDocument">The xml document.</param>
        /// <param name="fullFilePath">The full file path.</param>
        /// <returns><c>true</c>, if the version could verified.</returns>
        private bool CheckVersion(XmlDocument xmlDocument, string fullFilePath)
        {
            // Only the first Configuration element is checked. A document without any
            // Configuration element passes the check.
            XmlNodeList data = xmlDocument.GetElementsByTagName(ElementConfiguration);
            if (data.Count > 0)
            {
                XmlNode gui = data.Item(0);
                XmlAttribute guiNameAttribute = gui.Attributes[AttributeVersion];
                string name = string.Empty;
                if (guiNameAttribute != null)
                {
                    name = guiNameAttribute.InnerText;
                }

                // This is an exact string comparison, so "1.10" or "1.1.0" are rejected just like
                // "2.0".
                if (name != "1.1")
                {
                    BaseMessage message;
                    // A missing or empty version attribute gets its own message naming only the
                    // file.
                    if (string.IsNullOrEmpty(name))
                    {
                        message = new IDS_NOT_SUPPORTED_CONFIGURATION_VERSION_DEFINED(fullFilePath);
                    }
                    else
                    {
                        message = new IDS_NOT_SUPPORTED_CONFIGURATION_VERSION(name, fullFilePath);
                    }

                    this.messageHandlerWrapper.ShowMessage(message);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Creates the xml document.
        /// </summary>
        /// <param name="file">The file name with a path specification.</param>
        /// <returns>Returns the XML document if data could be read.</returns>
        private XmlDocument CreateXMLDocument(string file)
        {
            XmlDocument document = null;
            try
            {
                // A missing file returns null without any message. Only load exceptions are
                // reported.
                if (File.Exists(file))
                {
                    document = new XmlDocument();
                    // The previous file's reader stays open after Load until the next file is read
                    // or the object is disposed.
                    if (this.xmlReader != null)
                    {
                        this.xmlReader.Close();
                    }

                    // With no resolver, external entities and DTD references in the file are not
                    // fetched.
                    this.xmlReader = new XmlTextReader(file) { XmlResolver = null };
                    document.Load(this.xmlReader);
                }
            }
            catch (Exception exception)
            {
                IDS_LOAD_XIL_API_CONFIG_XML_FAILED2 message =
                    new IDS_LOAD_XIL_API_CONFIG_XML_FAILED2(file, exception.Message);
                this.messageHandlerWrapper.ShowMessage(message);
            }

            return document;
        }

        /// <summary>
        /// Creates the XML document from the string.
        /// </summary>
        /// <param name="text">The string with the XML configuration.</param>
        /// <returns>Returns the Xml document if could be read.</returns>
        private XmlDocument CreateXMLDocumentFromString(string text)
        {
            XmlDocument document = null;
            try
            {
                document = new XmlDocument();
                StringReader reader = new StringReader(text);
                document.Load(reader);
            }
            catch (Exception exception)
            {
                IDS_LOAD_XIL_API_CONFIG_XML_FAILED_DEFAULT message =
                    new IDS_LOAD_XIL_API_CONFIG_XML_FAILED_DEFAULT(exception.Message);
                this.messageHandlerWrapper.ShowMessage(message);
            }

            return document;
        }

        /// <summary>
        /// Extracts the related file behavior information from the document.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <param name="node">The description node.</param>
        private void ExtractRelatedFileBehavior(ApiInfo apiInfo, XmlNode node)
        {
            XmlNode element1 = node.SelectSingleNode("RelatedFileBehavior");
            if (element1 != null)
            {
                XmlNode supportedNode = element1.SelectSingleNode("SupportedBehaviors");
                if (supportedNode != null)
                {
                    // The supported list is replaced, not merged. Unknown behaviour names are
                    // dropped silently, and an empty SupportedBehaviors element yields an empty
                    // list.
                    IList<RelatedFileBehavior> supported = new List<RelatedFileBehavior>();
                    XmlNodeList supportedBehaviors = supportedNode.SelectNodes("Behavior");
                    foreach (XmlNode behaviorNode in supportedBehaviors)
                    {
                        string text = behaviorNode.InnerText;
                        RelatedFileBehavior relatedFileBehavior;
                        if (Enum.TryParse<RelatedFileBehavior>(text, true, out relatedFileBehavior))
                        {
                            supported.Add(relatedFileBehavior);
                        }
                    }

                    apiInfo.SupportedRelatedFileBehaviors = supported;
                }

                // The default is taken as written. It is not checked against the supported list.
                XmlNode defaultNode = element1.SelectSingleNode("Default");
                if (defaultNode != null)
                {
                    string text = defaultNode.InnerText;
                    RelatedFileBehavior relatedFileBehavior;
                    if (Enum.TryParse<RelatedFileBehavior>(text, true, out relatedFileBehavior))
                    {
                        apiInfo.DefaultRelatedFileBehavior = relatedFileBehavior;
                    }
                }
            }
        }

        /// <summary>
        /// Extracts the synchronization configuration of the xil api calls.
        /// </summary>
        /// <param name="node">The node with the element for the synchronization configuration.</param>
        /// <returns>Returns the information of which xil api calls should be synchronized (using a list lock)
        /// or shouldn't be synchronized.</returns>
        private IReadOnlyDictionary<APICall, SynchronizationType> ExtractSyncConfiguration(XmlNode node)
        {
            XmlNode syncConfiguration = node.SelectSingleNode("SyncConfiguration");
            // Starting from the defaults means calls not listed keep their default sync type. If a
            // call appears twice, the later entry wins.
            Dictionary<APICall, SynchronizationType> configuration = ApiInfo.SyncConfigurationDefault();

            if (syncConfiguration != null)
            {
                XmlNode apiCallsNode = syncConfiguration.SelectSingleNode("APICalls");
                if (apiCallsNode != null)
                {
                    XmlNodeList apiCallNodes = apiCallsNode.SelectNodes("APICall");
                    foreach (XmlNode apiCallNode in apiCallNodes)
                    {
                        XmlAttribute nameAttribute = apiCallNode.Attributes["name"];
                        XmlAttribute syncTypeAttribute = apiCallNode.Attributes["syncType"];
                        // Entries missing either attribute are skipped without a message.
                        if (nameAttribute != null && syncTypeAttribute != null)
                        {
                            string name = nameAttribute.InnerText;
                            string syncType = syncTypeAttribute.InnerText;

                            APICall apiCall;
                            bool converted = ConvertApiCallNameString(name, out apiCall);
                            if (converted)
                            {
                                SynchronizationType syncConfig;
                                converted = ConvertSyncTypeString(syncType, out syncConfig);
                                if (converted)
                                {
                                    configuration[apiCall] = syncConfig;
                                }
                                else
                                {
                                    IDS_XML_NOT_VALID_SYNC_TYPE message = new IDS_XML_NOT_VALID_SYNC_TYPE(syncType);
                                    this.messageHandlerWrapper.ShowMessage(message);
                                }
                            }
                            else
                            {
                                IDS_XML_NOT_VALID_NAME message = new IDS_XML_NOT_VALID_NAME(name);
                                this.messageHandlerWrapper.ShowMessage(message);
                            }
                        }
                    }
                }
            }

            return configuration;
        }

        /// <summary>
        /// Finds the default node in the configuration information.
        /// </summary>
        /// <param name="nodeList">The node list with the information.</param>
        /// <returns>Returns the default node, if available.</returns>
        private XmlNode FindDefaultNode(XmlNodeList nodeList)
        {
            // This returns the first API node with none of the four identifying attributes. The
            // built-in resource is expected to provide it as the last fallback.
            foreach (XmlNode node in nodeList)
            {
                XmlAttribute vendorAttribute = node.Attributes[AttributeVendorName];
                XmlAttribute productAttribute = node.Attributes[AttributeProductName];
                XmlAttribute productVersionAttribute = node.Attributes[AttributeProductVersion];
                XmlAttribute versionAttribute = node.Attributes[AttributeXILVersion];
                if (vendorAttribute == null && productAttribute == null && versionAttribute == null
                    && productVersionAttribute == null)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the specific API information.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <param name="xmlDocument">The XML document.</param>
        /// <returns>Returns <c>true</c>, if the specific information are available.</returns>
        private bool FindNodeForApiInfo(ApiInfo apiInfo, XmlDocument xmlDocument)
        {
            XmlNodeList nodeList = xmlDocument.GetElementsByTagName(ElementAPI);
            XmlNode node = this.FindNodeForApiInfo(apiInfo, nodeList, true, false);
            return node != null;
        }

        /// <summary>
        /// Finds the node for API information.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <param name="nodeList">The node list.</param>
        /// <param name="findExactAPIInfo">if set to <c>true</c> the API informations has to be exact matched, otherwise a wild card search is used.</param>
        /// <param name="defaultConfiguration">if set to <c>true</c> a default configuration will be searched.</param>
        /// <returns>The node for the given API info.</returns>
        private XmlNode FindNodeForApiInfo(
            ApiInfo apiInfo, XmlNodeList nodeList, bool findExactAPIInfo, bool defaultConfiguration)
        {
            // No break follows a match, so when several nodes match, the last one wins. The early
            // return from FindSpecificNodeForApiInfo is the exception.
            XmlNode resultNode = null;
            foreach (XmlNode node in nodeList)
            {
                XmlAttribute vendorAttribute = node.Attributes[AttributeVendorName];
                XmlAttribute productAttribute = node.Attributes[AttributeProductName];
                XmlAttribute productVersionAttribute = node.Attributes[AttributeProductVersion];
                XmlAttribute xilVersionAttribute = node.Attributes[AttributeXILVersion];
                if (vendorAttribute != null && productAttribute != null && xilVersionAttribute != null)
                {
                    string vendor = vendorAttribute.InnerText;
                    string product = productAttribute.InnerText;
                    string xilVersion = xilVersionAttribute.InnerText;
                    string productVersion = string.Empty;

                    if (productVersionAttribute != null)
                    {
                        productVersion = productVersionAttribute.InnerText;
                    }
                    else
                    {
                        // A node without productVersion first triggers a search of the whole list
                        // for a four-attribute exact match. That match is returned at once,
                        // wherever it appears in the list.
                        XmlNode exactMatchNode = this.FindSpecificNodeForApiInfo(apiInfo, nodeList);
                        if (exactMatchNode != null)
                        {
                            return exactMatchNode;
                        }
                    }

                    torneTec.Common.XILAPIInterfaces.Interfaces.Model.IMAPortIdentifier maPortIdentifier =
                            apiInfo.MAPortIdentifier;

                    if (vendor == maPortIdentifier.VendorName
                        && product == maPortIdentifier.ProductName
                        && xilVersion == maPortIdentifier.Version)
                    {
                        // && binds tighter than ||, so this reads (empty && !exact) || equal. For
                        // example, with findExactAPIInfo = true, a node lacking productVersion
                        // only matches when the identifier's ProductVersion is also "".
                        if (productVersion == string.Empty && !findExactAPIInfo
                            || productVersion == maPortIdentifier.ProductVersion)
                        {
                            resultNode = node;
                        }
                    }
                }
            }

            // Fallbacks apply only to the built-in configuration. For files on disk, a null result
            // means "no match, try the next file".
            if (defaultConfiguration)
            {
                if (resultNode == null)
                {
                    // The message is shown before the fallback lookup, so it appears even when a
                    // version-only or attribute-less node is then used.
                    IDS_NO_CONFIGURATION_FOUND_DEFAULT_USED message =
                        new IDS_NO_CONFIGURATION_FOUND_DEFAULT_USED(apiInfo.ToString());
                    this.messageHandlerWrapper.ShowMessage(message);
                    resultNode = this.FindNodeForVersion(apiInfo.MAPortIdentifier.Version, nodeList);
                }

                if (resultNode == null)
                {
                    resultNode = this.FindDefaultNode(nodeList);
                }
            }

            return resultNode;
        }

        /// <summary>
        /// Finds the node for XIL API version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <param name="nodeList">The node list.</param>
        /// <returns>The node for the given version.</returns>
        private XmlNode FindNodeForVersion(string version, XmlNodeList nodeList)
        {
            foreach (XmlNode node in nodeList)
            {
                XmlAttribute vendorAttribute = node.Attributes[AttributeVendorName];
                XmlAttribute productAttribute = node.Attributes[AttributeProductName];
                XmlAttribute productVersionAttribute = node.Attributes[AttributeProductVersion];
                XmlAttribute xilVersionAttribute = node.Attributes[AttributeXILVersion];
                // Only nodes carrying xilVersion and nothing else qualify, so vendor-specific
                // nodes are never chosen by version alone.
                if (vendorAttribute == null && productAttribute == null && xilVersionAttribute != null
                    && productVersionAttribute == null)
                {
                    string xilVersion = xilVersionAttribute.InnerText;
                    if (xilVersion == version)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the child node for the specific API information.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <param name="nodeList">The node list.</param>
        /// <returns>The parent node for the specific configuration, if available.</returns>
        private XmlNode FindSpecificNodeForApiInfo(ApiInfo apiInfo, XmlNodeList nodeList)
        {
            foreach (XmlNode node in nodeList)
            {
                XmlAttribute vendorAttribute = node.Attributes[AttributeVendorName];
                XmlAttribute productAttribute = node.Attributes[AttributeProductName];
                XmlAttribute productVersionAttribute = node.Attributes[AttributeProductVersion];
                XmlAttribute xilVersionAttribute = node.Attributes[AttributeXILVersion];
                if (vendorAttribute != null && productAttribute != null && xilVersionAttribute != null
                    && productVersionAttribute != null)
                {
                    string vendor = vendorAttribute.InnerText;
                    string product = productAttribute.InnerText;
                    string xilVersion = xilVersionAttribute.InnerText;
                    string productVersion = productVersionAttribute.InnerText;
                    torneTec.Common.XILAPIInterfaces.Interfaces.Model.IMAPortIdentifier maPortIdentifier =
                            apiInfo.MAPortIdentifier;

                    if (vendor == maPortIdentifier.VendorName
                        && product == maPortIdentifier.ProductName
                        && xilVersion == maPortIdentifier.Version
                        && productVersion == maPortIdentifier.ProductVersion)
                    {
                        return node;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the configuration paths.
        /// </summary>
        /// <returns>Returns the list of paths, where configuration files could exist.</returns>
        private IList<string> GetConfigPaths()
        {
            // The order of additions is the search priority: user work folder, then the ASAM
            // folder under common application data, then the common application settings folder.
            IList<string> paths = new List<string>();

            // User work folder
            IEnvironmentAccessor2 environmentAccessor =
                ServiceProviderHelper.GetService<IEnvironmentAccessor>() as IEnvironmentAccessor2;

            // If the service is missing or does not implement IEnvironmentAccessor2, no directory
            // is searched, not even the common application data one, and the built-in default is
            // used.
            if (environmentAccessor != null)
            {
                string path = environmentAccessor.UserWorkFolder;
                path = Path.Combine(path, ConfigurationFolderName);
                // Directories that do not exist are left out, so callers can pass every entry to
                // Directory.GetFiles.
                if (Directory.Exists(path))
                {
                    paths.Add(path);
                }

                // ALL USERS
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                path = Path.Combine(path, "ASAM", "XIL", "Implementation");
                if (Directory.Exists(path))
                {
                    paths.Add(path);
                }

                // Common application settings folder
                path = environmentAccessor.CommonApplicationSettingsPath;
                path = Path.Combine(path, ConfigurationFolderName);
                if (Directory.Exists(path))
                {
                    paths.Add(path);
                }
            }

            return paths;
        }

        /// <summary>
        /// Gets the xml document, only if it has been parsed successfully.
        /// </summary>
        /// <param name="fullFilePath">The full file path.</param>
        /// <returns>Returns the successfully parsed document.</returns>
        private XmlDocument GetParsedXMLDocument(string fullFilePath)
        {
            Tuple<XmlDocument, bool> tupel;
            XmlDocument document = null;
            // A cached entry with Item2 = false yields null. GetXMLDocument then reloads that
            // file, and its version message is shown again on every call.
            if (this.xmlDocuments.TryGetValue(fullFilePath, out tupel))
            {
                if (tupel.Item2)
                {
                    document = tupel.Item1;
                }
            }

            return document;
        }

        /// <summary>
        /// Gets the XML document.
        /// </summary>
        /// <param name="fullFilePath">The full file path.</param>
        /// <returns>Returns the XML document, if possible.</returns>
        private XmlDocument GetXMLDocument(string fullFilePath)
        {
            XmlDocument xmlDocument = this.GetParsedXMLDocument(fullFilePath);

            if (xmlDocument == null)
            {
                // Only documents that could be loaded are cached. A file that failed to load is
                // retried next time.
                xmlDocument = CreateXMLDocument(fullFilePath);
                if (xmlDocument != null)
                {
                    // Schema errors are reported but do not reject the document. Only the version
                    // check decides whether it is used.
                    this.Validate(xmlDocument, fullFilePath);
                    if (!this.CheckVersion(xmlDocument, fullFilePath))
                    {
                        Tuple<XmlDocument, bool> tupel = new Tuple<XmlDocument, bool>(xmlDocument, false);
                        this.xmlDocuments[fullFilePath] = tupel;
                        xmlDocument = null;
                    }
                    else
                    {
                        Tuple<XmlDocument, bool> unit = new Tuple<XmlDocument, bool>(xmlDocument, true);
                        this.xmlDocuments[fullFilePath] = unit;
                    }
                }
            }

            return xmlDocument;
        }

        /// <summary>
        /// Sets the API information from a configuration file, if available on the given path.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <param name="path">The file path.</param>
        /// <returns><c>true</c>, if the API information where set from a configuration file.</returns>
        private bool InitApiInfo(ApiInfo apiInfo, string path)
        {
            bool supported = false;

            // ControlDesk_MAPort_Config*.xml files take precedence. DS_XIL_API_MAPort_Config*.xml
            // files in the same directory are parsed only if none of them matched.
            supported = this.ParseMAPortConfigurations(apiInfo, path, "ControlDesk_MAPort_Config*.xml");
            if (!supported)
            {
                supported = this.ParseMAPortConfigurations(apiInfo, path, "DS_XIL_API_MAPort_Config*.xml");
            }

            return supported;
        }

        /// <summary>
        /// Sets the API informations from the document.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <param name="xmlDocument">The XML document.</param>
        /// <param name="defaultConfiguration">if set to <c>true</c> a default configuration will be searched.</param>
        /// <returns><c>true</c>, if the API information where set from a configuration file.</returns>
        private bool InitApiInfo(ApiInfo apiInfo, XmlDocument xmlDocument, bool defaultConfiguration)
        {
            bool supported = false;

            // Check Existence Of Node
            XmlNodeList nodeList = null;

            // extract Api Infos before version checking
            nodeList = xmlDocument.GetElementsByTagName(ElementAPI);

            // For files, a node without productVersion may match any product version (wildcard),
            // and no default node is taken.
            XmlNode node = this.FindNodeForApiInfo(apiInfo, nodeList, false, defaultConfiguration);

            if (node != null)
            {
                XmlAttribute supportedAttribute = node.Attributes[AttributeSupported];

                if (supportedAttribute != null)
                {
                    string supportedText = supportedAttribute.InnerText;
                    // An attribute that is not "true" or "false" leaves apiInfo.Supported
                    // unchanged.
                    bool isSupported = true;
                    if (bool.TryParse(supportedText, out isSupported))
                    {
                        apiInfo.Supported = isSupported;
                    }
                }

                // Each setting below is changed only when present and parsable. Otherwise the
                // value already in apiInfo (its defaults) is kept.
                this.ExtractRelatedFileBehavior(apiInfo, node);

                // Always replaced, with the defaults when no SyncConfiguration element exists.
                apiInfo.APICallConfiguration = this.ExtractSyncConfiguration(node);

                bool elementValue;
                // The XML element name for this property is "UseDelayedIfNoStartTriggerDefined",
                // not the property's own name.
                if (ExtractBool(node, ElementRestartIfNoStartOrStopTriggerDefined, out elementValue))
                {
                    apiInfo.RestartIfNoStartOrStopTriggerDefined = elementValue;
                }

                if (ExtractBool(node, ElementCheckAvailablePortTypes, out elementValue))
                {
                    apiInfo.CheckAvailablePortTypes = elementValue;
                }

                if (ExtractBool(node, ElementObserverIgnoreNullValue, out elementValue))
                {
                    apiInfo.ObserverIgnoreNullValue = elementValue;
                }

                if (ExtractBool(node, ElementSupportMetaData, out elementValue))
                {
                    apiInfo.SupportMetaData = elementValue;
                }

                if (ExtractBool(node, ElementSupportAvailableTasks, out elementValue))
                {
                    apiInfo.SupportAvailableTasks = elementValue;
                }

                if (ExtractBool(node, ElementSupportTrigger, out elementValue))
                {
                    apiInfo.SupportTrigger = elementValue;
                }

                if (ExtractBool(node, ElementSynchronizeCalls, out elementValue))
                {
                    apiInfo.SynchronizeCalls = elementValue;
                }

                // The old element name is checked first, so if both spellings are present the old
                // one wins.
                if (ExtractBool(node, ElementEnableClockFailerDetectorOldName, out elementValue))
                {
                    apiInfo.EnableClockFailerDetector = elementValue;
                }
                else if (ExtractBool(node, ElementEnableClockFailerDetector, out elementValue))
                {
                    apiInfo.EnableClockFailerDetector = elementValue;
                }

                if (ExtractBool(node, ElementRasterContainsVariableGroupName, out elementValue))
                {
                    apiInfo.RasterContainsVariableGroupName = elementValue;
                }

                if (ExtractBool(node, ElementUseVariableDescriptionFromOtherProductVersion, out elementValue))
                {
                    apiInfo.UseVariableDescriptionFromOtherProductVersion = elementValue;
                }

                int resultError = -1;
                if (ExtractInt(node, ElementStopMeasurementErrorCount, out resultError))
                {
                    apiInfo.StopMeasurementErrorCount = resultError;
                }

                string resultString;
                if (ExtractString(node, ElementFileExtension, out resultString))
                {
                    apiInfo.FileExtension = resultString;
                }

                // This is recomputed from whatever FileExtension currently holds, even when the
                // file does not set one.
                apiInfo.FileExtensionDialogFormat = string.Format(
                    Resource.ConfigurationReader_InitApiInfo_File_Format, apiInfo.FileExtension);

                // Here the new spelling "VariablePathSeparator" takes precedence over the old one.
                if (ExtractString(node, ElementVariablePathSeperator, out resultString))
                {
                    apiInfo.VariablePathSeperator = resultString;
                }
                else if (ExtractString(node, ElementVariablePathSeperatorOldName, out resultString))
                {
                    apiInfo.VariablePathSeperator = resultString;
                }

                if (ExtractString(node, ElementVariableSubString, out resultString))
                {
                    apiInfo.VariableSubString = resultString;
                }

                if (ExtractString(node, ElementAutoRepeatBehavior, out resultString))
                {
                    // "delayed" is matched regardless of case. Any other non-empty text resets the
                    // value to Undefined, while a missing element leaves it unchanged.
                    if (resultString != string.Empty && resultString.ToLower() == "delayed")
                    {
                        apiInfo.AutoRepeadBehavior = AutoRepeadBehavior.Delayed;
                    }
                    else
                    {
                        apiInfo.AutoRepeadBehavior = AutoRepeadBehavior.Undefined;
                    }
                }

                // sub element measurement configuration
                XmlNode nodeMeasurementConfiguration = node.SelectSingleNode(ElementSubElementMeasurement);

                if (nodeMeasurementConfiguration != null)
                {
                    if (ExtractString(nodeMeasurementConfiguration, ElementSubElementMatrixFormat, out resultString))
                    {
                        apiInfo.SubElementMatrixFormat = resultString;
                    }

                    if (ExtractString(nodeMeasurementConfiguration, ElementSubElementVectorFormat, out resultString))
                    {
                        apiInfo.SubElementVectorFormat = resultString;
                    }

                    // Both formats may come from earlier values in apiInfo. The flag is only ever
                    // set to true here, never cleared.
                    if (apiInfo.SubElementMatrixFormat != string.Empty
                        && apiInfo.SubElementVectorFormat != string.Empty)
                    {
                        apiInfo.SupportSubElementMeasurement = true;
                    }
                }

                // This signals that a node was found, not that the port is supported. The latter
                // comes from the "supported" attribute.
                supported = true;
            }

            return supported;
        }

        /// <summary>
        /// Parses the ma port configurations.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <param name="path">The path.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <returns>Returns <c>true</c>, if the API information where set from a configuration file.</returns>
        private bool ParseMAPortConfigurations(ApiInfo apiInfo, string path, string searchPattern)
        {
            bool supported = false;

            // look for XIL API MAPORT configuration information in the specified directory
            string[] files = Directory.GetFiles(path, searchPattern);
            // Directory.GetFiles returns paths that already include the directory. Path.Combine
            // with a rooted second argument returns that argument unchanged. The order of files is
            // not defined.
            foreach (string file in files)
            {
                string fullFilePath = Path.Combine(path, file);
                XmlDocument xmlDocument = this.GetXMLDocument(fullFilePath);

                if (xmlDocument != null)
                {
                    // Once a file has matched, later files are only probed with an exact match to
                    // report a duplicate configuration. The loop stops at the first duplicate.
                    if (!supported)
                    {
                        supported = this.InitApiInfo(apiInfo, xmlDocument, false);
                        if (supported)
                        {
                            IDS_USE_MAPORT_CONFIGURATION message =
                                new IDS_USE_MAPORT_CONFIGURATION(apiInfo.ToString(), fullFilePath);
                            this.messageHandlerWrapper.ShowMessage(message);
                        }
                    }
                    else if (this.FindNodeForApiInfo(apiInfo, xmlDocument))
                    {
                        torneTec.Common.XILAPIInterfaces.Interfaces.Model.IMAPortIdentifier maPortIdentifier =
                            apiInfo.MAPortIdentifier;
                        IDS_XML_WITH_SAME_API_INFO message = new IDS_XML_WITH_SAME_API_INFO(
                            maPortIdentifier.VendorName,
                            maPortIdentifier.ProductName,
                            maPortIdentifier.ProductVersion,
                            maPortIdentifier.Version);
                        this.messageHandlerWrapper.ShowMessage(message);
                        break;
                    }
                }
            }

            return supported;
        }

        /// <summary>
        /// Validates the content of the XML document.
        /// </summary>
        /// <param name="xmlDocument">The xml document.</param>
        /// <param name="fullFilePath">The full file path.</param>
        private void Validate(XmlDocument xmlDocument, string fullFilePath)
        {
            // Validate file
            this.validationErrors = false;
            // The embedded schema is parsed again for every document validated.
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.Add(string.Empty, new XmlTextReader(new StringReader(Resource.DS_XIL_API_MAPort_Config_xsd)));
            xmlDocument.Schemas = schemaSet;
            // The handler only collects child messages and sets the flag. The summary tree is
            // shown once afterwards.
            xmlDocument.Validate(new ValidationEventHandler(this.ValidationEventHandler));
            if (this.validationErrors)
            {
                IDS_VALIDATE_MAPORT_CONFIG_XML_ERRORS message =
                    new IDS_VALIDATE_MAPORT_CONFIG_XML_ERRORS(fullFilePath);
                this.messageHandlerWrapper.ShowMessageTree(message);
            }
        }

        /// <summary>
        /// Validates the event handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        private void ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            // Warnings set the flag too, so a document with warnings only is still reported as
            // having validation errors.
            if (args.Severity == XmlSeverityType.Warning)
            {
                IDS_VALIDATE_MAPORT_CONFIG_XML message =
                    new IDS_VALIDATE_MAPORT_CONFIG_XML("Warning", args.Message);
                this.messageHandlerWrapper.AddChildMessage(message);
                this.validationErrors = true;
            }
            else if (args.Severity == XmlSeverityType.Error)
            {
                IDS_VALIDATE_MAPORT_CONFIG_XML message =
                    new IDS_VALIDATE_MAPORT_CONFIG_XML("Error", args.Message);
                this.messageHandlerWrapper.AddChildMessage(message);
                this.validationErrors = true;
            }
        }

        #region Constants

        private const string AttributeProductName = "productName";
        private const string AttributeProductVersion = "productVersion";
        private const string AttributeSupported = "supported";
        private const string AttributeVendorName = "vendorName";
        private const string AttributeVersion = "version";
        private const string AttributeXILVersion = "xilVersion";
        /// <summary>
        /// Folder name appended to both the user work folder and the common application settings
        /// path.
        /// </summary>
        private const string ConfigurationFolderName = "XIL_API_MAPort_Configuration";
        private const string ElementAPI = "API";
        private const string ElementAutoRepeatBehavior = "AutoRepeatBehavior";
        private const string ElementCheckAvailablePortTypes = "CheckAvailablePortTypes";
        private const string ElementConfiguration = "Configuration";
        private const string ElementEnableClockFailerDetector = "EnableClockFailureDetector";
        /// <summary>
        /// The misspelled name is still read for compatibility with existing files and is checked
        /// before the correct one.
        /// </summary>
        private const string ElementEnableClockFailerDetectorOldName = "EnableClockFailerDetector";
        private const string ElementFileExtension = "FileExtension";
        private const string ElementObserverIgnoreNullValue = "ObserverIgnoreNullValue";
        private const string ElementRasterContainsVariableGroupName = "RasterContainsVariableGroupName";
        private const string ElementRestartIfNoStartOrStopTriggerDefined = "UseDelayedIfNoStartTriggerDefined";
        private const string ElementStopMeasurementErrorCount = "StopMeasurementErrorCount";
        private const string ElementSubElementMatrixFormat = "SubElementMatrixFormat";
        private const string ElementSubElementMeasurement = "SubElementMeasurement";
        private const string ElementSubElementVectorFormat = "SubElementVectorFormat";
        private const string ElementSupportAvailableTasks = "SupportAvailableTasks";
        private const string ElementSupportMetaData = "SupportMetaData";
        private const string ElementSupportTrigger = "SupportTrigger";
        private const string ElementSynchronizeCalls = "SynchronizeCalls";
        private const string ElementUseVariableDescriptionFromOtherProductVersion =
            "UseVariableDescriptionFromOtherProductVersion";

        private const string ElementVariablePathSeperator = "VariablePathSeparator";
        /// <summary>
        /// The misspelled name is read only when "VariablePathSeparator" is absent.
        /// </summary>
        private const string ElementVariablePathSeperatorOldName = "VariablePathSeperator";
        private const string ElementVariableSubString = "VariableSubString";

        #endregion

        #region Fields

        private readonly MessageHandlerWrapper messageHandlerWrapper;

        /// <summary>
        /// The key is the full file path. The flag tells whether the document passed the version
        /// check.
        /// </summary>
        private readonly Dictionary<string, Tuple<XmlDocument, bool>> xmlDocuments =
            new Dictionary<string, Tuple<XmlDocument, bool>>();

        private bool disposed;
        private bool validationErrors;
        private XmlReader xmlReader;

        #endregion
    }
}
