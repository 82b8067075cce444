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
        Configured,

        /// <summary>
        /// The state is not known
        /// </summary>
        Unknown,

        /// <summary>
        /// Capturing failed
        /// </summary>
        Error,

        // The names the port wrapper uses for the states above.
        FirstChunkReady = Activated,
        NewChunkReady = Running,
        Finalized = Finished,
        InitalExecution = Configured
    }
}
