/*
 * Supplies the DS1403 data that SmartHardwareNodesBuilder asks for through overrides: a table
 * mapping role names to hardware type names, the platform number string, and one fixed
 * processing-unit number.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using TorneTec.Hbc.Data;
using System.Collections.Generic;

namespace torneTec.PlatformManagement.Platforms
{
    public class DS1403HardwareNodesBuilder : SmartHardwareNodesBuilder
    {
        /// <summary>
        /// Keys are role names and values are hardware type names. Several roles map to a type of
        /// the same name, such as EthernetAdapter. Keys must be unique, because a duplicate key in
        /// this collection initializer makes Dictionary.Add throw while the builder is being
        /// constructed. Lookups use the default comparer and are case-sensitive.
        /// </summary>
        private readonly Dictionary<string, string> roleHardwareTypePairs = new Dictionary<string, string>
        {
            {"ProcessorBoard", "ProcessingUnit"},
            {"IocnetRouter", "SmartIOCNETRouter"},
            {"PiggybackIOModule", "SmartPiggybackIOModule"},
            {"EmbeddedIOModule", "SmartEmbeddedIOModule"},
            {"EmbeddedIOBoard", "SmartEmbeddedIOBoard"},
            {"IOChannel", "SmartChannel"},
            {"IOChannelSet", "SmartChannelGroup"},
            {"EthernetAdapter", "EthernetAdapter"},
            {"EthernetAdapterSet", "EthernetAdapterSet"},
            {"AngleUnit", "SmartAngleUnit"},
            {"AngleUnitSet", "SmartAngleUnits"},
            {"SwitchPort", "EthernetSwitchPort"},
            {"EthernetSwitch", "EthernetSwitch"},
            {"EthernetSwitchSet", "EthernetSwitchSet"},
            {"Unit", "SmartUnit"},
            {"IOBoard", "SmartIoBoard"},
            {"Box", "SmartBox"}

        };

        public DS1403HardwareNodesBuilder(IPlatformObject platform, PlatformObjects.Utils.PlatformXmlParser xmlParser, System.Func<string, string> uniqueStringGetter, System.Func<torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.HardareNodeModifyReason, torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareNode, object, bool> modifyHandler, System.Func<string, bool> configurationGetter, IObjectBase objectBase)
            : base(platform, xmlParser, uniqueStringGetter, modifyHandler, objectBase)
        {
        }

        /// <summary>
        /// Returns the same dictionary instance every time, so anything that changes the returned
        /// dictionary also changes what later calls see.
        /// </summary>
        protected override Dictionary<string, string> PlatformSpecificRoleHwTypePairs
        {
            get { return roleHardwareTypePairs; }
        }

        protected override string DSNumberOfPlatform
        {
            get
            {
                return "DS1403";
            }
        }

        /// <summary>
        /// Ignores objectBase and returns the same string for every object, including null. The
        /// SCALEXIO builder, by contrast, chooses the string by role.
        /// </summary>
        protected override string DSNumber(IObjectBase objectBase)
        {
            return "DS1403ProcessingUnit";
        }
    }
}
