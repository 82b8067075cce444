using System;
using System.Collections.Generic;

namespace torneTec.PlatformManagement.FwUpdateManager
{
    /// <summary>
    /// One firmware component (or a group of them) in the update tree that the engine hands to
    /// its hosts: the versions on the hardware and in the archive, how they compare, and where the
    /// component sits in the platform.
    /// </summary>
    public interface IFwUpdateElement
    {
        /// <summary>Identifies the element in progress reports.</summary>
        Guid Guid { get; }

        IFwUpdateElement Parent { get; }
        IEnumerable<IFwUpdateElement> Children { get; }
        bool IsUpdatable { get; }
        string DisplayName { get; }
        string VersionCompareResult { get; }
        string CurrentVersion { get; }
        string AvailableVersion { get; }
        string UpdateState { get; set; }
        int UpdateOrder { get; }
        int SlotNumber { get; }
        string ElementTreePath { get; }
    }

    public class FwUpdateElement : IFwUpdateElement
    {
        public FwUpdateElement(FwUpdateElement parent, List<FwUpdateElement> children, bool isUpdatable, string displayName, string versionCompareResult, string currentVersion, string availableVersion, string updateState, int updateOrder, int slotNumber, string elementTreePath)
        {
            Parent = parent;
            Children = children;
            IsUpdatable = isUpdatable;
            DisplayName = displayName;
            VersionCompareResult = versionCompareResult;
            CurrentVersion = currentVersion;
            AvailableVersion = availableVersion;
            UpdateState = updateState;
            UpdateOrder = updateOrder;
            SlotNumber = slotNumber;
            ElementTreePath = elementTreePath;
        }

        public Guid Guid { get; } = Guid.NewGuid();

        public FwUpdateElement Parent { get; }
        public IEnumerable<FwUpdateElement> Children { get; }
        public bool IsUpdatable { get; }
        public string DisplayName { get; }
        public string VersionCompareResult { get; }
        public string CurrentVersion { get; }
        public string AvailableVersion { get; }
        public string UpdateState { get; set; }
        public int UpdateOrder { get; }
        public int SlotNumber { get; }
        public string ElementTreePath { get; }

        IFwUpdateElement IFwUpdateElement.Parent => Parent;
        IEnumerable<IFwUpdateElement> IFwUpdateElement.Children => Children;
    }
}
