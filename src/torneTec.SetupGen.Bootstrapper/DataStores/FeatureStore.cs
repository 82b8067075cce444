using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SetupGen.Bootstrapper.DataStores.Exceptions;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// The packages of the product's MSI files.
    /// </summary>
    public class PackageTree
    {
        private readonly List<Package> packages = new List<Package>();

        public IList<Package> Packages
        {
            get { return packages; }
        }

        /// <summary>
        /// The package with the GUID, or null.
        /// </summary>
        public Package GetPackageByGuid(Guid guid)
        {
            return packages.FirstOrDefault(p => p.Guid == guid);
        }
    }

    /// <summary>
    /// The features of the product and their selection.
    /// </summary>
    public class FeatureStore
    {
        private readonly List<Feature> features = new List<Feature>();
        private readonly PackageTree packageTree = new PackageTree();

        public PackageTree PackageTree
        {
            get { return packageTree; }
        }

        public IList<Feature> Features
        {
            get { return features; }
        }

        /// <summary>
        /// The GUIDs of the packages selected for installation.
        /// </summary>
        public ICollection<Guid> SelectedPackageGuids
        {
            get { return features.Where(f => f.NewSelectionState).Select(f => f.Package.Guid).ToList(); }
        }

        /// <summary>
        /// Adds the package of an installable MSI feature once.
        /// </summary>
        internal Feature AddFeature(string featureId, Guid guid, bool installed)
        {
            Feature feature = features.FirstOrDefault(f => f.Package.Guid == guid);
            if (null == feature)
            {
                var package = new Package(featureId, guid);
                packageTree.Packages.Add(package);
                feature = new Feature(package, installed);
                features.Add(feature);
            }

            return feature;
        }

        internal void Clear()
        {
            features.Clear();
            packageTree.Packages.Clear();
        }

        /// <summary>
        /// The feature with the name (feature ID) or the GUID, or null.
        /// </summary>
        public Feature GetFeature(string featureName)
        {
            Guid guid;
            bool isGuid = Guid.TryParse(featureName, out guid);
            return features.FirstOrDefault(f => string.Equals(f.Package.Name, featureName, StringComparison.OrdinalIgnoreCase)
                                                || (isGuid && f.Package.Guid == guid));
        }

        /// <summary>
        /// Selects only the named features; an unknown name throws.
        /// </summary>
        internal void SelectFeatures(ICollection<string> featureNames)
        {
            foreach (string name in featureNames)
            {
                if (null == GetFeature(name))
                {
                    throw new FeatureStoreSelectionException("Unknown feature \"" + name + "\".");
                }
            }

            foreach (Feature feature in features)
            {
                feature.NewSelectionState = featureNames.Any(n => feature == GetFeature(n));
            }
        }

        /// <summary>
        /// Marks every feature for removal.
        /// </summary>
        public void changeNewSelectionStateToUninstall()
        {
            foreach (Feature feature in features)
            {
                feature.NewSelectionState = false;
            }
        }
    }
}
