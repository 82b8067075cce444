/*
 * Builds the archive collection for an installation set. After checking both arguments and setting
 * up the shared logger, it creates one archive object for each encrypted archive of each product,
 * loads its extraction state from the matching log file and adds it to the collection. Products
 * are processed in parallel when there are more than two, while the archives of one product are
 * handled one after another. The null checks run before Logger.Initialize, so a missing logger
 * surfaces as an exception rather than through logging.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Concurrent;

using torneTec.SessionManagerInterfaces;
using torneTec.InstallationSetArchive.Advanced;
using torneTec.InstallationSetArchive.Exceptions;
using torneTec.InstallationSetArchive.Properties;

namespace torneTec.InstallationSetArchive
{
    /// <summary>
    /// Represents the initializer of the API. We initialize the archive package from installation set.
    /// </summary>
    internal class Initializer
    {
        /// <summary>
        /// Returns an initialized instance of the InstallationSetArchives, represented by the inteface IInstallationSetArchivesAdvanced.
        /// </summary>
        /// <param name="installationSet">The InstallationSet instance.</param>
        /// <param name="logger">The logging interface of the SessionManagerLibrary.</param>
        /// <returns>The IInstallationSetArchivesAdvanced interface.</returns>
        internal static IInstallationSetArchivesAdvanced FactorInstallationSetArchives(IInstallationSet installationSet, ILogging logger)
        {
            // Logger is checked first, so when both arguments are null the logger error is thrown.
            if (logger == null)
            {
                throw new DSDecryptAPIException(new System.NullReferenceException(Resources.NullReferenceException_LoggerNull));
            }

            if (installationSet == null)
            {
                throw new DSDecryptAPIException(new System.NullReferenceException(Resources.NullReferenceException_InstallationSetNull));
            }

            // Only the first call sets the shared logger; a later call with another logger keeps
            // the first one.
            Logger.Initialize(logger);
            return Initialize(installationSet);
        }

        /// <summary>
        /// Initialize the InstallationSetArchives and returns its instance represented by the IInstallationSetArchivesInternal.
        /// </summary>
        /// <param name="installationSet">The IInstallationSet instance.</param>
        /// <returns>The IInstallationSetArchivesInternal of the InstllationSetArchives.</returns>
        private static IInstallationSetArchivesInternal Initialize(IInstallationSet installationSet)
        {
            Logger.Instance.LogInfo($"Initializing InstallationSetArchives for InstallationSet '{installationSet.DisplayName}'");
            IInstallationSetArchivesInternal installationSetArchives = InstallationSetArchives.Factor(installationSet);
            void productBody(IProduct product)
            {
                // Products with null or empty EncryptedArchives contribute nothing.
                if (product.EncryptedArchives == null || !(product.EncryptedArchives.Any()))
                {
                    return;
                }

                string productUniqueName = product.UniqueName;
                
                void encryptedArchiveBody(IEncryptedArchive encryptedArchive)
                {
                    IArchiveInternal newArchive = Archive.Factor(productUniqueName, installationSetArchives);
                    newArchive.FullTargetDir = encryptedArchive.TargetFolderPath;
                    newArchive.ArchiveFullFilePath = encryptedArchive.SourcePath;
                    // The returned success flag is ignored; on failure the archive is still added,
                    // marked not extracted.
                    Helper.ReadExtractionStateFromFile(newArchive);
                    installationSetArchives.AddArchive(newArchive);
                }
                
                var asCollection = new ConcurrentBag<IEncryptedArchive>(product.EncryptedArchives);
                foreach (var encryptedArchive in asCollection)
                {
                    encryptedArchiveBody(encryptedArchive);
                }
            }

            // Copying into a ConcurrentBag means processing order need not follow input order. A
            // null Products sequence makes this constructor throw ArgumentNullException.
            ConcurrentBag<IProduct> collection = new ConcurrentBag<IProduct>(installationSet.Products);
            // With more than two products, productBody runs on several threads, so AddArchive and
            // the Helper log reads are called concurrently. With two or fewer, the loop stays on
            // the calling thread.
            if (collection.Count > 2)
            {
                Parallel.ForEach(collection, product => productBody(product));
            }
            else
            {
                foreach (var product in collection)
                {
                    productBody(product);
                }
            }

            Logger.Instance.LogInfo($"InstallationSet '{installationSet.DisplayName}' contains {installationSetArchives.Count} archives in {installationSet.Products?.Count()} products.");
            return installationSetArchives;
        }
    }
}
