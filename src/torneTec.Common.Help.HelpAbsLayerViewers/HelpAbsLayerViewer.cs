using System;
using System.IO;
using System.Xml.Serialization;
using torneTec.Common.Help.HelpAbsLayerHelper;
using static torneTec.Common.Help.HelpAbsLayerHelper.Enums;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpAbsLayerViewers.HelpTypes.Chm;
using torneTec.Common.Help.HelpAbsLayerViewers.HelpTypes.Html;

namespace torneTec.Common.Help.HelpAbsLayerViewers
{
    /// <summary>
    ///     This class represents the helpdesk-viewer.
    /// </summary>
    internal class HelpAbsLayerViewer
    {
        #region Attributes

        /// <summary>
        ///     The chm help viewer.
        /// </summary>
        private HelpRequestProcessorChm helpRequestProcessorChm;

        /// <summary>
        ///     The html help viewer.
        /// </summary>
        private HelpRequestProcessorHtml helpRequestProcessorHtml;

        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="HelpAbsLayerViewer" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        internal HelpAbsLayerViewer(ILogger logger)
        {
            this.Logger = logger;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the logger.
        /// </summary>
        /// <value>
        ///     The logger.
        /// </value>
        private ILogger Logger { get; }

        /// <summary>
        ///     Gets the CHM help viewer.
        /// </summary>
        /// <value>
        ///     The CHM help viewer.
        /// </value>
        private HelpRequestProcessorChm HelpRequestProcessorChm => this.helpRequestProcessorChm ?? (this.helpRequestProcessorChm = new HelpRequestProcessorChm(this.Logger));

        /// <summary>
        ///     Gets the HTML help viewer.
        /// </summary>
        /// <value>
        ///     The HTML help viewer.
        /// </value>
        private HelpRequestProcessorHtml HelpRequestProcessorHtml
        {
            // The HTML processor needs Initialize before its first Process call; it is only ever
            // handed out after that call.
            get
            {
                if (this.helpRequestProcessorHtml != null) return this.helpRequestProcessorHtml;

                this.helpRequestProcessorHtml = new HelpRequestProcessorHtml(this.Logger);
                this.helpRequestProcessorHtml.Initialize();

                return this.helpRequestProcessorHtml;
            }
        }

        /// <summary>
        ///     Gets a value indicating whether a viewer is already active.
        /// </summary>
        /// <value>
        ///     <c>true</c> if a viewer is already active; otherwise, <c>false</c>.
        /// </value>
        internal bool IsActive => this.ActiveViewerExists();

        #endregion

        #region Events

        /// <summary>
        ///     Occurs when help is being displayed.
        /// </summary>
        internal event EventHandler OnDisplayingHelp;

        #endregion

        #region Methods

        /// <summary>
        ///     Processes the received data.
        /// </summary>
        /// <param name="receivedData">The received data.</param>
        internal void ProcessReceivedData(string receivedData)
        {
            try
            {
                // Null or empty data is logged and dropped without raising OnDisplayingHelp, so
                // the keep-alive timer is not started.
                if (string.IsNullOrEmpty(receivedData))
                {
                    this.Logger.Log("Received data is null or empty.", MessageType.Error);
                    return;
                }

                // Built per call; a malformed XML body throws here and is caught and logged below,
                // so the listener keeps running.
                var xmlSerializer = new XmlSerializer(typeof(HelpRequest));

                using (var stringReader = new StringReader(receivedData))
                {
                    if (!(xmlSerializer.Deserialize(stringReader) is HelpRequest helpRequest))
                    {
                        this.Logger.Log("Unable deserialize received data.", MessageType.Error);
                        return;
                    }
                    ProcessHelpRequest(helpRequest);
                }
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception);
            }
        }

        /// <summary>
        ///     Processes the help request.
        /// </summary>
        /// <param name="helpRequest">The help request.</param>
        private void ProcessHelpRequest(HelpRequest helpRequest)
        {
            if (helpRequest == null)
            {
                this.Logger.Log("Help request is null.", MessageType.Warning);
                return;
            }

            switch (helpRequest.InternalHelpDeskType)
            {
                case InternalHelpDeskType.CHM:
                    this.HelpRequestProcessorChm.Process(helpRequest);
                    // Raised only after Process returns, so a processor that throws never starts
                    // the keep-alive timer.
                    OnDisplayingHelp?.Invoke(this, null);
                    break;
                case InternalHelpDeskType.HTML:
                    this.HelpRequestProcessorHtml.Process(helpRequest);
                    OnDisplayingHelp?.Invoke(this, null);
                    break;
                // Request types other than CHM and HTML are logged; no viewer opens and no event
                // is raised.
                default:
                    this.Logger.Log($"Type of viewer request is invalid: {helpRequest.InternalHelpDeskType}", MessageType.Error);
                    break;
            }
        }

        /// <summary>
        ///     Determines whether [an active viewer is already active].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [a viewer is already active]; otherwise, <c>false</c>.
        /// </returns>
        private bool ActiveViewerExists()
        {
            // Processors that were never created count as inactive, so before any topic is shown
            // this returns false.
            if (this.helpRequestProcessorChm != null && this.helpRequestProcessorChm.IsActive())
                return true;

            if (this.helpRequestProcessorHtml != null && this.helpRequestProcessorHtml.IsActive())
                return true;

            return false;
        }

        #endregion
    }
}
