/*
 * Loads the help mapping XML files listed by the path manager, records which release each file
 * belongs to and finds products that appear more than once across the mappings. Read must run
 * before SelectHelpMappings. Read fills HelpMappings keyed by file path and
 * HelpMappingReleaseAllocation with the release parsed from each path, then rebuilds
 * ReleaseSpreadProducts from both. SelectHelpMappings uses that list to narrow the mappings for
 * one product to its own file, and ReadPathToHelpLocation turns a mapping key back into a help
 * directory. Errors are logged rather than thrown, and the methods that return a value return null
 * after an error.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Serialization;

    using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper;
    using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
    using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

    public class HelpMappingReader : IHelpMappingReader
    {
        private readonly string HelpMappingFilename = "HelpDeskMapping.hmap";

        public HelpMappingReader(ILogger logger, IPathManager pathManager)
        {
            this.Logger = logger;
            this.PathManager = pathManager;
            // Matches a year and release letter anywhere in a path, so a path containing 2019-A
            // yields 2019-A, which ReadReleaseFromHelpMapping prefixes with RLS to give RLS2019-A.
            this.ReleaseRegex = new Regex(@"20\d{2}-[A-Z]{1}");
            this.DefaultRelease = "RLS2018-B";
            this.ReleasePrefix = "RLS";
            // The serializer is built once here and reused for every file that Read loads.
            this.HelpMappingSerializer = new XmlSerializer(typeof(HelpDeskMapping));
            this.HelpMappings = new Dictionary<string, HelpDeskMapping>();
            this.HelpMappingReleaseAllocation = new Dictionary<string, string>();
            this.ReleaseSpreadProducts = new List<ReleaseSpreadProduct>();
        }

        private ILogger Logger { get; }

        private IPathManager PathManager { get; }

        private Regex ReleaseRegex { get; }

        private string DefaultRelease { get; }

        private string ReleasePrefix { get; }

        private XmlSerializer HelpMappingSerializer { get; }

        public IDictionary<string, HelpDeskMapping> HelpMappings { get; }

        public IDictionary<string, string> HelpMappingReleaseAllocation { get; }

        /// <summary>
        /// ResolveReleaseSpreadProducts replaces the whole list, so it holds only products found to
        /// be release spread. It stays empty until Read has run.
        /// </summary>
        public IList<ReleaseSpreadProduct> ReleaseSpreadProducts { get; set; }

        public void Read()
        {
            try
            {
                List<string> helpMappingFilepaths = this.PathManager.HelpMappingPaths.ToList();
                // Loading runs from the last listed path to the first, and a path listed twice is
                // kept only at its first occurrence in this reversed order.
                helpMappingFilepaths.Reverse();

                foreach (var filePath in helpMappingFilepaths)
                {
                    if (string.IsNullOrEmpty(filePath))
                    {
                        this.Logger.Log("Help mapping filepath is null or empty.", MessageType.Warning);
                        continue;
                    }

                    if (!File.Exists(filePath))
                    {
                        this.Logger.Log("No help mapping file at: " + filePath, MessageType.Warning);
                        continue;
                    }

                    // Keys are the paths exactly as given, so the same file reached through paths
                    // written differently is loaded twice.
                    if (this.HelpMappings.ContainsKey(filePath))
                    {
                        this.Logger.Log("Skipped adding redundant help mapping.", MessageType.Warning);
                        continue;
                    }

                    try
                    {
                        // The true argument makes the reader detect the file's encoding from a
                        // byte order mark.
                        using (StreamReader streamReader = new StreamReader(filePath, true))
                        {
                            HelpDeskMapping helpDeskMapping = (HelpDeskMapping)this.HelpMappingSerializer.Deserialize(streamReader);
                            this.HelpMappings.Add(filePath, helpDeskMapping);
                            // A file that fails to deserialize is logged and skipped, so files
                            // after it are still loaded and the spread products are resolved.
                            this.ReadReleaseFromHelpMapping(filePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.Logger.Log("Unable to read help mapping file: " + filePath, MessageType.Error);
                        this.Logger.Log(ex, MessageType.Error);
                    }
                }

                // Writes one log line per loaded file, in the form release: path.
                foreach (var allocation in this.HelpMappingReleaseAllocation)
                {
                    this.Logger.Log(allocation.Value + ": " + allocation.Key, MessageType.Info);
                }

                // Runs only after every file is read, because spread detection compares products
                // across all loaded mappings.
                this.ResolveReleaseSpreadProducts();
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }
        }

        public IDictionary<string, HelpDeskMapping> SelectHelpMappings(ICommand command)
        {
            try
            {
                // Falls back to every loaded mapping unless the command's ProductUniqueId equals,
                // case-sensitively, the Name of a product flagged as release spread.
                if (!this.ReleaseSpreadProducts.Any(p => p.Name.Equals(command.ProductUniqueId) && p.IsReleaseSpread))
                {
                    return this.HelpMappings;
                }

                this.Logger.Log(command.ProductUniqueId + " is release spread product.", MessageType.Info);

                // Asks the installation manager lookup for this product's help folder; the mapping
                // file name is appended only when a folder comes back.
                string pathToProductsMappingFile = PathHelper.GetHelpLocationFromInstallationManagerByProduct(command.ProductUniqueId, this.Logger);

                if (!string.IsNullOrEmpty(pathToProductsMappingFile))
                {
                    pathToProductsMappingFile = Path.Combine(pathToProductsMappingFile, this.HelpMappingFilename);
                    // The file must exist and must already have been loaded by Read; otherwise the
                    // method logs a warning and returns all mappings.
                    if (File.Exists(pathToProductsMappingFile) && this.HelpMappings.ContainsKey(pathToProductsMappingFile))
                    {
                        // Returns a new dictionary with a single entry, so callers that search it
                        // see only the product's own mapping file.
                        var productsOwnHelpMapping = this.HelpMappings.FirstOrDefault(m => m.Key.Equals(pathToProductsMappingFile));
                        Dictionary<string, HelpDeskMapping> mappings = new Dictionary<string, HelpDeskMapping> { { productsOwnHelpMapping.Key, productsOwnHelpMapping.Value } };
                        return mappings;
                    }
                }

                this.Logger.Log("No help mapping for release spread product. Using all help mappings.", MessageType.Warning);
                return this.HelpMappings;
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }

            // Reached only after an exception has been logged.
            return null;
        }

        public string ReadPathToHelpLocation(KeyValuePair<string, HelpDeskMapping> mapping)
        {
            try
            {
                // The help location is taken to be the directory that holds the mapping file.
                string path = Path.GetDirectoryName(mapping.Key);
                if (path == null)
                {
                    this.Logger.Log("Unable to read path to help mapping file.", MessageType.Error);
                    return null;
                }

                // A directory ending in Main is treated as a subfolder of the help location.
                // Replace removes each Main in the path, so C:\Help\Main becomes C:\Help\ and
                // keeps its trailing separator.
                if (path.EndsWith("Main"))
                {
                    path = path.Replace("Main", string.Empty);
                }

                return path;
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }

            return null;
        }

        #region Private methods

        /// <summary>
        /// Takes the release from the regex match in the file path, or falls back to the default,
        /// and records it under the same path key used in HelpMappings.
        /// </summary>
        private void ReadReleaseFromHelpMapping(string helpMappingFilepath)
        {
            try
            {
                Match releaseMach = this.ReleaseRegex.Match(helpMappingFilepath);
                string release;

                if (releaseMach.Success)
                {
                    release = this.ReleasePrefix + releaseMach.Value;
                }
                else
                {
                    this.Logger.Log("Unable to read release name from path. Using default: " + this.DefaultRelease, MessageType.Warning);
                    release = this.DefaultRelease;
                }

                this.HelpMappingReleaseAllocation.Add(helpMappingFilepath, release);
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);

                this.Logger.Log("Using default release: " + this.DefaultRelease, MessageType.Warning);
            }
        }

        private void ResolveReleaseSpreadProducts()
        {
            try
            {
                List<ReleaseSpreadProduct> potentialReleaseSpreadProducts = new List<ReleaseSpreadProduct>();
                foreach (KeyValuePair<string, HelpDeskMapping> mapping in this.HelpMappings)
                {
                    string hmapKey = mapping.Key;
                    // A path with no allocation would throw here, and the catch below would then
                    // leave ReleaseSpreadProducts as it was.
                    string release = this.HelpMappingReleaseAllocation[hmapKey];

                    foreach (Product product in mapping.Value.Products.Product)
                    {
                        // Only the first listed version of each product takes part in the
                        // comparison.
                        potentialReleaseSpreadProducts.Add(new ReleaseSpreadProduct { Name = product.Name, MajorVersion = product.Versions.Version[0].Major, MinorVersion = product.Versions.Version[0].Minor, HelpReleaseVersion = release });
                    }
                }

                foreach (ReleaseSpreadProduct potentialReleaseSpreadProduct in potentialReleaseSpreadProducts)
                {
                    // A product is release spread when the same name and major.minor version
                    // occurs more than once, within one file or across files. For example, X 1.0
                    // in both an RLS2018-B and an RLS2019-A mapping flags both entries, so the
                    // final list holds one entry for each occurrence.
                    if (potentialReleaseSpreadProducts.Count(p => p.Name == potentialReleaseSpreadProduct.Name && p.MajorVersion == potentialReleaseSpreadProduct.MajorVersion && p.MinorVersion == potentialReleaseSpreadProduct.MinorVersion) > 1)
                    {
                        potentialReleaseSpreadProduct.IsReleaseSpread = true;
                    }
                }

                this.ReleaseSpreadProducts = new List<ReleaseSpreadProduct>();
                foreach (ReleaseSpreadProduct rsp in potentialReleaseSpreadProducts)
                {
                    if (rsp.IsReleaseSpread)
                    {
                        this.ReleaseSpreadProducts.Add(rsp);
                    }
                }
            }
            catch (Exception ex)
            {
                this.Logger.Log(ex, MessageType.Error);
            }
        }

        #endregion
    }
}
