using System;
using System.Collections.Generic;
using System.Linq;
using TorneTec.Hbc.Data;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// A processing unit of a smart platform: its entity in the data model, its register info and
    /// its node in the platform's hardware tree (the root of its own tree).
    /// </summary>
    public abstract class ProcessingUnit : IProcessingUnit, IPlatformObject, IPlatformInformation
    {
        private readonly IPlatformObject ownerPlatform;
        private readonly Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler;

        protected ProcessingUnit(IPlatformObject ownerPlatform, IPlatformRegisterInfo registerInfo, IObjectBase objectBase, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
        {
            this.ownerPlatform = ownerPlatform;
            this.modifyHandler = modifyHandler;
            RegisterInfo = registerInfo;
            ObjectBase = objectBase;
            SetDefaultIcons();
        }

        public IPlatformRegisterInfo RegisterInfo { get; }

        /// <summary>The unit's entity in the data model.</summary>
        public IObjectBase ObjectBase { get; }

        public string IPAddress => RegisterInfo?.IPAddress ?? SmartSynchronizer.Instance.GetValue(ObjectBase, "IPAddress") as string;

        public string MACAddress => SmartSynchronizer.Instance.GetValue(ObjectBase, "MacAddress") as string;

        public string PoName => RegisterInfo?.Name ?? SmartSynchronizer.Instance.GetValue(ObjectBase, "Name") as string;

        public string PoDisplayName => PoName;

        public abstract PlatformType PlatformType { get; }

        public abstract PlatformType ProvidedPlatformType { get; }

        /// <summary>The description of the unit's type.</summary>
        protected abstract string TypeDescription { get; }

        /// <summary>The image ids: stack, functional and connected, functional, not functional.</summary>
        protected List<int> Icons { get; } = new List<int>();

        /// <summary>The board number of the unit's node.</summary>
        public string DSNumber => (Root as SimpleHardwareNode)?.DSNumber;

        public IPlatformObject OwnerPlatform => ownerPlatform;

        /// <summary>The unit's node in its platform's hardware tree.</summary>
        public IHardwareNode Root => (ownerPlatform as IHardwareTree)?.FindNodes(n => n is SmartHardwareNode node && SmartSynchronizer.Instance.IsSame(node.Source, ObjectBase)).FirstOrDefault();

        /// <summary>The unit answers on the network (its entity is in the model).</summary>
        public bool IsProcessingUnitFunctional => ObjectBase != null;

        public bool IsConnected => (ownerPlatform as SmartPlatformBase)?.IsConnected ?? false;

        public IEnumerable<IHardwareNode> FindNodes(Predicate<IHardwareNode> match)
        {
            var found = new List<IHardwareNode>();
            if (Root != null)
            {
                (ownerPlatform as BasePlatformNG)?.FindNodes(Root, match, ref found);
            }
            return found;
        }

        protected virtual void SetDefaultIcons()
        {
            Icons.Add(100);
            Icons.Add(100);
            Icons.Add(101);
            Icons.Add(102);
        }

        public virtual bool HasPlatformInformation(PlatformInformation poInformation)
        {
            return poInformation == PlatformInformation.Name || poInformation == PlatformInformation.PlatformType || poInformation == PlatformInformation.PlatformTypeString || poInformation == PlatformInformation.IsRTAEraseSupported;
        }

        public virtual object GetPlatformInformation(PlatformInformation poInformation)
        {
            switch (poInformation)
            {
                case PlatformInformation.Name:
                    return PoName;
                case PlatformInformation.PlatformType:
                    return ProvidedPlatformType;
                case PlatformInformation.PlatformTypeString:
                    return TypeDescription;
                case PlatformInformation.IsRTAEraseSupported:
                    return true;
                default:
                    return null;
            }
        }

        /// <summary>The I/O platforms below the unit are read again from its node.</summary>
        public virtual void RefreshIOPlatforms()
        {
            Root?.RefreshUpdateElements();
        }

        public bool Create(object featureManager, object configuration) => true;

        public void Dispose()
        {
        }
    }
}
