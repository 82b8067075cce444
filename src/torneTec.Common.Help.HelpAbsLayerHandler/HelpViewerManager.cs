// ReSharper disable CoVariantArrayConversion
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper;
    using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    /// <summary>
    /// Keeps one HelpViewer for each distinct caller, product name and major.minor version, so each
    /// combination gets its own viewer process and port. Viewers are only ever added here, so the
    /// list grows with each new combination.
    /// </summary>
    internal class HelpViewerManager : IHelpViewerManager
    {
        public HelpViewerManager(ILogger logger, IPathManager pathManager, IPortProvider portProvider)
        {
            this.Logger = logger;
            this.PathManager = pathManager;
            this.PortProvider = portProvider;
            this.HelpViewers = new List<IHelpViewer>();
        }

        private ILogger Logger { get; }

        private IPathManager PathManager { get; }

        private IPortProvider PortProvider { get; }

        private IList<IHelpViewer> HelpViewers { get; }

        /// <summary>
        /// Matching is exact string equality on all four fields; for example, the same product 1.0
        /// requested by two callers yields two viewers. A new viewer is not initialized here, and
        /// it starts when a request first reaches RequestHelpInternal. Returns null only after an
        /// exception has been logged.
        /// </summary>
        private IHelpViewer GetHelpViewer(ICommand command)
        {
            IHelpViewer helpViewer = null;
            try
            {
                IHelpViewer existingHelpViewer = this.HelpViewers.FirstOrDefault(h => h.Caller == command.Caller && h.ProductName == command.ProductName && h.ProductVersionMajor == command.ProductVersionMajor && h.ProductVersionMinor == command.ProductVersionMinor);

                if (existingHelpViewer != null)
                {
                    helpViewer = existingHelpViewer;
                    this.Logger.Log("Using existing HelpViewer: Caller: " + command.Caller + ", Product: " + command.ProductName + ", Version: " + command.ProductVersionMajor + "." + command.ProductVersionMinor, MessageType.Info);
                }
                else
                {
                    helpViewer = new HelpViewer(this.Logger, this.PathManager, this.PortProvider, command.Caller, command.ProductName, command.ProductVersionMajor, command.ProductVersionMinor);

                    this.Logger.Log("Created HelpViewer: Caller: " + command.Caller + ", Product: " + command.ProductName + ", Version: " + command.ProductVersionMajor + "." + command.ProductVersionMinor, MessageType.Info);
                    this.HelpViewers.Add(helpViewer);
                }
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }

            return helpViewer;
        }

        public void RequestHelp(ICommand command)
        {
            try
            {
                IHelpViewer helpViewer = this.GetHelpViewer(command);

                // Without this check, a Close sent to an idle viewer would start the viewer
                // process only to close it, because HelpViewer starts its process before sending
                // any request other than OpenMedia.
                if (helpViewer.IsRunning == false && command.CommandType == CommandType.Close)
                {
                    this.Logger.Log("Command type is Close and HelpViewer is not running. Stopped HelpRequest.", MessageType.Info);
                    return;
                }

                helpViewer.RequestHelp(command);
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }
        }
    }
}
// ReSharper restore CoVariantArrayConversion
