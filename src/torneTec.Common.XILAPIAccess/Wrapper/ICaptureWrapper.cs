#region Using directives

using torneTec.Common.XILAPIInterfaces.Enums;
using torneTec.Common.XILAPIInterfaces.Interfaces.Access;

#endregion

namespace torneTec.Common.XILAPIAccess.Wrapper
{
    /// <summary>
    /// Interface for <seealso cref="Capture"/>s that can be measured and fetched, but have no
    /// trigger configuration (<seealso cref="ICaptureDelegateWrapper"/>) and no possibility to support the internal state handling
    /// of <seealso cref="CaptureData"/>.
    /// </summary>
    public interface ICaptureWrapper
    {
        #region Methods

        /// <summary>
        /// Fetches the recorded <seealso cref="ICaptureResult"/>.
        /// </summary>
        /// <returns>A <seealso cref="ICaptureResult"/> containing the captured data.</returns>
        ICaptureResult FetchRawResult();

        /// <summary>
        /// Method to initialize the Capture (before StartCapture), if this is necessary for the
        /// vendor specific behaviour.
        /// </summary>
        void InitialCapturing();

        /// <summary>
        /// Called when the <seealso cref="Capture"/> should be started.
        /// </summary>
        void StartCapture();

        /// <summary>
        /// Called when the <seealso cref="Capture"/> should be stopped.
        /// </summary>
        /// <param name="captureStopOption">The option for triggering the capture stop process.</param>
        void StopCapture(CaptureStopOption captureStopOption);

        #endregion
    }
}
