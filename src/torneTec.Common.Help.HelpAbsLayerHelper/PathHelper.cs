/*
 * Answers questions about installed products by reading installation sets from an
 * InstallationSetServer, which each method creates and initializes anew before reading
 * InstallationSets. One method maps a product to the root folder of the help desk installed with
 * the same release. The other checks whether a product version appears in more than one
 * installation. In both, the logger must be non-null: it is used without a null check, also inside
 * the catch blocks.
 */
using System;
using System.Linq;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.Common.Help
{
    public static class PathHelper
    {
        /// <summary>
        /// Returns the RootDirectory of the help desk for the highest-release installation that
        /// contains productName and has a help desk of equal release whose folder exists.
        /// Installations failing any of these tests are skipped. Returns null when none qualifies
        /// or when an exception is caught.
        /// </summary>
        public static string GetHelpLocationFromInstallationManagerByProduct(string productName, ILogger logger)
        {
            try
            {
                ////////////////////////////////////////////////////////////
                // Read Information from SessionManager
                ////////////////////////////////////////////////////////////
                var sessionManager = new InstallationSetServer();
                sessionManager.Initialize();

                // Only non-help-desk sets with at least one product are kept, since help desks are
                // listed separately below. Sorting by release, highest first, makes the loop try
                // the newest installation first.
                var allInstallationsWithSubProducts = sessionManager.InstallationSets
                    .Where(i => i.Products.Any())
                    .Where(i => i.Type != InstallationSetKind.HelpDesk)
                    .OrderByDescending(h => h.Release)
                    .ToList();

                logger.Log("PathHelper.GetHelpLocationFromInstallationManagerByProduct(): Listing Installations with sub-products and excluding HelpDesks:", MessageType.Info);
                allInstallationsWithSubProducts.ForEach(h => logger.Log($"PathHelper.GetHelpLocationFromInstallationManagerByProduct():  ActiveState: '{h.IsActive}' Name: '{h.DisplayName}' Version: '{h.Version}'", MessageType.Info));

                var allHelpDesks = sessionManager.InstallationSets
                    .Where(i => i.Type == InstallationSetKind.HelpDesk)
                    .OrderByDescending(h => h.Release)
                    .ToList();

                logger.Log("PathHelper.GetHelpLocationFromInstallationManagerByProduct(): Listing installed HelpDesks:", MessageType.Info);
                allHelpDesks.ForEach(h => logger.Log("PathHelper.GetHelpLocationFromInstallationManagerByProduct():  Name: '" + h.DisplayName + "' Version: '" + h.Version + "'", MessageType.Info));

                foreach (var installation in allInstallationsWithSubProducts)
                {
                    if (installation.Products.FirstOrDefault(p => p.UniqueName == productName) == null) continue;
                    logger.Log("PathHelper.GetHelpLocationFromInstallationManagerByProduct(): Found current product '" + productName +
                               "' as sub-product in installation: '" + installation.DisplayName + "'", MessageType.Info);
                    // Matched by equal Release only; if several help desks share that release, the
                    // first in the sorted list wins.
                    var correspondingHelpDesk = allHelpDesks.FirstOrDefault(h => h.Release == installation.Release);
                    if (correspondingHelpDesk == null) continue;
                    logger.Log("PathHelper.GetHelpLocationFromInstallationManagerByProduct(): Corresponding installations HelpDesk is: '" + correspondingHelpDesk.DisplayName + "'", MessageType.Info);
                    var helpLocation = correspondingHelpDesk.RootDirectory;
                    // A help desk whose folder is empty or missing on disk does not end the
                    // search; the loop moves on to the next installation.
                    if (string.IsNullOrEmpty(helpLocation) || !System.IO.Directory.Exists(helpLocation)) continue;
                    logger.Log($"PathHelper.GetHelpLocationFromInstallationManagerByProduct(): HelpDesk path is : '{helpLocation}'", MessageType.Info);
                    return helpLocation;
                }
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
            }

            return null;
        }

        /// <summary>
        /// Returns false once a second installation contains productName with the given major and
        /// minor version, and true otherwise. Example: installations A and B both holding the
        /// product at 2.1 make the counter reach 2 at B, so the result is false. No match, a single
        /// match, or a caught exception all give true.
        /// </summary>
        public static bool IsProductWithVersionUniqueAccrossInstallations(ILogger logger, string productName, int productMajorVersion, int productMinorVersion)
        {
            try
            {
                var sessionManager = new InstallationSetServer();
                sessionManager.Initialize();

                var allInstallationsWithSubProducts = sessionManager.InstallationSets
                    .Where(i => i.Products.Any())
                    .Where(i => i.Type != InstallationSetKind.HelpDesk)
                    .OrderByDescending(h => h.Release)
                    .ToList();

                int amtOfNoneUniqueInstalltions = 0;
                foreach (var installation in allInstallationsWithSubProducts)
                {
                    if (installation.Products.FirstOrDefault(p => p.UniqueName == productName &&
                                                                  p.MajorVersion == productMajorVersion &&
                                                                  p.MinorVersion == productMinorVersion) == null)
                    {
                        continue;
                    }

                    // Counts installations, not products: FirstOrDefault stops at the first match,
                    // so several matching products in one installation add only one.
                    amtOfNoneUniqueInstalltions++;
                    if (amtOfNoneUniqueInstalltions > 1)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                logger.Log(e, MessageType.Error);
            }
            return true;
        }
    }
}
