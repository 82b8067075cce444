/*
 * Wraps a COM help-viewer application: it creates and configures the application object on first
 * use, opens one help document per manager under a fresh GUID id, and jumps that document to
 * topics (optionally with an anchor), passing release, language and helpset id as metadata.
 * OpenHelp either opens a new document or, when one is already tracked, navigates it; an open with
 * an anchor is followed by a navigate call. A COMException during an open or a jump goes to
 * HandleFallback, which takes a helpset id and an external id from the exception's HelpLink,
 * reattaches the document by its id and retries. If that retry fails too, the start page is shown.
 * Most methods log exceptions and swallow them; only the null-argument checks throw.
 */
namespace torneTec.Common.Help.HelpAbsLayerViewers.HelpTypes.Html
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    using torneTec.Common.Help.HelpAbsLayerHelper;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    using Cobrili;

    public class CobriliManager
    {
        /// <summary>
        /// Set on first access of Application or by Initialize; stays null if the constructor call
        /// throws, so the next access tries to create it again.
        /// </summary>
        private IApplication cobrili = null;

        /// <summary>
        /// The document this manager opened or reattached to; OpenHelp overwrites it with
        /// CreateDocument's result, which can be null, and CloseDocument leaves it set after
        /// closing.
        /// </summary>
        private ICobriliDocument document = null;

        /// <summary>
        /// Holds only the last snapshot taken by the Documents getter.
        /// </summary>
        private List<ICobriliDocument> documents = null;

        public CobriliManager(ILogger logger)
        {
             this.Logger = logger;
             // A new GUID per manager; it names the opened document, serves as the key
             // HandleFallback uses to find that document again among the application's documents,
             // and prefixes log messages.
             this.DocumentId = Guid.NewGuid().ToString();

             this.HasDocument = false;
             this.Initialized = false;
        }

        private ILogger Logger { get; }

        /// <summary>
        /// True only when both SetCallingApplication and SetMasterHelpset returned 1 while the
        /// application was created; callers check it before they use Application.
        /// </summary>
        internal bool Initialized { get; private set; }

        internal string DocumentId { get; }

        /// <summary>
        /// Set true when the opened document reports IsOpen == 1 or HandleFallback finds it again
        /// by id. Set false after a close confirmed by IsOpen == 0. OpenHelp uses it to choose
        /// between navigating and opening.
        /// </summary>
        internal bool HasDocument { get; private set; }

        internal IApplication Application
        {
            get
            {
                // If creation throws, CreateApplication returns null and the next access tries the
                // creation again.
                if (this.cobrili == null)
                {
                     this.cobrili = this.CreateApplication();
                }

                return this.cobrili;
            }
        }

        internal ICobriliDocument Document
        {
            get
            {
                return this.document;
            }
        }

        internal List<ICobriliDocument> Documents
        {
            get
            {
                // Each read queries the COM collection anew, so two reads in a row can see
                // different documents.
                this.documents = this.ReadDocuments();

                return this.documents;
            }
        }

        internal void Initialize()
        {
            try
            {
                // initializing is done implicitly by getter method
                if (this.cobrili == null)
                {
                     this.cobrili = this.CreateApplication();
                }
            }
            catch(Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        internal void OpenHelp(HelpRequest helpRequest)
        {
            if (helpRequest == null)
            {
                throw new ArgumentNullException(nameof(helpRequest));
            }

            try
            {
                // A tracked document is reused and only navigated to the requested topic.
                if (this.HasDocument)
                {
                     this.NavigateHelp(helpRequest);
                }
                else
                {
                     // The open call takes no anchor, so an anchor request navigates the new
                     // document once more to reach it. If opening failed, the null result is
                     // stored and HasDocument stays false, so the next request tries to open
                     // again.
                     this.document = this.CreateDocument(helpRequest);

                    if (helpRequest.UsingAnchor())
                    {
                         this.NavigateHelp(helpRequest);
                    }
                }
            }
            catch(Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        internal void NavigateHelp(HelpRequest helpRequest)
        {
            if (helpRequest == null)
            {
                throw new ArgumentNullException(nameof(helpRequest));
            }

            string message = this.BuildParameterMessage(helpRequest);

            this.Logger.Log(message, MessageType.Info);

            try
            {
                // Flat name/value list such as [Language, en, Release, 5, helpsetid, H] that is
                // sent as metadata with each jump.
                string[] parameterMetaDataArray = this.BuildParameterMetaDataArray(helpRequest);

                // Anchor requests use the call that also takes the calling executable name and the
                // anchor; both branches run the same result and IsOpen checks.
                if (helpRequest.UsingAnchor())
                {
                    try
                    {
                        var result = this.Document.JumpToTopicWithAnchorAndMetaData(
                                                    helpRequest.ExternalId,
                                                    "torneTecHelp.exe",
                                                    helpRequest.Anchor,
                                                    parameterMetaDataArray);
                        // The jump reports 1 on success; any other value is only logged and
                        // nothing is retried.
                        if (result == 1)
                        {
                            this.Logger.Log("JumpToTopicWithAnchorAndMetaData: success", MessageType.Info);
                        }
                        else
                        {
                            this.Logger.Log("JumpToTopicWithAnchorAndMetaData: failed", MessageType.Error);
                        }

                        //// 0: Document could not be closed now. 
                        ////    If opened via Javascript open function with a window reference, 
                        ////    this document could be closed via more common javascript way: e.g.: oWindow.close(). 
                        //// 1: Document is open. 
                        if (this.Document.IsOpen == 1)
                        {
                            this.Logger.Log("IsOpen: success", MessageType.Info);
                        }
                        else
                        {
                            this.Logger.Log("IsOpen: failed", MessageType.Error);
                        }
                    }
                    catch (COMException comEx)
                    {
                        // HandleFallback retries with ids taken from the exception's HelpLink and
                        // ends on the start page if that retry fails too.
                        this.Logger.Log(comEx.Message ?? "", MessageType.Error);

                        this.HandleFallback(comEx, helpRequest);
                    }
                }
                else
                {
                    try
                    {
                        var result = this.Document.JumpToTopicWithMetaData(helpRequest.ExternalId, parameterMetaDataArray);
                        if (result == 1)
                        {
                            this.Logger.Log("JumpToTopicWithMetaData: success", MessageType.Info);
                        }
                        else
                        {
                            this.Logger.Log("JumpToTopicWithMetaData: failed", MessageType.Error);
                        }

                        //// 0: Document could not be closed now. 
                        ////    If opened via Javascript open function with a window reference, 
                        ////    this document could be closed via more common javascript way: e.g.: oWindow.close(). 
                        //// 1: Document is open. 
                        if (this.Document.IsOpen == 1)
                        {
                            this.Logger.Log("IsOpen: success", MessageType.Info);
                        }
                        else
                        {
                            this.Logger.Log("IsOpen: failed", MessageType.Error);
                        }
                    }
                    catch (COMException comEx)
                    {
                        this.Logger.Log(comEx.Message ?? "", MessageType.Error);

                        this.HandleFallback(comEx, helpRequest);
                    }
                }

                // Reached after a jump or a handled COM failure, so the viewer is made visible in
                // either case.
                this.ShowApplication();
            }
            catch(Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        internal void CloseDocument()
        {
            // Nothing to close when no document was ever stored.
            if (this.Document == null)
            {
                return;
            }

            try
            {
                this.Logger.Log("Close document " + this.DocumentId + ".", MessageType.Info);

                 this.Document.Close();

                // HasDocument is cleared only when the document reports 0 after Close; the field
                // itself keeps the closed document, and the next OpenHelp opens a new one.
                if (this.Document == null || this.Document.IsOpen == 0)
                {
                     this.Logger.Log("Close: success", MessageType.Info);
                     this.HasDocument = false;
                }
                else
                {
                     this.Logger.Log("Close: failed", MessageType.Error);
                }
            }
            catch(Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        private Cobrili.IApplication CreateApplication()
        {
            Cobrili.Application cobriliInstance = null;

            try
            {
                // The instance is returned even when the setup calls fail, so Application can be
                // non-null while Initialized is false; the result is null only if construction
                // throws.
                cobriliInstance = new Cobrili.Application();

                //// Return values (for both methods): 
                //// -1: relational error e.g. help file not registered for engine or a problem in the master database
                ////  0: general error -- contact torneTec to receive detailed error message
                ////  1: success
                bool setCallingAppSuccess = this.SetCallingApplication(cobriliInstance);
                bool setMasterAppSuccess = this.SetMasterHelpsetId(cobriliInstance);

                this.Initialized = setCallingAppSuccess & setMasterAppSuccess;
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }

            if (this.Initialized)
            {
                 this.Logger.Log("success", MessageType.Info);
            }
            else
            {
                 this.Logger.Log("failed", MessageType.Error);
            }

            return cobriliInstance;
        }

        private bool SetCallingApplication(Application cobriliInstance)
        {
            bool success = false;

            if (cobriliInstance == null)
            {
                throw new ArgumentNullException(nameof(cobriliInstance));
            }

            try
            {
                // Return values (for both methods):
                // -1: relational error e.g.help file not registered for engine or a problem in the master database
                //  0: general error -- contact torneTec to receive detailed error message
                //  1: success
                success = cobriliInstance.SetCallingApplication("torneTec Help", "torneTecHelp.exe") == 1;
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }

            if (success)
            {
                 this.Logger.Log("success", MessageType.Info);
            }
            else
            {
                 this.Logger.Log("failed", MessageType.Error);
            }

            return success;
        }

        private bool SetMasterHelpsetId(Application cobriliInstance)
        {
            bool success = false;

            if (cobriliInstance == null)
            {
                throw new ArgumentNullException(nameof(cobriliInstance));
            }

            try
            {
                // Return values (for both methods):
                // -1: relational error e.g.help file not registered for engine or a problem in the master database
                //  0: general error -- contact torneTec to receive detailed error message
                //  1: success
                success = cobriliInstance.SetMasterHelpset("torneTecHelp", "torneTecHelp.exe") == 1;
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }

            if (success)
            {
                 this.Logger.Log("success", MessageType.Info);
            }
            else
            {
                 this.Logger.Log("failed", MessageType.Error);
            }

            return success;
        }

        private ICobriliDocument CreateDocument(HelpRequest helpRequest)
        {
            ICobriliDocument cobriliDocument = null;

            if (helpRequest == null)
            {
                throw new ArgumentNullException(nameof(helpRequest));
            }

            try
            {
                var message = this.BuildParameterMessage(helpRequest);

                this.Logger.Log(message, MessageType.Info);

                try
                {
                    // Opens the topic under this manager's DocumentId, passing the external id and
                    // the calling executable name, then helpset id, release and language as three
                    // name/value pairs.
                    cobriliDocument = this.Application.Documents.OpenWithParam3(
                                            this.DocumentId,
                                            helpRequest.ExternalId,
                                            "torneTecHelp.exe",
                                            "helpsetid",
                                            helpRequest.HelpsetId,
                                            "Release",
                                            helpRequest.Release,
                                            "Language",
                                            helpRequest.Language);
                    // A null document ends the method at once with null, without showing the
                    // application.
                    if (cobriliDocument != null)
                    {
                        this.Logger.Log("OpenWithParam3: success", MessageType.Info);
                    }
                    else
                    {
                        this.Logger.Log("OpenWithParam3: failed", MessageType.Error);
                        return null;
                    }

                    //// 0: Document could not be closed now. 
                    ////    If opened via Javascript open function with a window reference, 
                    ////    this document could be closed via more common javascript way: e.g.: oWindow.close(). 
                    //// 1: Document is open. 
                    if (cobriliDocument.IsOpen == 1)
                    {
                        this.Logger.Log("IsOpen: success", MessageType.Info);
                        // Only a document that reports itself open counts as tracked; a document
                        // that does not is still returned and stored by OpenHelp, with HasDocument
                        // left false.
                        this.HasDocument = true;
                    }
                    else
                    {
                        this.Logger.Log("IsOpen: failed", MessageType.Error);
                    }
                }
                catch (COMException comEx)
                {
                    this.Logger.Log(comEx.Message ?? "", MessageType.Error);

                    this.HandleFallback(comEx, helpRequest);
                    // OpenHelp assigns this method's result to the document field, so returning
                    // the field keeps whatever HandleFallback reattached instead of replacing it
                    // with null.
                    cobriliDocument = this.document;
                }

                // Runs after success, after an IsOpen failure and after a handled COM failure, but
                // not after the early return for a null document.
                this.ShowApplication();
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }

            return cobriliDocument;
        }

        private List<ICobriliDocument> ReadDocuments()
        {
            List<ICobriliDocument> cobriliDocuments = new List<ICobriliDocument>();

            try
            {
                // Indices run from 0 to Count - 1, with Count read again from the collection on
                // each pass; null items are skipped.
                for (int documentCount = 0; documentCount < this.Application.Documents.Count; documentCount++)
                {
                    if (this.Application.Documents.Item(documentCount) != null)
                    {
                        cobriliDocuments.Add(this.Application.Documents.Item(documentCount));
                    }
                }
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }

            // Never null: on an exception the items collected so far are returned and the error is
            // logged.
            return cobriliDocuments;
        }

        private void ShowApplication()
        {
            // Reading Application here can itself create the application object if none exists
            // yet.
            if (this.Application == null)
            {
                return;
            }

            try
            {
                 // The COM property is an integer flag; 1 means visible, the same value IsActive
                 // tests for.
                 this.Application.Visible = 1;

                var ret = this.Application.Visible;
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        /// <summary>
        /// This method is a fall back solution to get around not installed helpsets in the torneTec Help central repository,
        /// it contains code to invoke a fallback open helpset call using the helpsetid and ExternalID as the search key to find the respective html help page.
        /// </summary>
        public void HandleFallback(COMException exception, HelpRequest helpRequest)
        {
            try
            {
                // Null arguments are logged and the method returns without throwing.
                if (exception == null)
                {
                     this.Logger?.Log($"Parameter {nameof(exception)} must not be null.", MessageType.Error);
                    return;
                }

                if (helpRequest is null)
                {
                     this.Logger?.Log($"Parameter {nameof(helpRequest)} must not be null.", MessageType.Error);
                    return;
                }

                // Example: //ms-help://torneTecHelpMessages/torneTecHelp/Topic_79925c1e-b604-4a6e-8028-bfb526ad2d40_--_.htm/?helpsetid=torneTecHelpMessages&externalid=Topic_79925c1e-b604-4a6e-8028-bfb526ad2d40_--_
                string helpLink = string.Empty;
                // A null HelpLink leaves the empty string, so neither pattern matches and both
                // fixed defaults are used.
                if(exception.HelpLink == null)
                {
                     this.Logger?.Log("Exceptions HelpLink property is null.", MessageType.Warning);
                }
                else
                {
                     helpLink = exception.HelpLink;
                }

                // Lazy capture after 'helpsetid=' up to the next '&', a double quote or the end;
                // e.g. 'x?helpsetid=Msgs&externalid=T1' gives 'Msgs'. An empty value as in
                // 'helpsetid=&' still counts as a match and yields an empty string, not the
                // default.
                string pattern = @"(?<=helpsetid=)(.*?)(?=\&|$|\"")";
                // When nothing matches, a fixed default helpset id is used.
                string helpsetid = Regex.Match(helpLink, pattern) is Match match && match.Success ? match.Value : "torneTecHelpMessages"; 
                // Same scheme for the external id, which also stops at '<'; for
                // 'x?helpsetid=Msgs&externalid=T1' this gives 'T1'.
                pattern = @"(?<=externalid=)(.*?)(?=\&|$|\""|<)";
                // When nothing matches, a fixed default topic id is used.
                string externalid = Regex.Match(helpLink, pattern) is Match match1 && match1.Success ? match1.Value : "Topic_79925c1e-b604-4a6e-8028-bfb526ad2d40_--_";

                // Reattaches the document opened under this manager's DocumentId, because the
                // failed call may have left the field null; if none is found, the field keeps its
                // prior value.
                ICobriliDocument cobriliDocument = this.ReadDocuments().FirstOrDefault(d => d.Id == this.DocumentId);
                if (cobriliDocument != null)
                {
                     this.document = cobriliDocument;
                     this.HasDocument = true;
                }

                // Keeps the low 16 bits of the HRESULT for the log; e.g. 0x80070002 gives 2.
                int errCode = exception.ErrorCode & 0xFFFF;
                this.Logger.Log($"Error Code: {errCode}, " + "Helpset: " + helpsetid + ", ExternalID: " + externalid, MessageType.Info);

                // These writes change the caller's request object, so anything that uses that
                // request later sees the fallback ids.
                helpRequest.HelpsetId = helpsetid;
                helpRequest.ExternalId = externalid;

                 // The retry goes through NavigateHelpFallBackCall, which on its own COM failure
                 // opens the start page instead of coming back here, so the chain stops after one
                 // retry.
                 this.NavigateHelpFallBackCall(helpRequest);
            }
            catch (Exception e)
            {
                 this.Logger?.Log(e, MessageType.Error);
            }
        }

        /// <summary>
        /// Same steps as NavigateHelp, except that a COM failure leads to the start page.
        /// </summary>
        private void NavigateHelpFallBackCall(HelpRequest helpRequest)
        {
            if (helpRequest == null)
            {
                throw new ArgumentNullException(nameof(helpRequest));
            }

            string message = this.BuildParameterMessage(helpRequest);

            this.Logger.Log(message, MessageType.Info);

            try
            {
                string[] parameterMetaDataArray = this.BuildParameterMetaDataArray(helpRequest);

                if (helpRequest.UsingAnchor())
                {
                    try
                    {
                        var result = this.Document.JumpToTopicWithAnchorAndMetaData(helpRequest.ExternalId,
                                                    "torneTecHelp.exe",
                                                    helpRequest.Anchor,
                                                    parameterMetaDataArray);
                        if (result == 1)
                        {
                            this.Logger.Log("JumpToTopicWithAnchorAndMetaData: success", MessageType.Info);
                        }
                        else
                        {
                            this.Logger.Log("JumpToTopicWithAnchorAndMetaData: failed", MessageType.Error);
                        }

                        //// 0: Document could not be closed now. 
                        ////    If opened via Javascript open function with a window reference, 
                        ////    this document could be closed via more common javascript way: e.g.: oWindow.close(). 
                        //// 1: Document is open. 
                        if (this.Document.IsOpen == 1)
                        {
                            this.Logger.Log("IsOpen: success", MessageType.Info);
                        }
                        else
                        {
                            this.Logger.Log("IsOpen: failed", MessageType.Error);
                        }
                    }
                    catch (COMException comEx)
                    {
                        this.Logger.Log(comEx.Message ?? "", MessageType.Error);

                        // A second failure opens the help start page rather than calling
                        // HandleFallback again.
                        this.OpenHelpStartPage(helpRequest);
                    }
                }
                else
                {
                    try
                    {
                        var result = this.Document.JumpToTopicWithMetaData(helpRequest.ExternalId, parameterMetaDataArray);
                        if (result == 1)
                        {
                            this.Logger.Log("JumpToTopicWithMetaData: success", MessageType.Info);
                        }
                        else
                        {
                            this.Logger.Log("JumpToTopicWithMetaData: failed", MessageType.Error);
                        }

                        //// 0: Document could not be closed now. 
                        ////    If opened via Javascript open function with a window reference, 
                        ////    this document could be closed via more common javascript way: e.g.: oWindow.close(). 
                        //// 1: Document is open. 
                        if (this.Document.IsOpen == 1)
                        {
                            this.Logger.Log("IsOpen: success", MessageType.Info);
                        }
                        else
                        {
                            this.Logger.Log("IsOpen: failed", MessageType.Error);
                        }
                    }
                    catch (COMException comEx)
                    {
                        this.Logger.Log(comEx.Message ?? "", MessageType.Error);

                        this.OpenHelpStartPage(helpRequest);
                    }
                }

                this.ShowApplication();
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        private void OpenHelpStartPage(HelpRequest helpRequest)
        {
            if (helpRequest == null)
            {
                throw new ArgumentNullException(nameof(helpRequest));
            }

            try
            {
                 // open default page by call JumpToTopic with empty string
                if (this.document.JumpToTopic(String.Empty) == 1)
                {
                     this.Logger.Log("JumpToTopic: success", MessageType.Info);
                }
                else
                {
                     this.Logger.Log("JumpToTopic: failed", MessageType.Error);
                }

                //// 0: Document could not be closed now. 
                ////    If opened via Javascript open function with a window reference, 
                ////    this document could be closed via more common javascript way: e.g.: oWindow.close(). 
                //// 1: Document is open. 
                if (this.Document.IsOpen == 1)
                {
                     this.Logger.Log("IsOpen: success", MessageType.Info);
                }
                else
                {
                     this.Logger.Log("IsOpen: failed", MessageType.Error);
                }

                this.ShowApplication();
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }
        }

        private string BuildParameterMessage(HelpRequest helpRequest)
        {
            string message = String.Empty;

            try
            {
                // A join over a single element, so the result is one line such as 'id: Helpset Id:
                // H, External Id: E, Anchor: A, Release: R, Language: L', with the anchor part
                // present only for anchor requests.
                message = String.Join(
                    Environment.NewLine,
                    new string[]
                    {
                    this.DocumentId + ": " +
                    "Helpset Id: " + helpRequest.HelpsetId +
                    ", External Id: " + helpRequest.ExternalId +
                    ", " + (helpRequest.UsingAnchor() ? "Anchor: " + helpRequest.Anchor + ", " : String.Empty) +
                    "Release: " + helpRequest.Release +
                    ", Language: " + helpRequest.Language,
                    });
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }

            // Empty string if building the message failed.
            return message;
        }

        private string[] BuildParameterMetaDataArray(HelpRequest helpRequest)
        {
            string[] parameterMetaDataArray = null;

            try
            {
                // Names and values alternate in the order Language, Release, helpsetid, giving six
                // entries.
                List<string> parameterMetaDataList = new List<string>
                {
                    "Language", helpRequest.Language,
                    "Release", helpRequest.Release,
                    "helpsetid", helpRequest.HelpsetId
                };

                parameterMetaDataArray = new string[parameterMetaDataList.Count];
                parameterMetaDataList.CopyTo(parameterMetaDataArray, 0);

                return parameterMetaDataArray;
            }
            catch (Exception exception)
            {
                this.Logger.Log(exception, MessageType.Error);
            }

            // Reached only after an exception, when the result is still null.
            return parameterMetaDataArray;
        }
    }
}
