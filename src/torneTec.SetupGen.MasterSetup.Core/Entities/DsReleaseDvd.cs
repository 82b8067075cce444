using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using torneTec.SetupGen.MasterSetup.Core.EntityAttributes;
using torneTec.SetupGen.MasterSetup.Core.Exceptions;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Core.Entities
{
    /// <summary>
    /// A product setup of the release: its folder on the media and its main product code.
    /// </summary>
    public class DsMsiSetup
    {
        public string DvdFolder { get; set; } = string.Empty;

        public Guid MainProductCode { get; set; }

        /// <summary>
        /// The same code under the name that the update checks read.
        /// </summary>
        [XmlIgnore]
        public Guid MainProductCodeS => MainProductCode;

        public bool IsMultiInstance { get; set; }
    }

    /// <summary>
    /// The product sets that the release offers.
    /// </summary>
    public class DsSelection
    {
        public List<DsProductSet> DsProductSetDefinitions { get; set; } = new List<DsProductSet>();
    }

    /// <summary>
    /// A licence beside the main one, shown on its own page when a selected set needs it.
    /// </summary>
    public class DsEulaConfiguration
    {
        public string UniqueEulaName { get; set; } = string.Empty;

        public string NavigationName { get; set; } = string.Empty;

        public string DlgTitle { get; set; } = string.Empty;

        /// <summary>
        /// The licence's RTF file in the master setup's Resources folder.
        /// </summary>
        public string LoadFileName { get; set; } = string.Empty;
    }

    /// <summary>
    /// The configuration of the release: DVDInfo.xml in the master setup's folder on the media.
    /// </summary>
    [XmlRoot("DVDInfo")]
    public class DsReleaseDvdConfig
    {
        public DsReleaseDvdConfig()
        {
        }

        /// <summary>
        /// Reads the configuration file; with validate, a file without an id or without setups
        /// is refused.
        /// </summary>
        public DsReleaseDvdConfig(string file, bool validate)
        {
            if (!File.Exists(file))
            {
                throw new FileNotFoundException("Release configuration not found: <" + file + ">", file);
            }

            DsReleaseDvdConfig read;
            using (var stream = File.OpenRead(file))
            {
                read = (DsReleaseDvdConfig)new XmlSerializer(typeof(DsReleaseDvdConfig)).Deserialize(stream);
            }

            if (validate && (string.IsNullOrEmpty(read.DvdId) || read.MsiSetups.Count == 0))
            {
                throw new MsEntityValidationException("The release configuration <" + file + "> names no DvdId or no MsiSetups.");
            }

            foreach (var property in typeof(DsReleaseDvdConfig).GetProperties().Where(p => p.CanWrite))
            {
                property.SetValue(this, property.GetValue(read));
            }
        }

        [LogInfo]
        public string DvdId { get; set; } = string.Empty;

        [LogInfo]
        public string DVDUIName { get; set; } = string.Empty;

        [LogInfo]
        public string DVDVersion { get; set; } = string.Empty;

        [LogInfo]
        public string DvdReleaseName { get; set; } = string.Empty;

        [LogInfo]
        public string DvdReleaseUrl { get; set; } = string.Empty;

        [LogInfo]
        public bool IsPreRelease { get; set; }

        /// <summary>
        /// An update setup of a single product.
        /// </summary>
        [LogInfo]
        public bool UpdateSetup { get; set; }

        [LogInfo]
        public string DefaultTargetSubFolder { get; set; } = string.Empty;

        /// <summary>
        /// Disk space that the system drive needs besides the products, in MB.
        /// </summary>
        [LogInfo]
        public string GlobalDiskCostSystemMb { get; set; } = string.Empty;

        [LogInfo]
        public string MaxPathLength { get; set; } = string.Empty;

        /// <summary>
        /// Words that a target folder may not hold, separated by ';'.
        /// </summary>
        [LogInfo]
        public string UnSupportedTargetDirWords { get; set; } = string.Empty;

        public string ItemNameSingular { get; set; } = "Product Set";

        public string ItemNamePlural { get; set; } = "Product Sets";

        public string TitleSelectionPage { get; set; } = string.Empty;

        public bool RunSessionManagerDefault { get; set; }

        public List<DsMsiSetup> MsiSetups { get; set; } = new List<DsMsiSetup>();

        public DsSelection DsSelection { get; set; } = new DsSelection();

        public List<DsEulaConfiguration> DsEulaConfigurations { get; set; } = new List<DsEulaConfiguration>();
    }

    /// <summary>
    /// The release on its media: its configuration and its product setups.
    /// </summary>
    public class DsReleaseDvd
    {
        public DsReleaseDvd()
        {
        }

        /// <summary>
        /// Reads the release below the master setup's folder of the media root
        /// <see cref="DsBasicInformation.InitialDvdRoot"/>.
        /// </summary>
        public DsReleaseDvd(string masterSetupFolderName)
        {
            DsReleaseDvDConfig = new DsReleaseDvdConfig(Path.Combine(DsBasicInformation.InitialDvdRoot, masterSetupFolderName, "DVDInfo.xml"), false);
            foreach (var set in DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions)
            {
                set.DsProductSetInstances.ForEach(i => { i.UiIdent = set.UniqueProductSetName + "#" + i.InstanceId; i.PropagateSelectionStateToProductFeatures(); });
            }

            if (!InitializeProducts(false))
            {
                throw new MsEntityValidationException("The product setups of the release could not be read.");
            }
        }

        public DsReleaseDvdConfig DsReleaseDvDConfig { get; set; } = new DsReleaseDvdConfig();

        public Dictionary<Guid, DsProduct> DsProductSetupsOnDvd { get; set; } = new Dictionary<Guid, DsProduct>();

        /// <summary>
        /// Reads SetupInfo.xml of every setup folder below the media root; false when one is
        /// missing or names another product.
        /// </summary>
        public bool InitializeProducts(bool unattended)
        {
            var products = new Dictionary<Guid, DsProduct>();
            foreach (var setup in DsReleaseDvDConfig.MsiSetups)
            {
                string folder = Path.Combine(DsBasicInformation.InitialDvdRoot, setup.DvdFolder);
                string file = Path.Combine(folder, "SetupInfo.xml");
                try
                {
                    SetupInfoXml info;
                    using (var stream = File.OpenRead(file))
                    {
                        info = (SetupInfoXml)new XmlSerializer(typeof(SetupInfoXml)).Deserialize(stream);
                    }

                    if (info.MainProductCode != setup.MainProductCode)
                    {
                        Logger.Instance.LogWarningMessage("Setup <" + file + "> names product <" + info.MainProductCode + ">, not <" + setup.MainProductCode + ">.");
                        return false;
                    }

                    products[setup.MainProductCode] = new DsProduct { SetupInfoXml = info, DvdProductPath = folder, ProductSubFolderDvd = setup.DvdFolder };
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogWarningMessage("Could not read setup <" + file + ">: " + ex.Message);
                    return false;
                }
            }

            foreach (var product in products)
            {
                DsProduct known;
                if (DsProductSetupsOnDvd.TryGetValue(product.Key, out known))
                {
                    product.Value.BsConfigFile = known.BsConfigFile;
                }
            }

            DsProductSetupsOnDvd = products;
            return true;
        }
    }
}
