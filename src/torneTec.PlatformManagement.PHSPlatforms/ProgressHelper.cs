using torneTec.InterfaceDefinitions.PlatformManagement.Basic;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Signals a running operation while this instance is alive.
    /// </summary>
    internal class ProgressHelper : DisposableClass
    {
        /// <summary>
        /// The functor receives true on construction and false on dispose, so the running signal
        /// spans exactly the lifetime of this instance; wrap the operation in a using block.
        /// </summary>
        private Func<bool> mpCallRunningSignalizerFunctor;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressHelper"/> class and signals the start of the operation.
        /// </summary>
        /// <param name="mpCallRunningSignalizerFunctor">The functor that is called with the running state.</param>
        public ProgressHelper(Func<bool> mpCallRunningSignalizerFunctor)
        {
            this.mpCallRunningSignalizerFunctor = mpCallRunningSignalizerFunctor;
            this.mpCallRunningSignalizerFunctor.Invoke(true);
        }

        /// <summary>
        /// Signals the end of the operation and releases the resources.
        /// </summary>
        /// <param name="disposing"><b>True</b> to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Called on every dispose path, including finalization, so the functor must tolerate
            // being invoked with false more than once if the base class does not guard repeated
            // disposal.
            this.mpCallRunningSignalizerFunctor.Invoke(false);
            base.Dispose(disposing);
        }
    }
}
