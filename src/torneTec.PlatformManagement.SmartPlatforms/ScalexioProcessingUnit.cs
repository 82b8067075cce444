/*
 * Specializes ProcessingUnit for SCALEXIO. It reports SCALEXIO as both platform type and provided
 * type, uses a fixed four-icon set for DS6001 units and the base icons otherwise, and answers
 * image id and stack id queries from the icon list. Index 0 serves as the stack id, and indices 1
 * to 3 serve as the state-dependent image id.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using TorneTec.Hbc.Data;
using System;
using System.Linq;

namespace torneTec.PlatformManagement.Platforms
{
    public class ScalexioProcessingUnit : ProcessingUnit
    {
        public ScalexioProcessingUnit(IPlatformObject ownerPlatform, IPlatformRegisterInfo registerInfo, IObjectBase objectBase, Func<torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.HardareNodeModifyReason, torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareNode, object, bool> modifyHandler)
            : base(ownerPlatform, registerInfo, objectBase, modifyHandler)
        {
        }

        protected override void SetDefaultIcons()
        {
            // The comparison is exact and case-sensitive, so only a DSNumber equal to DS6001 gets
            // the fixed set.
            if (DSNumber == "DS6001")
            {
                Icons.Add(100);
                Icons.Add(100);
                Icons.Add(107);
                Icons.Add(106);
            }
            else
            {
                base.SetDefaultIcons();
            }
        }

        public override bool HasPlatformInformation(PlatformInformation poInformation)
        {
            bool ret = false;
            switch (poInformation)
            {
                // Claims a stack id, which GetPlatformInformation takes from icon index 0.
                case PlatformInformation.PO_INFO_STACK_ID:
                    ret = true;
                    break;
                default:
                    ret = base.HasPlatformInformation(poInformation);
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Returns true when DSNumber is null or empty, or when it contains the resource string as
        /// an ordinal, case-sensitive substring.
        /// </summary>
        private bool IsRTPCType()
        {
            bool ret = false;
            if (String.IsNullOrEmpty(DSNumber) ||
                DSNumber.Contains(PlatformObjects.Properties.Resources.IDS_SCALEXIO_TYPE_DSNUMBER_DSX))
            {
                ret = true;
            }
            return ret;
        }

        public override object GetPlatformInformation(PlatformInformation poInformation)
        {
            object ret = null;
            switch (poInformation)
            {
                case PlatformInformation.PO_INFO_IMAGE_ID:
                    // For a DS6001 unit, a functional connected unit gets 100, a functional
                    // disconnected unit gets 107 and a non-functional unit gets 106. For other
                    // units the values depend on what the base icon set contains. A missing index
                    // yields the element type's default.
                    if (IsProcessingUnitFunctional)
                    {
                        if (IsConnected)
                        {
                            ret = Icons.ElementAtOrDefault(1);
                        }
                        else
                        {
                            ret = Icons.ElementAtOrDefault(2);
                        }
                    }
                    else
                    {
                        ret = Icons.ElementAtOrDefault(3);
                    }
                    break;
                case PlatformInformation.PO_INFO_STACK_ID:
                    // The stack id is icon index 0, which is 100 for a DS6001 unit.
                    ret = Icons.ElementAtOrDefault(0);
                    break;
                default:
                    ret = base.GetPlatformInformation(poInformation);
                    break;
            }

            return ret;
        }

        public override PlatformType PlatformType
        {
            get { return PlatformType.SCALEXIO; }
        }

        public override PlatformType ProvidedPlatformType
        {
            get { return PlatformType.SCALEXIO; }
        }

        protected override string TypeDescription
        {
            get
            {
                return SmartPlatforms.Properties.Resources.SCALEXIOPuTypeDescription;
            }
        }

    }
}
