using System;

namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// The dispose pattern: a subclass releases its resources in <see cref="Dispose(bool)"/>, which
    /// runs once.
    /// </summary>
    public abstract class DisposableClass : IDisposable
    {
        ~DisposableClass()
        {
            Dispose(false);
        }

        public bool Disposed { get; private set; }

        public void Dispose()
        {
            if (!Disposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            Disposed = true;
        }
    }
}
