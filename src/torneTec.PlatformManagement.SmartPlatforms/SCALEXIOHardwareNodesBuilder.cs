/*
 * Supplies the SCALEXIO data that SmartHardwareNodesBuilder asks for: the role-to-hardware-type
 * table, the platform number string, and a processing-unit number chosen for each object. The
 * three roles Rtpc, RtpcBase and ProcessorBoardVariant all map to ProcessingUnit. DSNumber tells
 * the ProcessorBoardVariant case apart by asking SmartSynchronizer about the object's role.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using System.Collections.Generic;
using TorneTec.Hbc.Data;

namespace torneTec.PlatformManagement.Platforms
{
    public sealed class SCALEXIOHardwareNodesBuilder : SmartHardwareNodesBuilder
    {
        /// <summary>
        /// Keys are role names and values are hardware type names, and the keys must be unique or
        /// construction throws. Lookups are case-sensitive with the default comparer, so the key
        /// Harddrive matches only that exact spelling even though its value is spelled HardDrive.
        /// The spaces inside some entries have no effect on the strings.
        /// </summary>
        private readonly Dictionary<string, string> roleHardwareTypePairs = new Dictionary<string, string>()
                                                                                {
                                                                                    {"Unit", "SmartUnit"},
                                                                                    {"Rack", "SmartRack"},
                                                                                    {"AngleUnit", "SmartAngleUnit"},
                                                                                    {"IOChannel", "SmartChannel"},
                                                                                    {"Rtpc", "ProcessingUnit"},
                                                                                    {"IOBoard", "SmartIoBoard"},
                                                                                    {"AngleUnitSet", "SmartAngleUnits"},
                                                                                    {"Netc", "SmartIOCNETLinkBoard"},
                                                                                    {"IocnetRouter", "SmartIOCNETRouter"},
                                                                                    {"IOChannelSet", "SmartChannelGroup"},
                                                                                    {"IOModule", "SmartIOModule"},
                                                                                    {"RtpcBase", "ProcessingUnit"},
                                                                                    {"ProcessorBoardVariant", "ProcessingUnit"},
                                                                                    {"EthernetAdapter", "EthernetAdapter"},
                                                                                    {"EthernetAdapterSet", "EthernetAdapterSet"},
                                                                                    {"ThirdPartySolution", "ThirdPartySolution"},
                                                                                    {"IocnetExtensionBoard","IocnetExtensionBoard" },
                                                                                    {"PluginIOBoard", "PluginIOBoard"},
                                                                                    {"SlotIOBoard", "SlotIOBoard"},
                                                                                    {"Harddrive", "HardDrive"},
                                                                                    {"EthernetSwitch", "EthernetSwitch"},
                                                                                    {"EthernetSwitchSet", "EthernetSwitchSet"},
                                                                                    {"InterBoardConnection", "InterBoardConnection" },
                                                                                    {"SwitchPort" , "EthernetSwitchPort" },
                                                                                    {"MultiGigabitOptoTransceiver", "MultiGigabitOptoTransceiver"}
                                                                                };

        /// <summary>
        /// Forwards platform, parser, unique-string getter, modify handler and object base to the
        /// base constructor.
        /// </summary>
        public SCALEXIOHardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser xmlParser, System.Func<string, string> uniqueStringGetter, System.Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, System.Func<string, bool> configurationGetter, IObjectBase objectBase)
            : base(platform, xmlParser, uniqueStringGetter, modifyHandler, objectBase)
        {
        }

        protected override Dictionary<string, string> PlatformSpecificRoleHwTypePairs
        {
            get { return roleHardwareTypePairs; }
        }

        protected override string DSNumberOfPlatform
        {
            get
            {
                return "SCALEXIO";
            }
        }

        /// <summary>
        /// A null objectBase short-circuits before the role check, so the synchronizer is never
        /// called with null, and it yields SCALEXIOProcessingUnit. For example, an object for which
        /// IsOfRole reports ProcessorBoardVariant gets DS6001ProcessingUnit, and every other object
        /// gets SCALEXIOProcessingUnit.
        /// </summary>
        protected override string DSNumber(IObjectBase objectBase)
        {
            if (objectBase != null && SmartSynchronizer.Instance.IsOfRole(objectBase, "ProcessorBoardVariant"))
            {
                return "DS6001ProcessingUnit";
            }

            return "SCALEXIOProcessingUnit";

        }
    }
}
