using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SetupGen.Helpers.Arp;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Core.Entities
{
    /// <summary>
    /// One bootstrapper run: a product instance, its features and what the run does with them.
    /// </summary>
    public class DsBootStrapperSession
    {
        public Guid MainProductCode { get; set; }

        public string InstanceId { get; set; } = "0";

        public Guid InstanceGuid { get; set; }

        public BsInstallActionEnum BsInstallAction { get; set; } = BsInstallActionEnum.None;

        public Dictionary<string, DsProductFeature> SetupFeatures { get; set; } = new Dictionary<string, DsProductFeature>();

        /// <summary>
        /// Features whose reference count the run raises.
        /// </summary>
        public List<string> IncrementList { get; set; } = new List<string>();

        /// <summary>
        /// Installed features whose reference count the run lowers.
        /// </summary>
        public List<string> DecrementList { get; set; } = new List<string>();

        public bool NotOnMedia { get; set; }

        public bool IsGrSetup { get; set; }

        public string MsiProductCode { get; set; } = string.Empty;

        public string MsiProductVersion { get; set; } = string.Empty;

        public string MediaLocationMsi { get; set; } = string.Empty;

        public bool CpForcetargetDir { get; set; }

        public int InstallActionResult { get; set; }

        public bool InstallSkipped { get; set; }

        public bool CountForProgress => BsInstallAction != BsInstallActionEnum.NoAction && BsInstallAction != BsInstallActionEnum.None;

        /// <summary>
        /// The name under which a successful run is noted for later repairs.
        /// </summary>
        public string RepairOptimizationValueName => InstanceGuid.ToString("B").ToUpper();

        /// <summary>
        /// The product code of an instance: the main product code whose closing 0 is the
        /// instance id.
        /// </summary>
        public static Guid TransformMpc(Guid mainProductCode, string instanceId)
        {
            return new Guid(mainProductCode.ToString("B").ToUpper().Replace("0}", instanceId + "}"));
        }

        /// <summary>
        /// Works out the action from the selected features and the installed instance: nothing
        /// installed and something selected installs, nothing selected of an installed instance
        /// uninstalls, the installed features alone only count the reference, others modify. A
        /// repair or a reference-only run that was set stays.
        /// </summary>
        public void RefreshInstallAction(bool forecast)
        {
            var arp = new ArpMainEntry(InstanceGuid.ToString("B").ToUpper());
            var installed = arp.RegKeyExists ? arp.GetAllFeatureRefCountsFromRegistry() : new Dictionary<string, int>();
            var selected = SetupFeatures.Values.Where(f => f.IsSelected).Select(f => f.FeaturePath).ToList();

            IncrementList = selected.ToList();
            DecrementList = installed.Keys.Where(path => SetupFeatures.ContainsKey(path) && !selected.Contains(path)).ToList();

            if (BsInstallAction == BsInstallActionEnum.Repair || BsInstallAction == BsInstallActionEnum.RefCountHandlingOnly)
            {
                return;
            }

            if (!arp.RegKeyExists)
            {
                BsInstallAction = selected.Any() ? BsInstallActionEnum.Install : BsInstallActionEnum.NoAction;
            }
            else if (!selected.Any())
            {
                BsInstallAction = BsInstallActionEnum.Uninstall;
            }
            else
            {
                BsInstallAction = selected.All(installed.ContainsKey) && !DecrementList.Any() ? BsInstallActionEnum.RefCountHandlingOnly : BsInstallActionEnum.Modify;
            }

            if (!forecast)
            {
                Logger.Instance.LogTraceMessage($"BootStrapper session <{InstanceGuid}>: {BsInstallAction}, selected features: {string.Join(";", selected)}");
            }
        }

        /// <summary>
        /// Writes the configuration that the bootstrapper loads (&lt;InstanceGuid&gt;_config.xml in
        /// the folder): the instance, the action, the user's properties and the features.
        /// </summary>
        public bool WriteBsConfigFile(List<DsUserInputProduct> userInputProducts, DsReleaseDvd releaseDvd, string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, InstanceGuid.ToString("B").ToUpper() + "_config.xml");
                var input = userInputProducts.FirstOrDefault(p => p.MainProductCode == MainProductCode) ?? new DsUserInputProduct();
                new XElement("BootStrapperConfig",
                    new XAttribute("InstanceGuid", InstanceGuid.ToString("B").ToUpper()),
                    new XAttribute("InstanceId", InstanceId),
                    new XAttribute("Action", BsInstallAction),
                    input.DsBootStrapperProperties.Select(p => new XElement("Property", new XAttribute("Name", p.Key), new XAttribute("Value", p.Value ?? string.Empty))),
                    SetupFeatures.Values.Select(f => new XElement("Feature", new XAttribute("Path", f.FeaturePath), new XAttribute("Selected", f.IsSelected)))).Save(file);
                releaseDvd.DsProductSetupsOnDvd[MainProductCode].BsConfigFile = file;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogErrorMessage("Could not write the bootstrapper configuration: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Notes in the instance's Add/Remove-Programs entry the features that this release now
        /// uses and no longer uses.
        /// </summary>
        public void ManageRefCounts()
        {
            var arp = new ArpMainEntry(InstanceGuid.ToString("B").ToUpper());
            if (!arp.RegKeyExists)
            {
                return;
            }

            foreach (string path in IncrementList)
            {
                arp.SetFeatureRefCountToRegistry(path, arp.GetFeatureRefCountFromRegistry(path) + 1);
            }

            foreach (string path in DecrementList)
            {
                arp.SetFeatureRefCountToRegistry(path, Math.Max(0, arp.GetFeatureRefCountFromRegistry(path) - 1));
            }
        }

        /// <summary>
        /// Adds the release to the releases that the installed instance serves, or removes it
        /// when the instance keeps none of its features.
        /// </summary>
        public void ManageReferencedReleases(string releaseName)
        {
            var arp = new ArpMainEntry(InstanceGuid.ToString("B").ToUpper());
            if (!arp.RegKeyExists)
            {
                return;
            }

            var releases = arp.GetReferencedRelasesFromRegistry();
            releases.Remove(releaseName);
            if (SetupFeatures.Values.Any(f => f.IsSelected))
            {
                releases.Add(releaseName);
            }

            arp.SetReferencedReleasesToRegistry(releases);
        }
    }
}
