using System;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// A package of the product: one installable MSI feature, named by its feature ID.
    /// </summary>
    public class Package
    {
        public Package(string name, Guid guid)
        {
            Name = name;
            Guid = guid;
        }

        public string Name { get; private set; }

        public Guid Guid { get; private set; }
    }

    /// <summary>
    /// The selection of a package: installed before this run, and selected for after it.
    /// </summary>
    public class Feature
    {
        public Feature(Package package, bool oldInstallationState)
        {
            Package = package;
            OldInstallationState = oldInstallationState;
            NewSelectionState = oldInstallationState;
        }

        public Package Package { get; private set; }

        /// <summary>
        /// True when the feature was installed before this run.
        /// </summary>
        public bool OldInstallationState { get; set; }

        /// <summary>
        /// True when the feature is to be installed after this run.
        /// </summary>
        public bool NewSelectionState { get; set; }

        public bool ToBeInstalled
        {
            get { return NewSelectionState; }
        }

        public bool InitialSelectedOrTwinSelectedState
        {
            get { return OldInstallationState; }
        }
    }
}
