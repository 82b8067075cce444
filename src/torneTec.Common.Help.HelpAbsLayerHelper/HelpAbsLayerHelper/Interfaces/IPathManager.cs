using System.Collections.Generic;

namespace torneTec.Common.Help.HelpAbsLayerHelper.Interfaces
{
    /// <summary>
    /// Check Initialized before reading the path properties.
    /// </summary>
    public interface IPathManager
    {
        /// <summary>
        /// Initialization state.
        /// </summary>
        bool Initialized { get; }

        /// <summary>
        /// Gets the absolute path to the HelpAbsLayerHelper folder, independent of the receiver installation path.
        /// </summary>
        string PathToHelpAbsLayerDirectory { get; }

        #region HelpAbsLayerHelper.exe

        /// <summary>
        /// Gets the absolute path to the HelpAbsLayerHelper.exe.
        /// </summary>
        string PathToReceiver { get; }

        #endregion HelpAbsLayerHelper.exe

        #region HelpAbsLayerViewerHandle.exe

        /// <summary>
        /// Gets the absolute path to the HelpAbsLayerViewerHandler.exe.
        /// </summary>
        string PathToHandler { get; }

        /// <summary>
        /// Gets the absolute path to the viewer executable.
        /// </summary>
        string PathToViewer { get; }

        /// <summary>
        /// Gets the default paths to the help installations, stored in a given order.
        /// </summary>
        IList<string> HelpInstallationPaths { get; }

        /// <summary>
        /// Gets the default paths to mapping files, stored in a given order.
        /// </summary>
        IList<string> HelpMappingPaths { get; }

        #endregion HelpAbsLayerViewerHandle.exe

        /// <summary>
        /// This call is expected to fill the path properties.
        /// </summary>
        void Initialize();
    }
}
