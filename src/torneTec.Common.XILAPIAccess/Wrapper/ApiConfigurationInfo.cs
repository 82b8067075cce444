namespace torneTec.Common.XILAPIAccess.Wrapper
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Wraps API configuration file specific information.
    /// </summary>
    public class ApiConfigurationInfo : IAPIConfigurationInfo
    {
        private readonly string configurationFilePath;

        private readonly IList<string> files;

        private readonly string sourcePath;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiConfigurationInfo"/> class.
        /// </summary>
        /// <param name="configurationFilePath">Path to the configuration file.</param>
        /// <param name="sourcePath">A source path to (next to this file) lying artifacts (e.g. additional executables).</param>
        /// <param name="files">(Optional) A list with all files that should be considered in comparison of two configuration files.</param>
        public ApiConfigurationInfo(string configurationFilePath, string sourcePath, IList<string> files = null)
        {
            // Only the empty string is rejected here; a null path passes this check and would only
            // fail later, for example when FileName builds a FileInfo from it.
            if (configurationFilePath == string.Empty)
            {
                throw new ArgumentException(Resource.ApiConfigurationInfo_Model_access_port_configuration_empty_string);
            }

            this.configurationFilePath = configurationFilePath;
            // Without an explicit list, the configuration file itself is the only file used when
            // two configurations are compared.
            this.files = files ?? new[] { configurationFilePath };
            this.sourcePath = sourcePath;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiConfigurationInfo"/> class.
        /// </summary>
        /// <param name="configurationFilePath">Path to the configuration file.</param>
        /// <param name="files">(Optional) A list with all files that should be considered in comparison of two configuration files.</param>
        public ApiConfigurationInfo(string configurationFilePath, IList<string> files = null)
            : this(configurationFilePath, configurationFilePath, files)
        {
        }

        /// <inheritdoc />
        public string FileName
        {
            get
            {
                // FileInfo only parses the path here, so the file does not need to exist; Name is
                // the last path segment, e.g. "C:\\cfg\\port.xml" gives "port.xml".
                var temp = new FileInfo(this.configurationFilePath);
                return temp.Name;
            }
        }

        /// <inheritdoc />
        public IList<string> Files
        {
            get
            {
                return this.files;
            }
        }

        /// <inheritdoc />
        public string FullPath
        {
            get
            {
                return this.configurationFilePath;
            }
        }

        /// <inheritdoc />
        public string SourcePath
        {
            get
            {
                return this.sourcePath;
            }
        }
    }
}
