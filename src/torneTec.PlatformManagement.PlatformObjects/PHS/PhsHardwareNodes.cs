/*
 * Builds the hardware tree nodes of a PHS board. The processor board node reads its properties
 * lazily through ReadBoardProperty, and below it an application node and one node per I/O sub item
 * are added. Each build step fetches the access again through accessGetter, and every path
 * tolerates a null access or a ClibAccessException. PhsRealTimeApplication is read from the
 * board's application properties, hands Start and Stop to its platform, and derives State from the
 * platform's processor state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Utils;

using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// Builds the hardware tree of a PHS board: the interface, the processor board (its
    /// properties read from the board on each access), below it the application that the board
    /// holds and the I/O boards.
    /// </summary>
    public class PhsHardwareNodesBuilder : HardwareNodesBuilder
    {
        /// <summary>
        /// The getter is called at each build step, and it may return null.
        /// </summary>
        private readonly Func<IClibPlatformAccess> accessGetter;

        private readonly IEnumerable<string> boardProperties;

        public PhsHardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser xmlParser, Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, Func<IClibPlatformAccess> accessGetter, IEnumerable<string> boardProperties)
            : base(platform, xmlParser, uniqueStringGetter, modifyHandler, null)
        {
            this.accessGetter = accessGetter;
            this.boardProperties = boardProperties;
        }

        protected override SimpleHardwareNode CreateProcessorNode()
        {
            var access = accessGetter();
            // The access is captured when the node is created, so the node's later property reads
            // go through that same access object.
            var node = AdvancedHardwareNodeFactory<IClibPlatformAccess>.GetNew(NewId(), OwnerPlatform as IHardwareTree, modifyHandler, property => ReadBoardProperty(access, property), propertiesUpdatedHandler, access);
            node.HardwareType = "ProcessorBoard";
            return node;
        }

        protected override void CreateSubNodes(SimpleHardwareNode parent)
        {
            // The base class builds the standard children first, and this method then adds the
            // application and I/O boards only below a processor board.
            base.CreateSubNodes(parent);
            if (parent.HardwareType == "ProcessorBoard")
            {
                RefreshApplicationNode(parent);
                var access = accessGetter();
                foreach (var ioBoard in access?.SubItems ?? Enumerable.Empty<IClibSubItemInfo>())
                {
                    // The local copy gives each node's lambda its own sub item.
                    var item = ioBoard;
                    var node = NewSimpleHardwareNode("IOBoard", property => property == "Name" ? item.Name : item.GetProperty(property));
                    InsertHardwareNode(node, parent);
                }
            }
        }

        /// <summary>The application node below the processor board is built again from what the board holds.</summary>
        public void RefreshApplicationNode(SimpleHardwareNode processorNode)
        {
            // The matching children are copied with ToList before any removal, so Children is not
            // changed while it is being enumerated. Removing every old application node keeps a
            // refresh from adding duplicates.
            foreach (var old in processorNode.Children.Where(child => child.HardwareType == "Application").ToList())
            {
                RemoveHardwareNode((SimpleHardwareNode)old, processorNode);
            }
            var access = accessGetter();
            try
            {
                // An application node is added only when the board reports a nonempty application
                // name. A Clib error below leaves the processor node with no application node.
                var name = access == null ? null : access.GetBoardProperty("ApplicationName") as string;
                if (!string.IsNullOrEmpty(name))
                {
                    // The node's "Name" is read from the board's "ApplicationName". Other names
                    // such as "DisplayName" still return the platform's values through
                    // ReadBoardProperty.
                    var node = NewSimpleHardwareNode("Application", property => ReadBoardProperty(access, property == "Name" ? "ApplicationName" : property));
                    InsertHardwareNode(node, processorNode);
                }
            }
            catch (ClibAccessException)
            {
            }
        }

        private object ReadBoardProperty(IClibPlatformAccess access, string property)
        {
            // These four names are answered from the platform without touching the board. Every
            // other name goes to the board, and gives null when the access is null or throws.
            switch (property)
            {
                case "Name":
                case "PlatformName":
                    return OwnerPlatform.PoName;
                case "DisplayName":
                    return OwnerPlatform.PoDisplayName;
                case "PlatformType":
                    return OwnerPlatform.ProvidedPlatformType.ToString();
            }
            try
            {
                return access?.GetBoardProperty(property);
            }
            catch (ClibAccessException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// The application that a PHS board holds (in RAM or flash): started and stopped on the board.
    /// </summary>
    public class PhsRealTimeApplication : IControllableRealTimeApplication
    {
        private readonly PhsBasePlatformNG platform;

        /// <summary>
        /// The constructor is private, so instances come only from Read.
        /// </summary>
        private PhsRealTimeApplication(PhsBasePlatformNG platform, string name, string fullPath, DateTime buildTime, bool inFlash)
        {
            this.platform = platform;
            Name = name;
            FullPath = fullPath;
            BuildTime = buildTime;
            InFlash = inFlash;
        }

        public string Name { get; }

        public string FullPath { get; }

        public DateTime BuildTime { get; }

        public DateTime BuildDateTime => BuildTime;

        public bool InFlash { get; }

        public bool Start() => platform.StartRtp();

        public bool Stop() => platform.StopRtp();

        /// <summary>A PHS board has no unload: its application stays until another is loaded or the flash is cleared.</summary>
        public bool Unload() => false;

        /// <summary>Running while the board's processor runs it, else stopped.</summary>
        public torneTec.PlatformManagement.Automation.ApplicationState State
            => Equals(((IPlatformInformation)platform).GetPlatformInformation(PlatformInformation.ProcessorState), ProcessorState.Running)
                ? torneTec.PlatformManagement.Automation.ApplicationState.Running
                : torneTec.PlatformManagement.Automation.ApplicationState.Stopped;

        /// <summary>The application of the board; null where it holds none.</summary>
        internal static PhsRealTimeApplication Read(PhsBasePlatformNG platform, IClibPlatformAccess access)
        {
            try
            {
                // A null access gives a null name, so the method returns null without throwing.
                var name = access?.GetBoardProperty("ApplicationName") as string;
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }
                // A missing or unparsable build date leaves buildTime as DateTime.MinValue.
                DateTime.TryParse(access.GetBoardProperty("ApplicationBuildDate") as string, out DateTime buildTime);
                // InFlash is true only when the memory value is exactly "Flash", compared
                // case-sensitively. FullPath is null when the board does not report a string.
                return new PhsRealTimeApplication(platform, name, access.GetBoardProperty("ApplicationFullPath") as string, buildTime, string.Equals(access.GetBoardProperty("ApplicationMemory") as string, "Flash"));
            }
            catch (ClibAccessException)
            {
                // A Clib error during any of the reads is treated as the board holding no
                // application.
                return null;
            }
        }
    }
}
