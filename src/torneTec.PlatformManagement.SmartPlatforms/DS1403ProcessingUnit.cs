/*
 * Specializes ProcessingUnit for the DS1403. It reports DS1403 as both its platform type and
 * provided type, and it picks its image from a four-entry icon list according to its functional
 * and connection state. SetDefaultIcons fills that list, and GetPlatformInformation reads entries
 * 1 to 3 of it.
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
    public class DS1403ProcessingUnit : ProcessingUnit
    {
        public DS1403ProcessingUnit(IPlatformObject ownerPlatform, IPlatformRegisterInfo registerInfo, IObjectBase objectBase, Func<torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.HardareNodeModifyReason, torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareNode, object, bool> modifyHandler)
            : base(ownerPlatform, registerInfo, objectBase, modifyHandler)
        {
        }

        public override torneTec.PlatformManagement.Automation.PlatformType PlatformType
        {
            get 
            {
                return torneTec.PlatformManagement.Automation.PlatformType.DS1403;
            }
        }

        public override torneTec.PlatformManagement.Automation.PlatformType ProvidedPlatformType
        {
            get 
            {
                return torneTec.PlatformManagement.Automation.PlatformType.DS1403;
            }
        }

        protected override string TypeDescription
        {
            get
            {
                return torneTec.PlatformManagement.SmartPlatforms.Properties.Resources.Ds1403PlatformTypeString;
            }
        }

        public override bool HasPlatformInformation(PlatformInformation poInformation)
        {
            bool ret = false;
            switch (poInformation)
            {
                // Claims an image id so that callers ask for it; GetPlatformInformation computes
                // that id from the icon list.
                case PlatformInformation.PO_INFO_IMAGE_ID:
                    ret = true;
                    break;
                default:
                    ret = base.HasPlatformInformation(poInformation);
                    break;
            }
            return ret;
        }

        public override object GetPlatformInformation(PlatformInformation poInformation)
        {
            object ret = null;

            switch (poInformation)
            {
                case PlatformInformation.PO_INFO_IMAGE_ID:
                    // With the defaults from SetDefaultIcons, a functional connected unit gets 100
                    // (index 1), a functional but disconnected unit gets 107 (index 2), and a
                    // non-functional unit gets 106 (index 3). ElementAtOrDefault returns the
                    // element type's default instead of throwing if the list is shorter than that.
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
                default:
                    ret = base.GetPlatformInformation(poInformation);
                    break;
            }

            return ret;
        }

        protected override void SetDefaultIcons()
        {
            // Order sets meaning: indices 0 and 1 both hold 100, index 2 is the disconnected image
            // and index 3 is the non-functional image. These methods add to the list and do not
            // clear it first.
            Icons.Add(100);
            Icons.Add(100);
            Icons.Add(107);
            Icons.Add(106);
        }
    }
}
