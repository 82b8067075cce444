/*
 * Loads a real-time application into a VEOS simulation source, first offering to unload whatever
 * simulation is already present, then downloading the new application and optionally starting it.
 * Both public LoadRealTimeApplication overloads delegate to one private method that reports each
 * step through the message wrapper and returns a PNGDownloadResult. The overloads differ only in
 * whether the resulting application object is disposed or handed to the caller.
 * GetLoadedApplications lists the source's executable apps only while a simulation exists.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.ProductApis.VeosSimulationAccess.Exceptions;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.VEOSPlatform.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using static torneTec.PlatformManagement.PlatformObjects.BasePlatformNG;

namespace torneTec.PlatformManagement.Platforms
{
    internal class VEOSDownloadManager : BaseDownloadManagerNG<VEOSSimulation>
    {
        public VEOSDownloadManager(VEOSSimulation source, IPlatformObject platform, MessageWrapper msgWrapper, EventHandler<RtaLoadProgressEventArgs> progressEventHandler) : base(source, platform, msgWrapper, progressEventHandler)
        {
        }

        /// <summary>
        /// Returns a new list each call, so callers never hold the source's own collection; it is
        /// empty when no simulation is loaded.
        /// </summary>
        public override IEnumerable<IRealTimeApplication> GetLoadedApplications()
        {
            var result = new List<IRealTimeApplication>();

            if (Source.HasSimulation)
            {
                result.AddRange(Source.VEOSExecutableApps);
            }

            return result;
        }

        /// <summary>
        /// The caller receives only the result code, so the application object is disposed here; it
        /// is null after a cancel or a failed download.
        /// </summary>
        public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, Guid applicationGuid)
        {
            string VeosException;
            VEOSExecutableApplication exeApplication;

            var result = LoadRealTimeApplication(application, steerer, out VeosException, out exeApplication);
            exeApplication?.Dispose();
            return result;
        }

        /// <summary>
        /// The caller takes ownership of the returned application and must dispose it; it can be
        /// null after a cancel or failed download even though the out value is always assigned.
        /// </summary>
        public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out IRealTimeApplication loadedApplication)
        {
            string VeosException;
            VEOSExecutableApplication exeApplication = null;

            var result = LoadRealTimeApplication(application, steerer, out VeosException, out exeApplication);
            loadedApplication = exeApplication;
            //do not dispos exeApplication
            return result;
        }

        /// <summary>
        /// VeosException ends up holding the message of the last VEOS failure, from either download
        /// or start, and stays empty when neither fails.
        /// </summary>
        private PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out string VeosException, out VEOSExecutableApplication exeApplication)
        {
            PNGDownloadResult result = PNGDownloadResult.Error;
            VeosException = string.Empty;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            exeApplication = null;

            #region unload online app
            // Only the first app's name and state are shown in the question, but UnloadSimulation
            // removes the whole simulation.
            if (Source.HasSimulation)
            {
                var loadedAppName = Source.VEOSExecutableApps.First().Name;
                var loadedAppState = Source.VEOSExecutableApps.First().State;
                var esult = MessageWrapper.Submit(NewMessageWithModuleName(new QuestionUnloadApplication(loadedAppName, loadedAppState.ToString()), OwnerPlatform.PoName));

                // Any answer other than Yes returns UserCancelled before anything is unloaded or
                // downloaded.
                if (esult != torneTec.Common.MessageHandler.DialogResultCode.Yes)
                {
                    exeApplication = null;
                    return PNGDownloadResult.UserCancelled;
                }
                bool unloadsuccessful = true;

                try
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new InfoUnloadingOfflineSimulationApplication(), OwnerPlatform.PoName));
                    Source.UnloadSimulation();


                }
                catch (VeosAccessException ex)
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new UniversalStringError(ex.Message), OwnerPlatform.PoName));
                    unloadsuccessful = false;
                }

                // An unload failure is shown in an OK-only dialog but does not stop the method;
                // the download is still attempted.
                if (!unloadsuccessful)
                {
                    var nfo = new UnloadOffSimAppFailed(OwnerPlatform.PoName);
                    nfo.DialogFormat = torneTec.Common.MessageHandler.DialogFormat.OkOnly;
                    MessageWrapper.Submit(NewMessageWithModuleName(nfo, OwnerPlatform.PoName));
                }
                else
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new InfoUnloadingOfflineSimulationApplicationSucceeded(), OwnerPlatform.PoName));
                }


            }
            #endregion

            try
            {
                // A null return from Download counts as Error without any message, while a
                // VeosAccessException reports two messages and leaves result at its initial Error.
                exeApplication = Source.Download(application);
                result = exeApplication != null ? PNGDownloadResult.Success : PNGDownloadResult.Error;
            }
            catch (VeosAccessException ex)
            {
                MessageWrapper.Submit(NewMessageWithModuleName(new UniversalStringError(ex.Message), OwnerPlatform.PoName));
                VeosException = ex.Message;
                MessageWrapper.Submit(NewMessageWithModuleName(new LoadOfflineSimulationAppFailed(), OwnerPlatform.PoName));

            }

            // The steerer must answer "AutoStart" with a boxed bool; a null answer makes this cast
            // throw NullReferenceException, and any other type throws InvalidCastException.
            bool AutoStart = (bool)steerer.Query("AutoStart", null);
            // Starting is skipped when the downloaded application is already running, which leaves
            // the result at Success.
            if (result == PNGDownloadResult.Success && AutoStart && exeApplication != null && exeApplication.State != ApplicationState.Running)
            {
                try
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new InfoStartingApplication(exeApplication.Name), OwnerPlatform.PoName));
                    exeApplication.Start();
                }
                catch (VeosAccessException ex)
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new UniversalStringError(ex.Message), OwnerPlatform.PoName));
                    VeosException = ex.Message;
                    MessageWrapper.Submit(NewMessageWithModuleName(new ErrorStartingApplicationFailed(), OwnerPlatform.PoName));
                }
                // State is read again after the start attempt, so any non-running state, whether
                // Start threw or simply did not run the app, turns a successful download into
                // Error while exeApplication stays assigned.
                if (exeApplication.State != ApplicationState.Running)
                {
                    result = PNGDownloadResult.Error;
                }
                else
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new InfoStartingApplicationSucceeded(), OwnerPlatform.PoName));
                }

            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return result;
        }
    }
}
