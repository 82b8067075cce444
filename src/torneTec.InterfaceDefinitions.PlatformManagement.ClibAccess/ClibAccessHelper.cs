/*
 * Opens a handle to one board and keeps it in PlatformAccess. It can use a Clib connection the
 * caller passes in, or build and initialize its own through the object factory. Dispose releases
 * the handle, and releases the helper's own connection but never one the caller passed in.
 */
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess
{
    /// <summary>
    /// Opens one board: over a given Clib connection, or over one of its own that the object
    /// factory's Clib wrapper gives and that it releases again.
    /// </summary>
    public class ClibAccessHelper : DisposableClass
    {
        /// <summary>
        /// Set only on the object-factory path; it stays null when the caller passed the connection
        /// in, so that connection is left open.
        /// </summary>
        private IClibAccessManagement ownManagement;

        public ClibAccessHelper(int boardIndex, ConnectionType connectionType, IClibAccessManagement clibAccess)
        {
            // A null connection leaves PlatformAccess null instead of throwing.
            if (clibAccess != null)
            {
                PlatformAccess = clibAccess.CreatePlatformAccess(new ClibPlatformInfo { BoardIndex = boardIndex, ConnectionType = connectionType }, "ClibHlp");
            }
        }

        public ClibAccessHelper(int boardIndex, ConnectionType connectionType, IObjectFactory objectFactory)
            : this(boardIndex, connectionType, objectFactory, "ClibHlp")
        {
        }

        public ClibAccessHelper(int boardIndex, ConnectionType connectionType, IObjectFactory objectFactory, string applicationName)
            : this(boardIndex, connectionType, CreateManagement(connectionType, objectFactory, applicationName), true)
        {
        }

        private ClibAccessHelper(int boardIndex, ConnectionType connectionType, IClibAccessManagement ownClibAccess, bool owned)
            : this(boardIndex, connectionType, ownClibAccess)
        {
            // Runs after the chained constructor has already opened the board handle on this
            // connection.
            ownManagement = ownClibAccess;
        }

        /// <summary>The board's handle; null without a Clib connection.</summary>
        public IClibPlatformAccess PlatformAccess { get; private set; }

        private static IClibAccessManagement CreateManagement(ConnectionType connectionType, IObjectFactory objectFactory, string applicationName)
        {
            // With no factory, or no wrapper factory under that name (throwOnError is false),
            // management is null, so PlatformAccess ends up null too.
            var management = objectFactory?.CreateFromQualifiedName<IClibAccessWrapperFactory>(ObjectFactoryTypeNames.ClibAccessWrapperFactory, false)?.Create();
            management?.Initialize(applicationName, connectionType);
            return management;
        }

        protected override void Dispose(bool disposing)
        {
            // The handle goes first, before the connection it was opened on.
            PlatformAccess?.Dispose();
            PlatformAccess = null;
            ownManagement?.Dispose();
            ownManagement = null;
            base.Dispose(disposing);
        }

        private class ClibPlatformInfo : IClibPlatformInfo
        {
            public int BoardIndex { get; set; }

            public ConnectionType ConnectionType { get; set; }
        }
    }
}
