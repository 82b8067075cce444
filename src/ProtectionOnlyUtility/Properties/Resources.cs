/*
 * Holds the two fixed user messages of the recovery mode: one asks for a CodeMeter service restart
 * as administrator, one reports the recovered container.
 */
namespace ProtectionOnlyUtility.Properties
{
    /// <summary>
    /// The messages of the recovery mode.
    /// </summary>
    internal static class Resources
    {
        internal static string RestartRequested => "The torneTec Crypt Container could not be recovered. Please restart the CodeMeter service (or the computer) as an administrator and run the tool again.";

        internal static string RecoverSuccessful => "The torneTec Crypt Container has been recovered.";
    }
}
