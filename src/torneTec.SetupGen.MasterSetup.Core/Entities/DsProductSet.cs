using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.Core.Entities
{
    /// <summary>
    /// A product set of the release: what the user selects, one or more instances of a group of
    /// product features.
    /// </summary>
    public class DsProductSet : IComparable<DsProductSet>
    {
        public string UniqueProductSetName { get; set; } = string.Empty;

        public string UiName { get; set; } = string.Empty;

        public string UiDescription { get; set; } = string.Empty;

        /// <summary>
        /// Position in the selection list.
        /// </summary>
        public int SortOrder { get; set; }

        public bool? MultiInstance { get; set; }

        /// <summary>
        /// Disk space that an instance needs, in MB.
        /// </summary>
        public float DiskCostMb { get; set; }

        public List<string> ProductSetDependencies { get; set; } = new List<string>();

        /// <summary>
        /// Unique names of the extra licences that the set needs.
        /// </summary>
        public List<string> Eulas { get; set; } = new List<string>();

        public List<DsProductSetInstance> DsProductSetInstances { get; set; } = new List<DsProductSetInstance>();

        public string UiProdSetLockMessage { get; set; } = string.Empty;

        public string UiProdSetLockMessageDetails { get; set; } = string.Empty;

        public string UiProdSetWarnMessage { get; set; } = string.Empty;

        public string UiProdSetWarnMessageDetails { get; set; } = string.Empty;

        public bool NotOnMedia { get; set; }

        /// <summary>
        /// The features of all instances.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore, System.Runtime.Serialization.IgnoreDataMember]
        public IEnumerable<DsProductFeature> DsProductFeatures => DsProductSetInstances.SelectMany(i => i.DsProductFeatures);

        /// <summary>
        /// A copy for the dialogs, which change it while the session keeps this one. In a repair
        /// the installed instances start as kept; after a loaded answer file or an aborted run
        /// the current actions stay as they are.
        /// </summary>
        public DsProductSet Clone(bool repair, bool loadedFromFile, bool aborted)
        {
            var copy = (DsProductSet)MemberwiseClone();
            copy.ProductSetDependencies = new List<string>(ProductSetDependencies);
            copy.Eulas = new List<string>(Eulas);
            copy.DsProductSetInstances = DsProductSetInstances.Select(i => i.Clone()).ToList();
            if (repair && !loadedFromFile && !aborted)
            {
                copy.DsProductSetInstances.Where(i => i.IsInstalled).ToList().ForEach(i => i.UiActionState = InstallationActionStateEnum.Keep);
            }

            copy.DsProductSetInstances.ForEach(i => { i.UiActionDefaultState = i.UiActionState; i.Parent = copy; });
            return copy;
        }

        /// <summary>
        /// A set found by a search is one hit: its place among the set's hits and their count.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore, System.Runtime.Serialization.IgnoreDataMember]
        public int UiSearchIndex => 1;

        [System.Xml.Serialization.XmlIgnore, System.Runtime.Serialization.IgnoreDataMember]
        public int UiSearchCount => 1;

        public int CompareTo(DsProductSet other)
        {
            int order = SortOrder.CompareTo(other?.SortOrder ?? 0);
            return order != 0 ? order : string.Compare(UiName, other?.UiName, StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// True when the name, the unique name or the description holds the term, ignoring case.
        /// </summary>
        public bool HasSearchTerm(string search)
        {
            return new[] { UiName, UniqueProductSetName, UiDescription }.Any(text => !string.IsNullOrEmpty(text) && text.IndexOf(search, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        /// <summary>
        /// One summary line for each instance with the given action. With references, a line
        /// names the other releases that use the instance's products (and only instances that
        /// have such releases are listed). forecastNotInstallable adds the chosen instances of a
        /// locked set, which can't be installed.
        /// </summary>
        public string GetSummary(InstallationActionStateEnum state, List<string> referencedReleases, bool withReferences = false, bool forecastNotInstallable = false)
        {
            var sb = new StringBuilder();
            foreach (var instance in DsProductSetInstances.Where(i => i.UiActionState == state
                || (forecastNotInstallable && !string.IsNullOrEmpty(UiProdSetLockMessage) && i.UiActionState == InstallationActionStateEnum.Install)))
            {
                string name = string.IsNullOrEmpty(instance.UiName) ? UiName : instance.UiName;
                if (!withReferences)
                {
                    sb.Append("    " + name + "\n");
                    continue;
                }

                var releases = instance.Products.SelectMany(p => p.ReferencedReleases).Distinct().Where(r => referencedReleases == null || referencedReleases.Contains(r)).ToList();
                if (releases.Count > 0)
                {
                    sb.Append("    " + name + " (" + string.Join(", ", releases) + ")\n");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The install folders of products that are installed for this set but belong to no
        /// instance of the release any more, one a line; the ignored product codes are left out.
        /// </summary>
        public string GetOrphanInstallPathes(List<Guid> ignoredGuids)
        {
            var paths = DsProductSetInstances
                .Where(i => i.SelectionState == SelectionStateEnum.InstalledAndNotSelected)
                .SelectMany(i => i.Products)
                .Where(p => (ignoredGuids == null || !ignoredGuids.Contains(p.TransformedMpc)) && !string.IsNullOrEmpty(p.UiPath))
                .Select(p => p.UiPath)
                .Distinct();
            return string.Join("\n", paths);
        }
    }

    /// <summary>
    /// A list of product sets, as the search returns it.
    /// </summary>
    public class DsProductSetCollection : ObservableCollection<DsProductSet>
    {
        public DsProductSetCollection()
        {
        }

        public DsProductSetCollection(IEnumerable<DsProductSet> productSets) : base(productSets)
        {
        }

        /// <summary>
        /// The position of the current set when the sets are stepped through (as the search
        /// results are), from 0; the steps wrap around.
        /// </summary>
        public int Index { get; private set; }

        public DsProductSet GetFirst() => Step(-Index);

        public DsProductSet GetNext() => Step(1);

        public DsProductSet GetPrevious() => Step(-1);

        private DsProductSet Step(int by)
        {
            Index = ((Index + by) % Count + Count) % Count;
            return this[Index];
        }
    }

    /// <summary>
    /// One installable instance of a product set.
    /// </summary>
    public class DsProductSetInstance
    {
        private InstallationActionStateEnum? uiActionState;
        private List<DsProductFeature> productFeatures = new List<DsProductFeature>();

        public string InstanceId { get; set; } = "0";

        public string UiName { get; set; } = string.Empty;

        /// <summary>
        /// The set in the dialogs that holds this instance.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore, System.Runtime.Serialization.IgnoreDataMember]
        public DsProductSet Parent { get; set; }

        /// <summary>
        /// A product of the instance is installed in an inactive installation set.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore, System.Runtime.Serialization.IgnoreDataMember]
        public bool Inaktiv { get; set; }

        /// <summary>
        /// Names the instance in the dialogs: the set's unique name, '#' and the instance id.
        /// </summary>
        public string UiIdent { get; set; } = string.Empty;

        /// <summary>
        /// Appended to each product's folder, so that instances don't share one.
        /// </summary>
        public string UiInstancePathPostfix { get; set; } = string.Empty;

        public SelectionStateEnum SelectionState { get; set; } = SelectionStateEnum.NotSelected;

        /// <summary>
        /// The action shown before the user changes anything.
        /// </summary>
        public InstallationActionStateEnum UiActionDefaultState { get; set; } = InstallationActionStateEnum.NoChanges;

        /// <summary>
        /// The action that the user chose; unless set, the one that the selection state means.
        /// </summary>
        public InstallationActionStateEnum UiActionState
        {
            get { return uiActionState ?? ActionOf(SelectionState); }
            set { uiActionState = value; }
        }

        public List<DsProductFeature> DsProductFeatures
        {
            get
            {
                productFeatures.ForEach(f => f.InstanceId = InstanceId);
                return productFeatures;
            }
            set { productFeatures = value ?? new List<DsProductFeature>(); }
        }

        /// <summary>
        /// The products that are installed for this instance, from the Add/Remove-Programs list.
        /// </summary>
        public List<DsUIProduct> Products { get; set; } = new List<DsUIProduct>();

        /// <summary>
        /// Gives every feature the selection of the instance.
        /// </summary>
        public void PropagateSelectionStateToProductFeatures()
        {
            foreach (var feature in DsProductFeatures)
            {
                feature.SelectionStatePf = SelectionState;
            }
        }

        /// <summary>
        /// True when a feature's product instance is installed with that feature counted.
        /// </summary>
        public bool IsInstalled => DsProductFeatures.Any(f => new ArpMainEntry(f.TransformedMpc.ToString("B").ToUpper()).GetFeatureRefCountFromRegistry(f.FeaturePath) > 0);

        /// <summary>
        /// Takes the selection from the action chosen for the dialog's copy of the instance. A
        /// recorded choice (configOnly) is Selected or NotSelected; a repair marks the installed
        /// instances to repair (HalfyChecked) and keeps the other installed ones
        /// (SelectedForInstallation, InstalledButNotSelected); otherwise an installed instance is
        /// kept or removed and another one installed or left.
        /// </summary>
        public void SetSelectionState(DsProductSetInstance chosen, bool configOnly, bool modify, bool repair)
        {
            var action = chosen.UiActionState;
            bool wanted = action != InstallationActionStateEnum.Uninstall && action != InstallationActionStateEnum.NoChanges && action != InstallationActionStateEnum.NoAction
                && action != InstallationActionStateEnum.NotInstallable && action != InstallationActionStateEnum.Unchanged && action != InstallationActionStateEnum.Uninstall_Unavailable_Read_Only;
            bool installed = !configOnly && IsInstalled;
            if (configOnly)
            {
                SelectionState = wanted ? SelectionStateEnum.Selected : SelectionStateEnum.NotSelected;
            }
            else if (repair)
            {
                SelectionState = !installed ? SelectionStateEnum.NotSelected
                    : action == InstallationActionStateEnum.Repair || action == InstallationActionStateEnum.Reinstall ? SelectionStateEnum.HalfyChecked
                    : wanted ? SelectionStateEnum.SelectedForInstallation : SelectionStateEnum.InstalledButNotSelected;
            }
            else
            {
                SelectionState = wanted ? (installed ? SelectionStateEnum.InstalledAndSelected : SelectionStateEnum.Selected)
                    : (installed ? SelectionStateEnum.InstalledAndNotSelected : SelectionStateEnum.NotSelected);
            }

            UiActionState = chosen.UiActionState;
            Logger.Instance.LogInfoMessage("Instance <{0}>: action {1}, selection {2}", UiIdent, UiActionState, SelectionState);
            PropagateSelectionStateToProductFeatures();
        }

        public DsProductSetInstance Clone()
        {
            var copy = (DsProductSetInstance)MemberwiseClone();
            copy.productFeatures = productFeatures.Select(f => (DsProductFeature)f.Clone()).ToList();
            copy.Products = new List<DsUIProduct>(Products);
            return copy;
        }

        public static InstallationActionStateEnum ActionOf(SelectionStateEnum state)
        {
            switch (state)
            {
                case SelectionStateEnum.Selected:
                case SelectionStateEnum.SelectedFixed:
                case SelectionStateEnum.ImplicitSelected:
                case SelectionStateEnum.SelectedForInstallation:
                case SelectionStateEnum.NotInstalledButSelectedViaUnattended:
                    return InstallationActionStateEnum.Install;
                case SelectionStateEnum.InstalledAndSelected:
                    return InstallationActionStateEnum.Keep;
                case SelectionStateEnum.InstalledAndNotSelected:
                case SelectionStateEnum.ExplicitUnselected:
                    return InstallationActionStateEnum.Uninstall;
                default:
                    return InstallationActionStateEnum.NoChanges;
            }
        }
    }

    /// <summary>
    /// A feature of a product that a product-set instance installs.
    /// </summary>
    public class DsProductFeature : ICloneable
    {
        public object Clone() => MemberwiseClone();

        /// <summary>
        /// True when the setup's folder is fixed by the release (the user's target folder does
        /// not apply).
        /// </summary>
        public bool FixedTargetDir { get; set; }

        public Guid MainProductCode { get; set; }

        /// <summary>
        /// The feature's path in the product's feature tree, such as Main\Docs.
        /// </summary>
        public string FeaturePath { get; set; } = string.Empty;

        public string InstanceId { get; set; } = "0";

        /// <summary>
        /// The product code of the instance: the main product code whose closing 0 is the
        /// instance id.
        /// </summary>
        public Guid TransformedMpc => DsBootStrapperSession.TransformMpc(MainProductCode, InstanceId);

        public SelectionStateEnum SelectionStatePf { get; set; } = SelectionStateEnum.NotSelected;

        public int ReferenceCount { get; set; }

        public bool IgnoreDiscCostData { get; set; }

        public bool UnselectOnUninstallAll { get; set; }

        public string InstallLocation { get; set; } = string.Empty;

        public bool InstallLocation8Dot3NamingEnabled { get; set; }

        /// <summary>
        /// True for the states that install or keep the feature.
        /// </summary>
        public bool IsSelected => SelectionStatePf == SelectionStateEnum.Selected || SelectionStatePf == SelectionStateEnum.SelectedFixed
            || SelectionStatePf == SelectionStateEnum.ImplicitSelected || SelectionStatePf == SelectionStateEnum.SelectedForInstallation
            || SelectionStatePf == SelectionStateEnum.NotInstalledButSelectedViaUnattended || SelectionStatePf == SelectionStateEnum.InstalledAndSelected;
    }

    /// <summary>
    /// An installed product of a product-set instance, as the dialogs list it.
    /// </summary>
    public class DsUIProduct
    {
        public Guid TransformedMpc { get; set; }

        public string UiName { get; set; } = string.Empty;

        public string UiPath { get; set; } = string.Empty;

        public string UiSubFolder { get; set; } = string.Empty;

        public string UiBitSize { get; set; } = string.Empty;

        public bool CpForceTargetdir { get; set; }

        public bool UseUnchangedInstallPath { get; set; }

        public List<string> ReferencedReleases { get; set; } = new List<string>();
    }
}
