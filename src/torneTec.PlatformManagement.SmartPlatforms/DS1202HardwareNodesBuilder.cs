using System;
using System.Collections.Generic;

using TorneTec.Hbc.Data;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.Platforms
{

    /// <summary>
    ///   A specific hardware nodes builder for Dictionary-based SmartHardwareNodes, that map the respective hardware information for the DS1202 -platform.
    /// </summary>
    public class DS1202HardwareNodesBuilder : SmartHardwareNodesBuilder
    {

        /// <summary>
        /// Maps hardware roles to hardware types for DS1202; several roles can share one type, as
        /// both I/O roles map to HybridIOBoard.
        /// </summary>
        private readonly Dictionary<string, string> roleHardwareTypePairs = new Dictionary<string, string>()
        {
            { "ProcessorBoard", "ProcessingUnit" }, //NON-NLS
            { "PhsIoBoard", "HybridIOBoard" }, //NON-NLS
            { "IoRouter", "HybridIOBoard" }, //NON-NLS
            { "ExtensionBoard", "ComModule" }, //NON-NLS
            { "Rack", "SmartRack" }, //NON-NLS
            { "ExtensionBoardIoModule", "HybridIOModule" }, //NON-NLS
        };


        /// <summary>
        ///   Initializes a new instance of the <see cref="SmartHardwareNodesBuilder"/> class with the given
        ///   platform, <see cref="PlatformXmlParser"/> object, unique string getter, hardware modified handler,
        ///   configuration getter and <see cref="IObjectBase"/> object.
        /// </summary>
        /// <param name="platform">The platform of the hardware node.</param>
        /// <param name="xmlParser">The platform xml parser object.</param>
        /// <param name="uniqueStringGetter">The unique <see cref="string"/> getter method.</param>
        /// <param name="modifyHandler">The handler when the hardware node is modified.</param>
        /// <param name="configurationGetter">The configuration getter method.</param>
        /// <param name="objectBase">The <see cref="IObjectBase"/> object of the processing unit.</param>
        /// <exception cref="ArgumentNullException">
        ///   Thrown if one of the required arguments is null.
        /// </exception>
        public DS1202HardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser xmlParser, Func<string, string> uniqueStringGetter,
                                        Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler,
                                        Func<string, bool> configurationGetter, IObjectBase objectBase)
            : base(platform, xmlParser, uniqueStringGetter, modifyHandler, objectBase) { }

        /// <summary>
        ///   Gets the platform specific dictionary of required roles and corresponding hardware types.
        /// </summary>
        protected override Dictionary<string, string> PlatformSpecificRoleHwTypePairs
        {
            get
            {
                return roleHardwareTypePairs;
            }
        }

        /// <summary>
        ///   Gets or sets the DS number of the platform to distinguish the different processor types.
        /// </summary>
        protected override string DSNumberOfPlatform
        {
            get
            {
                // Platform-wide identifier, distinct from the per-unit value returned by DSNumber.
                return "DS1202"; //NON-NLS
            }
        }

        /// <summary>
        ///   Gets the DS number to distinguish the different processor types.
        /// </summary>
        protected override string DSNumber(IObjectBase objectBase)
        {
            // Same value for every object base; the argument is not read.
            return "DS1202ProcessingUnit"; //NON-NLS
        }

    }

}
