/*
 * Builds the list of product codes to hide from three application settings the first time it is
 * read, then returns that same list on every later read.
 */
using System.Collections.Generic;

using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;

namespace torneTec.InstallationManager.Licensing.Models
{
    /// <summary>
    /// Static class to set some licensing settings.
    /// </summary>
    internal static class Licenses
    {
        /// <summary>
        /// Hidden product codes.
        /// </summary>
        private static List<uint> hiddenProductCodes;

        /// <summary>
        /// Returns a list of hidden product codes.
        /// </summary>
        internal static List<uint> HiddenProductCodes
        {
            get
            {
                // The list is built only once, so a settings change after the first read has no
                // effect, and every caller gets the same list instance.
                if (hiddenProductCodes == null)
                {
                    hiddenProductCodes = new List<uint>();
                    // Each code is added only when its matching setting is false; with all three
                    // settings false the list holds 3, 1, 2 in that order.
                    if (!ApplicationSettings.ShowProductCodeTornetecContainer)
                    {
                        hiddenProductCodes.Add(3u);
                    }
                    if (!ApplicationSettings.ShowProductCodeWibuKeyId)
                    {
                        hiddenProductCodes.Add(1u);
                    }
                    if (!ApplicationSettings.ShowProductCodeProtectionOnly)
                    {
                        hiddenProductCodes.Add(2u);
                    }
                }
                return hiddenProductCodes;
            }

        }

    }
}
