namespace torneTec.Common.XILAPIAccess.Access.Capture
{
    /// <summary>
    /// State of capturing process
    /// </summary>
    public enum CaptureState
    {
        /// <summary>
        /// Capturing is in state running
        /// </summary>
        Running,

        /// <summary>
        /// Capture is in state activated
        /// </summary>
        Activated,

        /// <summary>
        /// Capture is in state finished
        /// </summary>
        Finished,

        /// <summary>
        /// Capture is in state configured
        /// </summary>
        Configured
    }
}
