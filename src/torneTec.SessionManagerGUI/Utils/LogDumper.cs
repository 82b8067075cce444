/*
 * Writes one log line per MATLAB-dependent product of every installation set, naming the set, the
 * product and its MATLAB integration folder.
 */
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.Utils
{
    internal class LogDumper
    {
        private ISessionManager sessionManager;
        internal LogDumper( ISessionManager sessionManager )
        {
            this.sessionManager = sessionManager;
        }

        internal void WriteToLogFile()
        {
            try
            {
                // One try spans both loops: the first exception ends the whole dump, so lines
                // already written stay and the rest are skipped.
                foreach ( IInstallationSet instSet in this.sessionManager.InstallationSets )
                {
                    foreach ( IProduct product in instSet.Products )
                    {
                        if ( product.DependsOnMatlab )
                        {
                            // Fields are quoted and separated by " ## ", so an empty folder still
                            // shows as ''.
                            string logEntry = string.Format( "MlConfigPath:'{0}' ## '{1}' ## '{2}'",
                                instSet.DisplayName,
                                product.DisplayName,
                                product.GetProductMatlabIntegrationFolder() );
                            MessageHandler.Instance.WriteToLog( logEntry, false );
                        }
                    }
                }
            }
            catch ( System.Exception ex )
            {
                MessageHandler.Instance.WriteExceptionToLog( "Failed when writing information to log.", ex, true );
            }
        }
    }
}
