/*
 * Wraps the child nodes of a platform's hardware tree as I/O board objects for automation clients.
 * Each IOPlatform reads its board data from its node's properties on every access, so it shows
 * later changes to them. IOPlatformCollection fixes its list of boards when it is built and finds
 * one by position or by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.Automation;

namespace torneTec.PlatformManagement.PlatformObjects.IOPlatforms
{
    /// <summary>
    /// An I/O board connected to a platform: a node of the platform's hardware tree whose
    /// properties BoardType, SerialNumber, BoardRevision and Description describe the board.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class IOPlatform : IIOBoard, IPmIOPlatform, IDisposable
    {
        private IHardwareNode node;

        public IOPlatform(IHardwareNode node)
        {
            this.node = node;
        }

        public string Name => node?.Name;

        public string DisplayName => Name;

        public string BoardType => Convert.ToString(node?.GetProperty("BoardType")?.Value) ?? node?.HardwareType;

        /// <summary>
        /// BoardType is parsed ignoring case; a type that names no IOPlatformType member gives
        /// Unknown.
        /// </summary>
        public IOPlatformType Type => Enum.TryParse(BoardType, true, out IOPlatformType type) ? type : IOPlatformType.Unknown;

        /// <summary>
        /// A missing serial number reads as 0; a value that Convert.ToInt32 can't convert throws.
        /// </summary>
        public int SerialNumber => Convert.ToInt32(node?.GetProperty("SerialNumber")?.Value ?? 0);

        public string BoardRevision => Convert.ToString(node?.GetProperty("BoardRevision")?.Value);

        public string Description => Convert.ToString(node?.GetProperty("Description")?.Value);

        /// <summary>
        /// Each access builds a new collection over the node.
        /// </summary>
        public IPmProperties Properties => new HardwareNodeBasedPropertiesCollection(node);

        /// <summary>The board's node leaves the platform.</summary>
        public void Dispose()
        {
            // After this, Name reads null and no property is read from the node.
            node = null;
        }
    }

    /// <summary>
    /// Creates the automation object of an I/O board's hardware node.
    /// </summary>
    public static class IOPlatformFactory
    {
        public static IPmIOPlatform Create(IHardwareNode node)
        {
            return new IOPlatform(node);
        }
    }

    /// <summary>
    /// The I/O platforms below a hardware node (its child nodes), for automation clients.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class IOPlatformCollection : IPmIOPlatforms
    {
        private readonly List<IPmIOPlatform> ioPlatforms;

        /// <summary>
        /// A null node gives an empty collection; otherwise each child becomes one IOPlatform.
        /// </summary>
        public IOPlatformCollection(IHardwareNode node)
            : this(node?.Children.Select(IOPlatformFactory.Create) ?? Enumerable.Empty<IPmIOPlatform>())
        {
        }

        public IOPlatformCollection(IEnumerable<IPmIOPlatform> ioPlatforms)
        {
            // ToList takes the boards once, so children added to the node later don't appear here.
            this.ioPlatforms = ioPlatforms.ToList();
        }

        public int Count => ioPlatforms.Count;

        public IEnumerator GetEnumerator() => ioPlatforms.GetEnumerator();

        public object Item(object Index)
        {
            if (Index is int index)
            {
                // An int index is a zero-based position; one out of range throws.
                return ioPlatforms[index];
            }

            // Any other index is matched as a name ignoring case, the first match winning; an
            // unknown name throws ArgumentException.
            return ioPlatforms.FirstOrDefault(p => string.Equals(p.Name, Index as string, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("No I/O platform '" + Index + "'.");
        }

        /// <summary>
        /// Matches names the same way Item does.
        /// </summary>
        public bool Contains(string IOPlatformName) => ioPlatforms.Any(p => string.Equals(p.Name, IOPlatformName, StringComparison.OrdinalIgnoreCase));
    }
}
