namespace torneTec.Common.XILAPIAccess.Wrapper.XIL
{
    /// <summary>
    /// Names of the captures that the access itself keeps.
    /// </summary>
    public static class CaptureContainer
    {
        /// <summary>
        /// The capture that observes single variables outside a user's measurement.
        /// </summary>
        public const string VariableObserverName = "VariableObserver";
    }
}
