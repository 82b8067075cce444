/*
 * Defines the DS1403 platform by plugging DS1403 types into SmartPlatformBase: its automation
 * facade type, the processing unit and hardware-nodes builder it creates, its node description
 * resource and its platform type. Platform information queries are answered for a few keys here,
 * and the base answers every other key. Both constructors set the facade type after the base
 * constructor has finished.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using TorneTec.Hbc.Data;
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// COM clients get IRTApplicationSupportingPlatform as the default interface, and AutoDispatch
    /// provides a late-bound class interface.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class DS1403Platform : SmartPlatformBase
    {
        public DS1403Platform()
            : base()
        {
            // This assignment runs after base() returns, so it replaces any value the base
            // constructor assigned.
            this.automationFacadeType = typeof(DS1403PlatformAutomation);
        }
        public DS1403Platform(IPlatformCreationInfo creationInfo, string platformName)
            : base(creationInfo, platformName)
        {
            this.automationFacadeType = typeof(DS1403PlatformAutomation);
        }

        protected override ProcessingUnit NewProcessingUnit(IPlatformRegisterInfo puRegisterInfo, IObjectBase puObjectBase)
        {
            // Passing HandleModification lets the new unit report node modifications to this
            // platform's handler.
            return new DS1403ProcessingUnit(this, puRegisterInfo, puObjectBase, HandleModification);
        }


        protected override HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
        {
            // The builder receives this platform's parser, configuration lookup and object base
            // together with the delegates supplied by the caller.
            return new DS1403HardwareNodesBuilder(this, XmlParserInternal, uniqueStringGetter, modifyHandler, GetFromConfiguration, objectBase);
        }

        public override string PlatformNodes
        {
            get
            {
                return SmartPlatforms.Properties.Resources.PlatformNodes_DS1403;
            }
        }
        protected override PlatformType PlatformTypeInternal
        {
            get
            {
                return PlatformType.DS1403;
            }
        }
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            object ret = null;
            // The image id is the fixed number 132, and the type name comes from a resource
            // string. Every other key falls through to the base.
            switch (poInformation)
            {
                case PlatformInformation.PO_INFO_IMAGE_ID:
                    ret = 132;
                    break;
                case PlatformInformation.PO_INFO_TYPENAME:
                    ret = SmartPlatforms.Properties.Resources.Ds1403PlatformTypeString;
                    break;
                default:
                    ret = base.GetPlatformInformationInternal(poInformation);
                    break;
            }
            return ret;
        }

        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            bool ret = false;
            switch (poInformation)
            {
                // Automation is reported as enabled for this platform, and every other key is
                // answered by the base.
                case PlatformInformation.PO_INFO_ENABLE_AUTOMATION:
                    ret = true;
                    break;
                default:
                    ret = base.HasPlatformInformationInternal(poInformation);
                    break;
            }
            return ret;
        }
        protected override bool CheckViewIsNetworkView()
        {
            return this.platformView == PlatformView.PlatformViewNetwork;
        }

        /// <summary>
        /// Accepts every parse result, whatever its content or the value of isLoading.
        /// </summary>
        protected override bool CheckRtpInfos(torneTec.InterfaceDefinitions.PlatformManagement.Internal.ISdfParseResult2 parseResult, bool isLoading = true)
        {
            return true;
        }
    }
}
