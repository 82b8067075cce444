/*
 * Dispatches help requests to the COM help viewer through a CobriliManager. Initialize must be
 * called first to create that manager. Process then checks that the application is set up, opens
 * or navigates a topic or closes the document according to the command, and raises every process
 * with the viewer's name to the foreground. IsActive reports whether the tracked document is open
 * and the application visible; failures are logged rather than thrown.
 */
namespace torneTec.Common.Help.HelpAbsLayerViewers.HelpTypes.Html
{
    using torneTec.Common.Help.HelpAbsLayerHelper;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
    using torneTec.Common.Help.HelpAbsLayerViewers.HelpTypes.Chm;

    using System;

    using static torneTec.Common.Help.HelpAbsLayerHelper.HelpRequest;

    internal class HelpRequestProcessorHtml
    {
        public HelpRequestProcessorHtml(ILogger logger)
        {
             this.Logger = logger;

             this.ViewerIsActive = false;
        }

        private ILogger Logger { get; }

        /// <summary>
        /// Null until Initialize runs; before that, Process and IsActive hit a
        /// NullReferenceException that their catch blocks log.
        /// </summary>
        private CobriliManager CobriliManager { get; set; }

        internal void Initialize()
        {
            try
            {
                this.CobriliManager = new CobriliManager(this.Logger);

                 this.CobriliManager.Initialize();
            }
            catch(Exception exception)
            {
                 this.Logger.Log(exception, MessageType.Error);
            }
        }

        internal void Process(HelpRequest helpRequest)
        {
             this.Logger.Log("processing...", MessageType.Info);
            try
            {
                if (!this.CobriliManager.Initialized)
                {
                     this.Logger.Log("Cobrili application not initialized", MessageType.Error);
                    return;
                }

                // Reading Application can itself create the application if the field is still
                // null, so this check may trigger a creation attempt.
                if (this.CobriliManager.Application == null)
                {
                     this.Logger.Log("Cobrili application is null", MessageType.Error);
                    return;
                }

                // Commands other than these two do nothing here but still lead to the window raise
                // and the success log.
                switch (helpRequest.CommandName)
                {
                    case CommandNames.DisplayHelpTopic:

                        this.CobriliManager.OpenHelp(helpRequest);
                        break;
                    case CommandNames.CloseDocument:
                        this.CobriliManager.CloseDocument();
                        break;
                }

                 this.BringHelpWindowToFront();

                 this.Logger.Log("processing success", MessageType.Info);
            }
            catch (Exception exception)
            {
                 this.Logger.Log(exception, MessageType.Error);
            }
        }

        private void BringHelpWindowToFront()
        {
            try
            {
                // Every running process with the fixed viewer name is raised; a process with no
                // main window yields a zero handle, which is passed on as it is.
                foreach (System.Diagnostics.Process clsProcess in System.Diagnostics.Process.GetProcesses())
                {
                    if (clsProcess.ProcessName == "torneTecHelp")
                    {
                        HtmlHelpApiInterop.PutWindowToForeground(clsProcess.MainWindowHandle);
                    }
                }
            }
            catch (Exception exception)
            {
                 // Logged only as a warning; Process still goes on to log success.
                 this.Logger.Log(exception, MessageType.Warning);
            }
        }

        internal bool ViewerIsActive { get; private set; }

        public bool IsActive()
        {
            try
            {
                if (!this.CobriliManager.Initialized)
                {
                     this.Logger.Log("Cobrili application not initialized.", MessageType.Info);
                    return false;
                }

                if (this.CobriliManager.Application == null)
                {
                     this.Logger.Log("Cobrili application is null.", MessageType.Info);
                    return false;
                }

                if (this.CobriliManager.Documents == null)
                {
                     this.Logger.Log("Cobrili documents are null.", MessageType.Info);
                    return false;
                }

                if (String.IsNullOrEmpty(this.CobriliManager.DocumentId))
                {
                     this.Logger.Log("Cobrili document id is null or empty.", MessageType.Info);
                    return false;
                }

                // Zero means the application has no documents at all, whichever one this manager
                // tracks; each Documents access here reads the collection again.
                if (this.CobriliManager.Documents.Count == 0)
                {
                     this.Logger.Log("Cobrili document is 0.", MessageType.Info);
                    return false;
                }

                if (this.CobriliManager.Document == null)
                {
                     this.Logger.Log("Current Cobrili document null.", MessageType.Info);
                    return false;
                }

                //// 0: Document could not be closed now. 
                ////    If opened via Javascript open function with a window reference, 
                ////    this document could be closed via more common javascript way: e.g.: oWindow.close(). 
                //// 1: Document is open. 
                if (this.CobriliManager.Document.IsOpen != 1)
                {
                     this.Logger.Log("Current Cobrili document is closed.", MessageType.Info);
                    return false;
                }

                // Visibility is the last condition, so true needs every check above to pass.
                if (this.CobriliManager.Application.Visible != 1)
                {
                     this.Logger.Log("Cobrili application is closed (not visible).", MessageType.Info);
                    return false;
                }

                return true;
            }
            catch (Exception exception)
            {
                 this.Logger.Log(exception, MessageType.Error);
            }

            // Reached only when one of the checks threw.
            return false;
        }
    }
}
