using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PHSPlatforms.Properties;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using System;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Provides a download manager for the PHS board DS1401.
    /// </summary>
    public sealed class DS1401DownloadManager : PhsDownloadManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DS1401DownloadManager"/> class.
        /// </summary>
        /// <param name="source">The source <see cref="IPNGLoader"/>.</param>
        /// <param name="platform">The owner of this <see cref="DS1401DownloadManager"/>.</param>
        /// <param name="msgWrapper">The <b>MessageWrapper</b> to be used.</param>
        /// <param name="progressEventHandler">Handler for <b>RtaLoadProgressEventState</b> events.</param>
        /// <param name="platformAccess">The <see cref="IClibPlatformAccess" /> the download manager should use.</param>
        public DS1401DownloadManager(IPNGLoader source, IPlatformObject platform, Common.MessageHandler.MessageWrapper.MessageWrapper msgWrapper, EventHandler<RtaLoadProgressEventArgs> progressEventHandler, IClibPlatformAccess platformAccess)
            : base(source, platform, msgWrapper, progressEventHandler, platformAccess)
        {
        }

        /// <summary>
        /// Stops the processor on this platform.
        /// </summary>
        /// <remarks>
        /// <note type="note">
        /// For compatiblity the method calls the reset procedure <see cref="torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.IClibAccess.ResetDSP" />.
        /// If a compatible behavior is not demanded the derived download manager class can override this method to use an apropriate way to stop the processor.
        /// </note>
        /// </remarks>
        /// <returns><b>True</b> if executing the 'stop dsp' procedure ran successful, otherwise <b>false</b>.</returns>
        /// <exception cref="InterfaceDefinitions.PlatformManagement.ClibAccess.ClibAccessException">The method of the underlying structure produced an error.</exception>     
        public override bool StopRtp(IClibPlatformAccess platformAccess)
        {
            bool success = false;
            // A processor that is not running counts as already stopped, so the method returns
            // true without locking or resetting the board.
            if (this.IsRunning(platformAccess))
            {
                this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoResetting(this.OwnerPlatform.PoName), this.OwnerPlatform.PoName));

                // The reset is only attempted when the loader initializes; otherwise no message is
                // submitted and the method returns false.
                if (this.Loader.InitLoader(() => platformAccess.ClibAccess))
                {
                    try
                    {
                        // The board lock is taken before the reset and released in the finally
                        // block, so a failed reset still unlocks the board.
                        platformAccess.ClibAccess.LockBoard();
                        platformAccess.ClibAccess.ResetDSP();

                        success = true;
                    }
                    catch (ClibAccessException ex)
                    {
                        // Reset errors are reported as messages rather than rethrown, so callers
                        // see only a false result.
                        this.MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ClibError(ex.DspErrorCode), this.OwnerPlatform.PoName));
                    }
                    finally
                    {
                        // UnlockBoard also runs when LockBoard itself threw, so it must cope with
                        // a board that was never locked.
                        platformAccess.ClibAccess.UnlockBoard();
                    }
                }
            }
            else
            {
                success = true;
            }

            return success;
        }
    }


}
