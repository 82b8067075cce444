/*
 * Defines the SCALEXIO platform on SmartPlatformBase and adds a ShowChannels option that controls
 * whether SmartChannel nodes are visible. ReadConfigurationItem reads the option into
 * showChannels. The visibility delegate installed in NewHardwareNodesBuilder consults that field,
 * and so does GetFromConfiguration. InitHardwareTree creates the builder and then the tree, each
 * only once. ChildrenChanged refreshes firmware-related properties of SmartUnit nodes outside the
 * network view, then asks every processing unit to refresh its IO platforms.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using TorneTec.Hbc.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// COM clients see IRTApplicationSupportingPlatform as the default interface. The class also
    /// implements IIOBoardSupportingPlatform.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class SCALEXIOPlatform : SmartPlatformBase, IIOBoardSupportingPlatform
    {
        /// <summary>
        /// False until a ShowChannels configuration item is read. The visibility delegate reads
        /// this field at call time, so a later change affects later visibility checks.
        /// </summary>
        private bool showChannels;
        IPlatformCreationInfo creationInfoInternal;

        public SCALEXIOPlatform() : base()
        {
            automationFacadeType = typeof(SCALEXIOPlatformAutomation);
        }

        public SCALEXIOPlatform(IPlatformCreationInfo creationInfo, string platformName)
            : base(creationInfo, platformName)
        {
            automationFacadeType = typeof(SCALEXIOPlatformAutomation);

            creationInfoInternal = creationInfo;
        }

        protected override PlatformType PlatformTypeInternal
        {
            get
            {
                return PlatformType.SCALEXIO;
            }
        }

        public override string PlatformNodes
        {
            get
            {
                return SmartPlatforms.Properties.Resources.PlatformNodes_SCALEXIO;
            }
        }

        protected override int GetSubModuleNumber()
        {
            // Parses the DS_SUBMODUL resource string as an int; a non-numeric value makes
            // Int32.Parse throw FormatException.
            return System.Int32.Parse(SmartPlatforms.Properties.Resources.DS_SUBMODUL);
        }

        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            object ret = null;
            switch (poInformation)
            {
                case PlatformInformation.PO_INFO_TYPENAME:
                    ret = SmartPlatforms.Properties.Resources.SCALEXIOPlatformTypeString;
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
                case PlatformInformation.PO_INFO_ENABLE_AUTOMATION:
                    ret = true;
                    break;
                default:
                    ret = base.HasPlatformInformationInternal(poInformation);
                    break;
            }
            return ret;
        }

        protected override HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
        {
            SCALEXIOHardwareNodesBuilder builder = new SCALEXIOHardwareNodesBuilder(this, XmlParserInternal, uniqueStringGetter, modifyHandler, GetFromConfiguration, objectBase);
            // The delegate captures this instance, not the current flag value. For example, a node
            // of type SmartChannel is visible only while showChannels is true, and a node of any
            // other type is always visible.
            builder.NodeVisibilityGetterFunctor = n =>
            {
                bool ret = true;
                if (n.HardwareType == "SmartChannel")
                {
                    ret = showChannels;
                }
                return ret;
            };

            return builder;
        }

        protected override void ReadConfigurationItem(string key, object value)
        {
            if (key == "ShowChannels")
            {
                // The value must be a string holding an integer: "0" gives false, and any other
                // integer, such as "1", gives true. If the value is not a string, the as cast
                // yields null and int.Parse throws ArgumentNullException. The return keeps the
                // base class from seeing this key.
                showChannels = Convert.ToBoolean(int.Parse(value as string));
                return;
            }

            base.ReadConfigurationItem(key, value);
        }

        /// <summary>
        /// ShowChannels is answered from the field; every other option is answered by the base.
        /// </summary>
        protected override bool GetFromConfiguration(string option)
        {
            if (option == "ShowChannels")
            {
                return showChannels;
            }
            return base.GetFromConfiguration(option);
        }

        public override bool Create(object featureManager, object configuration)
        {
            // base.Create runs first, so the hardware tree can be searched afterwards, and its
            // result is returned unchanged.
            bool ret = base.Create(featureManager, configuration);
            
            if (HardwareTreeInternal.FindNodes(z => z.HardwareType == "ProcessingUnit").Count() > 1)
            {
                automationFacadeType = typeof(SCALEXIOPlatformAutomation);
            }

            return ret;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void InitHardwareTree(bool connected)
        {
            // Each step runs only while its field is null, so repeated calls keep the existing
            // builder and tree. The builder must exist before the tree, because the tree's root
            // comes from the builder's CreateHardwareNodes.
            if (HardwareNodesBuilderInternal == null)
            {
                // StringGeneratorInternal.Generate serves as the unique-string getter, and
                // HandleModification serves as the modify handler.
                HardwareNodesBuilderInternal = NewHardwareNodesBuilder(StringGeneratorInternal.Generate, HandleModification);
            }

            if (HardwareTreeInternal == null)
            {
                HardwareTreeInternal = new HardwareTree(this)
                {
                    Root = HardwareNodesBuilderInternal.CreateHardwareNodes()
                };
            }
        }

        protected override void ConnectToHardware(int runningState)
        {
            base.ConnectToHardware(runningState);
        }

        protected override bool CheckViewIsNetworkView()
        {
            return this.platformView == PlatformView.PlatformViewNetwork;
        }


        protected override ProcessingUnit NewProcessingUnit(IPlatformRegisterInfo puRegisterInfo, IObjectBase puObjectBase)
        {
            // Passing HandleModification lets the SCALEXIO unit report node modifications to this
            // platform.
            return new ScalexioProcessingUnit(this, puRegisterInfo, puObjectBase, HandleModification);
        }

        public override void ChildrenChanged(IEnumerable<IHardwareNode> topNodes)
        {
            base.ChildrenChanged(topNodes);

            // The base handles the change first. The SmartUnit refresh is skipped in the network
            // view and also before the tree exists.
            if (!CheckViewIsNetworkView() && HardwareTreeInternal != null)
            {
                var allSmartUnitNode = HardwareTreeInternal.FindNodes(node => node.HardwareType == "SmartUnit");

                if (allSmartUnitNode != null)
                {
                    foreach (var smartUnitNode in allSmartUnitNode)
                    {
                        // Each SmartUnit node gets its own list naming the two properties to
                        // update.
                        List<string> propertiesToUpdate = new List<string>();
                        propertiesToUpdate.Add("BackplaneFpgaVersion");
                        propertiesToUpdate.Add("CompliantFirmware");
                        smartUnitNode.UpdateProperties(propertiesToUpdate);
                    }
                }
            }

            // This loop runs in every view, and null entries in ProcessingUnits are skipped.
            foreach (ProcessingUnit pu in ProcessingUnits)
            {
                if (pu != null)
                {
                    pu.RefreshIOPlatforms();
                }
            }
        }

        /// <summary>
        /// Applies the same rule as the visibility delegate: only SmartChannel nodes depend on
        /// showChannels.
        /// </summary>
        bool IsShowCHannel(IHardwareNode node)
        {
            bool returnValue = true;
            if (node.HardwareType == "SmartChannel")
            {
                returnValue = showChannels;
            }
            return returnValue;
        }
    }
}
