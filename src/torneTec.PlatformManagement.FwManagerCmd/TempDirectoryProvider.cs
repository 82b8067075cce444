/*
 * Registers a new EnvironmentAccessor with a ServiceProvider under the GUID of
 * IEnvironmentAccessor when constructed, and unregisters that GUID when disposed. The accessor
 * sits in a static field, so all instances share it, and it stays set after disposal. Any failure
 * while constructing surfaces as TempDirectoryProviderException.
 */
using torneTec.Common.Configuration;
using torneTec.Common.ServiceProvider;

namespace torneTec.PlatformManagement.FwManagerCmd
{
	/// <summary>
	/// Registers an environment accessor service for its lifetime.
	/// </summary>
	public class TempDirectoryProvider : System.IDisposable
	{
		/// <summary>
		/// Every exception here, registration failures included, is rethrown as
		/// TempDirectoryProviderException without the original exception.
		/// </summary>
		internal TempDirectoryProvider()
		{
            try
            {
                ServiceProvider p_serviceProvider = new ServiceProvider();

                envAcc = new EnvironmentAccessor();
                if (envAcc != null)
                {
                    p_serviceProvider.RegisterService(envAcc, typeof(IEnvironmentAccessor).GUID);
                }
                else
                {
                    throw new System.Exception();
                }
            }
            catch
            {
                throw new TempDirectoryProviderException();
            }
        }

		/// <summary>
		/// The disposed flag makes repeated calls do nothing; finalization is suppressed because
		/// the cleanup has already run.
		/// </summary>
		public void Dispose()
		{
			if (this.disposed == false)
			{
				this.Dispose(true);
				System.GC.SuppressFinalize(this);
				this.disposed = true;
			}
		}

		/// <summary>
		/// Only the disposing == true path unregisters; the finalizer path does nothing. Unregister
		/// failures are swallowed.
		/// </summary>
		public void Dispose(bool disposing)
		{
            if (disposing)
            {
                try
                {
                    if (envAcc != null)
                    {
                        ServiceProvider p_serviceProvider = new ServiceProvider();
                        p_serviceProvider.UnregisterService(typeof(IEnvironmentAccessor).GUID);
                    }
                }
                catch { }
            }
        }

		~TempDirectoryProvider()
		{
			this.Dispose(false);
		}


        /// <summary>
        /// Public class member variables
        /// </summary>
        public static EnvironmentAccessor envAcc = null;

        /// <summary>
        /// Private class member variables
        /// </summary>
        private bool disposed = false;
	}
}
