/*
 * Supplies the DS1007-specific values that the inherited SmartHardwareNodesBuilder logic reads: a
 * role-to-hardware-type table, the platform number string and the processing-unit type string. The
 * class is sealed and only overrides these members, so every other behavior is inherited from the
 * base.
 */
using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using TorneTec.Hbc.Data;

namespace torneTec.PlatformManagement.Platforms
{
    public sealed class DS1007HardwareNodesBuilder : SmartHardwareNodesBuilder
    {
        /// <summary>
        /// Maps each role name to a hardware type name. Two roles share HybridIOBoard, which is
        /// allowed because only keys must be unique; a repeated key in this initializer would throw
        /// ArgumentException when the builder is constructed.
        /// </summary>
        private readonly Dictionary<string, string> roleHardwareTypePairs = new Dictionary<string, string>
        {
            { "ProcessorBoard", "ProcessingUnit" },
            { "PhsIoBoard", "HybridIOBoard" },
            { "IoRouter", "HybridIOBoard" },
            { "ExtensionBoard", "ComModule" },
            { "Rack", "SmartRack" }
        };

        public DS1007HardwareNodesBuilder(
          IPlatformObject platform,
          PlatformXmlParser xmlParser,
          Func<string, string> uniqueStringGetter,
          Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler,
          Func<string, bool> configurationGetter,
          IObjectBase objectBase)
          : base(platform, xmlParser, uniqueStringGetter, modifyHandler, objectBase)
        {
        }

        /// <summary>
        /// Returns the same dictionary instance on every call.
        /// </summary>
        protected override Dictionary<string, string> PlatformSpecificRoleHwTypePairs => this.roleHardwareTypePairs;

        protected override string DSNumberOfPlatform => "DS1007";

        /// <summary>
        /// Ignores objectBase and returns a constant, so the result is the same whatever object
        /// base is passed.
        /// </summary>
        protected override string DSNumber(IObjectBase objectBase) => "DS1007ProcessingUnit";
    }
}
