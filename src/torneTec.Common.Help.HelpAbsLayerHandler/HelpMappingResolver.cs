/*
 * Resolves a help request (an ICommand) against help mappings from IHelpMappingReader and writes
 * the results back onto the command: product version, release, help location, language, help desk
 * type, destination file, jump target and launch data. ResolveCommand is the only public entry
 * point. It selects mappings and finds the product version, retrying once against all of the
 * reader's mappings. It then either stops for saved commands, fills media launch data, or resolves
 * a destination followed by the CHM or COBRILI jump details. The steps communicate only through
 * the command's properties and error flags, and most later steps return early when HasErrors
 * reports a problem. The private steps mostly catch their own exceptions and log them instead of
 * throwing.
 */
using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using torneTec.Common.Help.HelpAbsLayerHelper;
using static torneTec.Common.Help.HelpAbsLayerHelper.Enums;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;

namespace torneTec.Common.Help.HelpAbsLayerHandler
{
    /// <summary>
    /// The retry flags are instance fields that each ResolveCommand call resets and then reads, so
    /// one instance is meant to resolve one command at a time; overlapping calls on the same
    /// instance would share them.
    /// </summary>
    public class HelpMappingResolver : IHelpMappingResolver
    {
        #region Constants

        /// <summary>
        /// Appended to the CHM help file path when the matched jump mapping has Merge set; see
        /// ResolveChmJumpMapping.
        /// </summary>
        private const string ChmMergeSwitch = ">$global_merged_context";
        /// <summary>
        /// Release used for a mapping whose key has no entry in the reader's
        /// HelpMappingReleaseAllocation.
        /// </summary>
        private const string DefaultRelease = "RLS2018-B";
        /// <summary>
        /// Language codes written to command.Language by ResolveProductAndVersion;
        /// ResolveCobriliShellExecute compares against exactly these values to pick a language
        /// subfolder.
        /// </summary>
        private const string LanguageValueEnglish = "en-us";
        private const string LanguageValueJapanease = "ja-jp";

        #endregion

        #region Fields

        /// <summary>
        /// Set by ResolveProductAndVersion when a full pass over the mappings finds no product
        /// version and no retry has happened yet; ResolveCommand reads it to run one more pass over
        /// all of the reader's mappings.
        /// </summary>
        private bool shouldRetryResolving;
        /// <summary>
        /// Limits the retry to one per ResolveCommand call, and makes the final failed pass log a
        /// final failure instead of requesting another retry.
        /// </summary>
        private bool retryAlreadyPerformed;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the logger and the mapping reader; both are used throughout the resolution steps.
        /// </summary>
        public HelpMappingResolver(ILogger logger, IHelpMappingReader helpMappingReader)
        {
            Logger = logger;
            HelpMappingReader = helpMappingReader;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Detects whether any version of the product lists the same domain on more than one
        /// destination, and records that domain on the command so destination lookup can treat it
        /// specially.
        /// </summary>
        private void ResolveMultiDomain(Product product, ICommand command)
        {
            try
            {
                // Walks every version of the product, not only the version that was matched, and
                // stops at the first version whose destinations repeat a domain.
                foreach (var version in product.Versions.Version)
                {
                    foreach (var destination in version.Destinations.Destination)
                    {
                        // Counts how many destinations in this version share the current
                        // destination's domain; with domains A, B, B the count is 1 at A and 2 at
                        // either B.
                        var count =
                            version.Destinations.Destination.Count(d => d.Domain == destination.Domain);

                        if (count > 1)
                        {
                            // Takes the first domain, in first-appearance order, that occurs more
                            // than once in this version. For example, domains A, B, B, C, C yield
                            // B, even when the loop reached it from a later destination.
                            command.MultiDomainValue = version.Destinations.Destination
                                .GroupBy(domain => domain.Domain)
                                .Where(domainsWithSameName => domainsWithSameName.Count() > 1)
                                .ToList()
                                .FirstOrDefault()
                                ?.Key;

                            Logger.Log(product.Name + " has multi domains.", MessageType.Info);

                            // The flag is set only when the requested domain equals the duplicated
                            // one; both destination resolvers branch on IsUsingMultiDomainValue.
                            if (command.Domain == command.MultiDomainValue)
                            {
                                command.IsUsingMultiDomainValue = true;
                                Logger.Log(product.Name + " is using the multi domain value.",
                                    MessageType.Info);
                            }

                            // Returns after the first duplicate found, so MultiDomainValue always
                            // reflects a single version.
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }
        }

        /// <summary>
        /// Runs the whole resolution for one command. The order is fixed: mapping selection,
        /// product and version (with at most one retry), an early exit for saved commands, the
        /// media path, and then destination plus jump resolution. Problems are reported through the
        /// command's flags and IsValid, not through exceptions.
        /// </summary>
        public void ResolveCommand(ICommand command)
        {
            // Reset at the start because these instance fields still hold values from the previous
            // call.
            shouldRetryResolving = false;
            retryAlreadyPerformed = false;

            if (command == null)
            {
                Logger.Log("The command is null.", MessageType.Error);
                return;
            }

            // Starts as valid; the steps in this class only ever set it back to false.
            command.IsValid = true;

            // SelectHelpMappings picks the subset that is searched first. It is kept in
            // CurrentHelpDeskMapping, while the retry below searches the reader's full
            // HelpMappings.
            CurrentHelpDeskMapping = HelpMappingReader.SelectHelpMappings(command);

            if (CurrentHelpDeskMapping == null)
            {
                Logger.Log("The help mappings are null.", MessageType.Error);
                command.IsValid = false;
                return;
            }

            // Fills Release, HelpLocation, InternalHelpDeskType, Language and the product and
            // version error flags on the command, and returns null when nothing matched.
            var version = ResolveProductAndVersion(CurrentHelpDeskMapping, command);

            if (command.ErrorProductVersionNotUnique)
            {
                Logger.Log("Product version is not unique.", MessageType.Warn);
            }

            // Retries once over all mappings, but only when the first pass found nothing for a
            // reason other than a non-unique product version. The second pass sees
            // retryAlreadyPerformed set, so a second failure logs a final warning instead of
            // asking for another retry.
            if (!command.ErrorProductVersionNotUnique && version == null && shouldRetryResolving &&
                !retryAlreadyPerformed)
            {
                retryAlreadyPerformed = true;
                version = ResolveProductAndVersion(HelpMappingReader.HelpMappings, command);
            }

            if (command.ErrorProductFound)
            {
                Logger.Log("Unable to resolve product.", MessageType.Warn);
            }

            if (command.ErrorVersionNotFound)
            {
                Logger.Log("Unable to resolve version.", MessageType.Warn);
            }

            // Saved commands still receive product, version, release, location and language from
            // the step above, but no destination or jump data.
            if (command.CommandType == CommandType.Saved)
            {
                Logger.Log(string.Format("Command type is {0}. Skipped resolving.", CommandType.Saved),
                    MessageType.Info);
                return;
            }

            // Media commands use the version's MediaCollection instead of its destinations and
            // skip jump mapping entirely.
            if (command.CommandType == CommandType.Media)
            {
                DetermineMediaCollectionEntry(version, command);
                return;
            }

            // Returns null after setting ErrorDomainNotFound or clearing IsValid, or when the
            // command already reports errors; the jump resolvers below check HasErrors before
            // using the destination.
            var destination = ResolveDestination(version, command);

            if (command.ErrorDomainNotFound)
            {
                Logger.Log("Unable to resolve domain.", MessageType.Warn);
            }

            // ONLINE has no case here, so no jump data is resolved for it.
            switch (command.InternalHelpDeskType)
            {
                case InternalHelpDeskType.CHM:
                    ResolveChmJumpMapping(destination, command);
                    break;
                // The order matters here. The jump mapping sets HelpsetId and ExternalId,
                // ResolveCobriliCommand builds and parses a URI from them, and the metadata step
                // then reads the HelpsetId and Release that this parsing may have replaced.
                case InternalHelpDeskType.COBRILI:
                    ResolveCobriliJumpMapping(destination, command);
                    ResolveCobriliCommand(destination, command);
                    ResolveCustomHelpsetMetaData(command);
                    break;
            }

            if (command.ErrorSoftwareIdNotFound)
            {
                Logger.Log("Unable to resolve software id.", MessageType.Warn);
            }
        }

        /// <summary>
        /// Searches the given mappings in enumeration order for the command's product and version.
        /// It writes the release, help location, help desk type and language of the first match
        /// onto the command and returns that version. On a non-unique version, no match or an
        /// exception it returns null; a no-match also sets shouldRetryResolving when no retry has
        /// run yet.
        /// </summary>
        private Version ResolveProductAndVersion(IDictionary<string, HelpDeskMapping> helpDeskMappings, ICommand command)
        {
            try
            {
                var foundDefaultHelpDeskType = false;

                // The default type is CHM unless the loop below finds any HTML version in any
                // product of any mapping being searched; a matched version overrides this default
                // later.
                command.InternalHelpDeskType = InternalHelpDeskType.CHM;

                foreach (var helpDeskMapping in helpDeskMappings)
                {
                    if (foundDefaultHelpDeskType)
                    {
                        break;
                    }

                    foreach (var product in helpDeskMapping.Value.Products.Product)
                    {
                        if (foundDefaultHelpDeskType)
                        {
                            break;
                        }

                        foreach (var currentVersion in product.Versions.Version)
                        {
                            // The first HTML version found ends all three loops through
                            // foundDefaultHelpDeskType, so the default becomes COBRILI.
                            if (currentVersion.HelpDeskType == HelpDeskTypeType.HTML)
                            {
                                command.InternalHelpDeskType = InternalHelpDeskType.COBRILI;
                                Logger.Log($"Default HelpDesk Type: {command.InternalHelpDeskType}", MessageType.Info);
                                foundDefaultHelpDeskType = true;
                                break;
                            }
                        }
                    }
                }

                // The first mapping that contains both the product and the version wins, so
                // Release and HelpLocation come from that mapping.
                foreach (var helpMapping in helpDeskMappings)
                {
                    // Release is overwritten for each mapping tried, so after a failed search it
                    // holds the value of the last mapping.
                    command.Release = HelpMappingReader.HelpMappingReleaseAllocation
                        .ContainsKey(helpMapping.Key)
                        ? HelpMappingReader.HelpMappingReleaseAllocation[helpMapping.Key]
                        : DefaultRelease;

                    if (!HelpMappingReader.HelpMappingReleaseAllocation.ContainsKey(helpMapping.Key))
                    {
                        Logger.Log("Unable to resolve release. Using default = RLS2018-B", MessageType.Warn);
                    }

                    command.HelpLocation = HelpMappingReader.ReadPathToHelpLocation(helpMapping);

                    // The installation check runs only when ReleaseSpreadProducts lists this
                    // product and version more than once. If that check reports non-unique, the
                    // search stops with ErrorProductVersionNotUnique, which also blocks the retry
                    // in ResolveCommand.
                    if (!IsCurrentProductWithVersionUniqueInHelpDeskMappings(command))
                    {
                        try
                        {
                            // int.Parse throws on a major or minor string that is not numeric. The
                            // inner catch then logs a warning, and the search continues as if the
                            // version were unique.
                            if (!PathHelper.IsProductWithVersionUniqueAccrossInstallations(Logger,
                                command.ProductUniqueId, int.Parse(command.ProductVersionMajor),
                                int.Parse(command.ProductVersionMinor)))
                            {
                                command.ErrorProductVersionNotUnique = true;
                                return null;
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Log(
                                "Unable to determine if product with version is unique accross installations: " +
                                ex, MessageType.Warn);
                        }
                    }

                    // The product match is an exact, case-sensitive comparison of product Name
                    // with ProductUniqueId.
                    var product = helpMapping.Value.Products.Product.FirstOrDefault(p =>
                        p.Name == command.ProductUniqueId);

                    if (product == null)
                    {
                        // A missing product sets the flag and moves on to the next mapping; a
                        // later match clears the flag again just below.
                        command.ErrorProductFound = true;
                        Logger.Log(command.ProductUniqueId + " is not in " + command.Release + " help mapping",
                            MessageType.Info);
                        continue;
                    }

                    command.ErrorProductFound = false;

                    // Versions are compared as strings: a mapping version of Major 2 and Minor 10
                    // becomes "2" and "10", so a requested major of "02" does not match.
                    var productVersion = product.Versions.Version.FirstOrDefault(v =>
                        v.Major.ToString(CultureInfo.InvariantCulture) == command.ProductVersionMajor &&
                        v.Minor.ToString(CultureInfo.InvariantCulture) == command.ProductVersionMinor);

                    if (productVersion == null)
                    {
                        command.ErrorVersionNotFound = true;
                        Logger.Log(
                            product.Name + " " + command.ProductVersionMajor + "." +
                            command.ProductVersionMinor + " is not in " + command.Release + " help mapping",
                            MessageType.Info);
                        continue;
                    }

                    command.ErrorVersionNotFound = false;

                    Logger.Log(
                        $"{product.Name} {productVersion.Major}.{productVersion.Minor} " + "is in " +
                        command.Release + " help mapping",
                        MessageType.Info);

                    ResolveMultiDomain(product, command);

                    var helpDeskTypeFound = false;

                    // Online versions are recognised but leave helpDeskTypeFound false, so they
                    // are logged as invalid, IsValid is cleared and the next mapping is tried.
                    switch (productVersion.HelpDeskType)
                    {
                        case HelpDeskTypeType.CHM:
                            helpDeskTypeFound = true;
                            command.InternalHelpDeskType = InternalHelpDeskType.CHM;
                            break;
                        case HelpDeskTypeType.HTML:
                            helpDeskTypeFound = true;
                            command.InternalHelpDeskType = InternalHelpDeskType.COBRILI;
                            break;
                        case HelpDeskTypeType.Online:
                            command.InternalHelpDeskType = InternalHelpDeskType.ONLINE;
                            break;
                    }

                    if (helpDeskTypeFound)
                    {
                        Logger.Log($"HelpDesk Type: {command.InternalHelpDeskType}", MessageType.Info);
                    }
                    else
                    {
                        Logger.Log($"Invalid HelpDesk Type = {command.InternalHelpDeskType}", MessageType.Error);
                        command.IsValid = false;
                        continue;
                    }

                    // Only ENG and JPN map to their own codes. Every other value falls back to
                    // English, with a warning for KOR, GER and CHN.
                    switch (productVersion.Language)
                    {
                        case LanguageType.ENG:
                            command.Language = LanguageValueEnglish;
                            break;
                        case LanguageType.JPN:
                            command.Language = LanguageValueJapanease;
                            break;
                        case LanguageType.KOR:
                            Logger.Log("Invalid language = 'KOR'", MessageType.Warn);
                            command.Language = LanguageValueEnglish;
                            break;
                        case LanguageType.GER:
                            Logger.Log("Invalid language = 'GER'", MessageType.Warn);
                            command.Language = LanguageValueEnglish;
                            break;
                        case LanguageType.CHN:
                            Logger.Log("Invalid language = 'CHN'", MessageType.Warn);
                            command.Language = LanguageValueEnglish;
                            break;
                        default:
                            command.Language = LanguageValueEnglish;
                            break;
                    }

                    Logger.Log("Language: " + command.Language, MessageType.Info);
                    // Success path: the product and version error flags were cleared above, even
                    // if an earlier mapping had set them.
                    return productVersion;
                }

                // Reached only when no mapping produced a match. On the first pass this sets the
                // retry request; on the retry pass it only logs.
                if (!retryAlreadyPerformed)
                {
                    Logger.Log("Retrying all mappings.", MessageType.Warn);
                    shouldRetryResolving = true;
                }
                else
                {
                    Logger.Log("Unable to find product and version in any mapping.", MessageType.Warn);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }

            return null;
        }

        /// <summary>
        /// Counts the entries in the reader's ReleaseSpreadProducts whose name, major and minor
        /// equal the command's, comparing major and minor through ToString. It returns false as
        /// soon as a second match appears; zero or one match returns true.
        /// </summary>
        private bool IsCurrentProductWithVersionUniqueInHelpDeskMappings(ICommand command)
        {
            var matches = 0;

            foreach (var product in HelpMappingReader.ReleaseSpreadProducts)
            {
                if (command.ProductUniqueId == product.Name)
                {
                    if (command.ProductVersionMajor == product.MajorVersion.ToString())
                    {
                        if (command.ProductVersionMinor == product.MinorVersion.ToString())
                        {
                            matches++;

                            if (matches > 1)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Picks the destination for the matched version and copies its file data onto the command
        /// according to the help desk type.
        /// </summary>
        private Destination ResolveDestination(Version version, ICommand command)
        {
            try
            {
                // Skips all work when earlier steps left errors, returning null without setting
                // ErrorDomainNotFound.
                if (command.HasErrors())
                {
                    return null;
                }

                Destination destination;

                // A command with a domain is matched by domain; without one, a destination is
                // guessed from the product name.
                if (command.HasDomain())
                {
                    destination = ResolveDestinationGivenDomain(version, command);
                }
                else
                {
                    destination = ResolveDestinationEmptyDomain(version, command);
                }

                if (destination == null)
                {
                    command.ErrorDomainNotFound = true;
                    return null;
                }

                switch (command.InternalHelpDeskType)
                {
                    case InternalHelpDeskType.CHM:
                        // Path.Combine joins the mapping's help location with the destination
                        // path; for example, "C:\Help" and "Docs\A" give "C:\Help\Docs\A", while a
                        // rooted AbsPath replaces the location entirely.
                        command.HelpFilePath = Path.Combine(command.HelpLocation, destination.AbsPath);
                        command.HelpFileName = destination.FileName;

                        Logger.Log("HelpFilePath: " + command.HelpFilePath, MessageType.Info);
                        Logger.Log("HelpFileName: " + command.HelpFileName, MessageType.Info);
                        break;
                    case InternalHelpDeskType.COBRILI:
                        // For this type the destination's FileName serves as the helpset id.
                        command.HelpsetId = destination.FileName;
                        Logger.Log("HelpsetId: " + command.HelpsetId, MessageType.Info);
                        break;
                    // ONLINE has no local destination form, so the command is marked invalid and
                    // null is returned.
                    case InternalHelpDeskType.ONLINE:
                        Logger.Log($"Invalid HelpDesk Type: {command.InternalHelpDeskType}", MessageType.Error);
                        command.IsValid = false;
                        return null;
                    default:
                        Logger.Log($"Invalid HelpDesk Type: {command.InternalHelpDeskType}", MessageType.Error);
                        command.IsValid = false;
                        return null;
                }

                return destination;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }

            return null;
        }

        /// <summary>
        /// Finds a destination for an explicit domain. It uses the exact domain, or, when
        /// ResolveMultiDomain flagged the request, the duplicated domain, preferring the copy that
        /// holds the requested context id.
        /// </summary>
        private Destination ResolveDestinationGivenDomain(Version version, ICommand command)
        {
            try
            {
                Destination destination;

                // Without the multi-domain flag this is an exact, case-sensitive domain match.
                if (!command.IsUsingMultiDomainValue)
                {
                    destination = version.Destinations?.Destination?.FirstOrDefault(d =>
                        d.Domain == command.Domain);
                }
                else
                {
                    if (!command.HasContextId())
                    {
                        destination = version.Destinations?.Destination?.FirstOrDefault(d =>
                            d.Domain == command.MultiDomainValue);
                    }
                    else
                    {
                        // With a context id, this prefers the multi-domain destination whose jump
                        // mappings contain that SoftwareID. For example, with two destinations of
                        // domain D where only the second lists context 42, the second is chosen.
                        destination = version.Destinations?.Destination?.FirstOrDefault(d =>
                            d.Domain == command.MultiDomainValue &&
                            d.JumpMappings.JumpMapping.Any(j => j.SoftwareID == command.Context));

                        // Falls back to the first destination with the multi-domain value, but
                        // flags the missing software id so that ResolveCommand reports it.
                        if (destination == null)
                        {
                            command.ErrorSoftwareIdNotFound = true;
                            destination =
                                version.Destinations?.Destination?.FirstOrDefault(d =>
                                    d.Domain == command.MultiDomainValue);
                        }
                    }
                }

                if (destination == null)
                {
                    command.ErrorDomainNotFound = true;
                    return null;
                }

                return destination;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }

            return null;
        }

        /// <summary>
        /// Chooses a destination when the command has no domain, trying the multi-domain value,
        /// then a name match, then the first destination.
        /// </summary>
        private Destination ResolveDestinationEmptyDomain(Version version, ICommand command)
        {
            try
            {
                Logger.Log("Domain is empty. Using no Context Id.", MessageType.Info);
                // Context is cleared. As a result, the CHM jump step stops at its empty-context
                // check, and the COBRILI jump step uses its default id "0".
                command.Context = string.Empty;

                Destination destination;

                if (!command.IsUsingMultiDomainValue)
                {
                    // Matches on the product name as a case-insensitive substring of the domain;
                    // ProductName "Foo" with domains "Bar" and "MyFoo" selects "MyFoo".
                    destination = version.Destinations?.Destination?.Where(d =>
                            d.Domain.ToLower().StartsWith(command.ProductName.ToLower()) ||
                            d.Domain.ToLower().Contains(command.ProductName.ToLower()))
                        .FirstOrDefault();
                }
                else
                {
                    // With the multi-domain flag, the duplicated domain is preferred, and the name
                    // match is used only when it is absent.
                    destination = version.Destinations?.Destination?.FirstOrDefault(d =>
                        d.Domain == command.MultiDomainValue);

                    if (destination == null)
                    {
                        Logger.Log("Unable to find a matching Multi Domain Destination.", MessageType.Warn);

                        destination = version.Destinations?.Destination?.Where(d =>
                                d.Domain.ToLower().StartsWith(command.ProductName.ToLower()) ||
                                d.Domain.ToLower().Contains(command.ProductName.ToLower()))
                            .FirstOrDefault();
                    }
                }

                // Last resort: the first destination of the version, whatever its name.
                if (destination == null)
                {
                    Logger.Log("Unable to find a Destination with the product name. Selecting first Domain.",
                        MessageType.Warn);
                    destination = version.Destinations?.Destination?.FirstOrDefault();
                }

                if (destination == null)
                {
                    command.ErrorDomainNotFound = true;
                    return null;
                }

                return destination;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }

            return null;
        }

        /// <summary>
        /// Fills launch data for a media command from the version's MediaCollection entry whose
        /// domain matches, handling a shell-execute entry and an open-internet entry.
        /// </summary>
        private void DetermineMediaCollectionEntry(Version version, ICommand command)
        {
            try
            {
                // The domain comparison uses string.Equals, so it is ordinal and case-sensitive.
                var madiaElement =
                    version.MediaCollection.FirstOrDefault(m => m.Domain.Equals(command.Domain));

                if (madiaElement == null)
                {
                    Logger.Log("Unable to get matching MediaCollection element.", MessageType.Error);
                    return;
                }

                // This is an exact runtime type check, so a subclass of MediaElementShellExecute
                // would not enter this branch.
                if (madiaElement.GetType() == typeof(MediaElementShellExecute))
                {
                    if (!(madiaElement is MediaElementShellExecute shellExecuteElement))
                    {
                        Logger.Log("Unable to get ShellExecute element.", MessageType.Warn);
                        return;
                    }

                    command.Verb = shellExecuteElement.Verb;
                    command.Show = shellExecuteElement.Show;

                    // A relative AbsPath is resolved against the mapping's HelpLocation; for
                    // InternalHelpDeskType.COBRILI the path is then replaced by
                    // ResolveCobriliShellExecute.
                    command.HelpFilePath = Path.Combine(command.HelpLocation, shellExecuteElement.AbsPath);

                    if (command.InternalHelpDeskType == InternalHelpDeskType.COBRILI)
                    {
                        ResolveCobriliShellExecute(command);
                    }

                    return;
                }

                if (madiaElement.GetType() == typeof(MediaElementOpenInternet))
                {
                    if (!(madiaElement is MediaElementOpenInternet openInternetElement))
                    {
                        Logger.Log("Unable to get OpenInternet element.", MessageType.Warn);
                        return;
                    }

                    // Url and HelpFilePath both carry the URL and Verb is cleared; Show keeps
                    // whatever value it had before.
                    command.Url = openInternetElement.Url;
                    command.Verb = string.Empty;
                    command.HelpFilePath = openInternetElement.Url;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }
        }

        /// <summary>
        /// Moves a shell-execute file into a fixed storage folder under the parent of the all-users
        /// desktop directory, split by release and language. It keeps HelpFilePath only if that
        /// location exists, and otherwise empties it.
        /// </summary>
        private void ResolveCobriliShellExecute(ICommand command)
        {
            try
            {
                var publicFolderPath = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory));

                var d = string.Empty;
                // If the desktop folder has no parent, d stays empty and the combined path below
                // becomes relative to the current directory.
                if (publicFolderPath.Parent != null)
                {
                    d = publicFolderPath.Parent.FullName;
                }

                // Builds a path of the form <parent of the all-users desktop>\<fixed storage
                // folder>\<Release>; Release comes from the mapping allocation or the default.
                var path = Path.Combine(d,
                    "Jaldevia\\Cobrili\\HelpSetStorage\\dSPACEPDF\\",
                    command.Release
                );

                // Only the two known language codes add a subfolder; any other value leaves the
                // file directly under the release folder.
                if (command.Language == LanguageValueEnglish)
                {
                    path = Path.Combine(path, "en");
                }
                else if (command.Language == LanguageValueJapanease)
                {
                    path = Path.Combine(path, "ja");
                }

                // Keeps only the file name of the path set by DetermineMediaCollectionEntry; for
                // example, "Help\Docs\guide.pdf" with Language "ja-jp" becomes
                // ...\<Release>\ja\guide.pdf.
                var file = Path.GetFileName(command.HelpFilePath) ?? string.Empty;

                path = Path.Combine(path, file);

                // Directories are accepted as well as files. When neither exists, HelpFilePath is
                // emptied instead of keeping the path from the mapping's help location.
                if (File.Exists(path) || Directory.Exists(path))
                {
                    Logger.Log("Path is: " + path, MessageType.Info);
                    command.HelpFilePath = path;
                }
                else
                {
                    Logger.Log("Path does not exists at: " + path, MessageType.Warn);
                    command.HelpFilePath = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }
        }

        /// <summary>
        /// Finds the CHM jump target for the context id in the destination's jump mappings. It sets
        /// the doc id and topic title and, when the mapping is marked Merge, extends the help file
        /// path.
        /// </summary>
        private void ResolveChmJumpMapping(Destination destination, ICommand command)
        {
            try
            {
                if (command.HasErrors())
                {
                    return;
                }

                // No context id means the help file opens without a jump target; this is not
                // treated as an error.
                if (!command.HasContextId())
                {
                    Logger.Log("Context id is empty.", MessageType.Info);
                    return;
                }

                Logger.Log("Context id: " + command.Context, MessageType.Info);
                var jumpMapping =
                    destination.JumpMappings?.JumpMapping?.FirstOrDefault(j =>
                        j.SoftwareID == command.Context);

                // An unknown context id sets ErrorSoftwareIdNotFound, which ResolveCommand logs
                // after this step.
                if (jumpMapping == null)
                {
                    command.ErrorSoftwareIdNotFound = true;
                    return;
                }

                // OpenMerged ends up holding the matched jump mapping's Merge value.
                command.OpenMerged =
                    destination.JumpMappings.JumpMapping.All(j => j.Merge);
                command.OpenMerged = jumpMapping.Merge;

                // When merged, HelpFilePath as built in ResolveDestination gets ChmMergeSwitch
                // appended; when unmerged it stays unchanged.
                if (command.OpenMerged)
                {
                    Logger.Log("Opening merged.", MessageType.Info);
                    command.HelpFilePath = command.HelpFilePath = command.HelpFilePath + ChmMergeSwitch;
                }
                else
                {
                    Logger.Log("Opening unmerged.", MessageType.Info);
                    command.HelpFilePath = command.HelpFilePath;
                }

                command.HelpDocId = jumpMapping.DocID;
                command.HelpTopicTitle = jumpMapping.TopicTitle;

                Logger.Log("HelpFilePath: " + command.HelpFilePath, MessageType.Info);
                Logger.Log("HelpDocId: " + command.HelpDocId, MessageType.Info);
                Logger.Log("HelpTopicTitle: " + command.HelpTopicTitle, MessageType.Info);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }
        }

        /// <summary>
        /// Finds the jump mapping for the context id in the destination and copies the helpset id,
        /// external id and topic title onto the command.
        /// </summary>
        private void ResolveCobriliJumpMapping(Destination destination, ICommand command)
        {
            try
            {
                if (command.HasErrors())
                {
                    return;
                }

                // Unlike the CHM step, an empty context is replaced by "0", so the lookup targets
                // the jump mapping whose SoftwareID is "0".
                if (!command.HasContextId())
                {
                    Logger.Log("Context Id is empty. Using default: 0", MessageType.Info);
                    command.Context = "0";
                }

                Logger.Log("Context id: " + command.Context, MessageType.Info);

                var jumpMapping =
                    destination?.JumpMappings?.JumpMapping?.FirstOrDefault(j =>
                        j.SoftwareID == command.Context);

                if (jumpMapping == null)
                {
                    command.ErrorSoftwareIdNotFound = true;
                    return;
                }

                // ExternalId takes the jump mapping's DocID; ResolveCobriliCommand later appends
                // it unescaped to the query it parses.
                command.HelpsetId = destination.FileName;
                command.ExternalId = jumpMapping.DocID;
                command.HelpTopicTitle = jumpMapping.TopicTitle;

                Logger.Log("HelpsetId: " + command.HelpsetId, MessageType.Info);
                Logger.Log("ExternalId: " + command.ExternalId, MessageType.Info);
                Logger.Log("HelpTopicTitle: " + command.HelpTopicTitle, MessageType.Info);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }
        }

        /// <summary>
        /// Builds a URI from the destination's AbsPath, HelpsetId and ExternalId, then reads known
        /// query keys back into the command. Each value is checked and the matching property is set
        /// to null when the value is empty or repeated.
        /// </summary>
        private void ResolveCobriliCommand(Destination destination, ICommand command)
        {
            try
            {
                if (command.HasErrors())
                {
                    return;
                }

                command.OpenInNewWindow = false;

                // The lowercased AbsPath serves as both the URI scheme and the host.
                var masterHelpSetId = destination.AbsPath.ToLower();
                var masterHelpsetIdPart = "masterhelpsetid=" + destination.AbsPath + "&";
                var helpsetIdPart = "helpsetid=" + command.HelpsetId + "&";
                var formatedUri = new Uri(masterHelpSetId + "://" + masterHelpSetId + "?" + masterHelpsetIdPart +
                                          helpsetIdPart + command.ExternalId);
                // ParseQueryString splits on & and =; a segment without = is stored under a null
                // key, which the loop skips.
                var queryParameters = HttpUtility.ParseQueryString(formatedUri.Query);

                // Keys are matched in lowercase. externalid, language, release and anchor can only
                // arrive through the ExternalId text, and when present they override the values
                // set during product resolution.
                foreach (var key in queryParameters.AllKeys)
                {
                    if (key == null)
                    {
                        continue;
                    }

                    switch (key.ToLower())
                    {
                        case "masterhelpsetid":
                            var masterHelpsetId = Uri.UnescapeDataString(queryParameters.Get("masterhelpsetid"));

                            // Get returns a key given twice as comma-joined values. For example,
                            // ExternalId "helpsetid=B" added to helpsetid=HS1 gives "HS1,B", so
                            // any comma rejects the value and sets the property to null; every
                            // case below follows the same rule.
                            if (string.IsNullOrEmpty(masterHelpsetId) ||
                                masterHelpsetId.Contains(','))
                            {
                                command.MasterHelpsetId = null;
                                Logger.Log("Unable to parse 'MasterHelpsetId' from: " + formatedUri,
                                    MessageType.Warn);
                            }
                            else
                            {
                                command.MasterHelpsetId = masterHelpsetId;
                            }

                            break;
                        case "helpsetid":
                            var helpsetId = Uri.UnescapeDataString(queryParameters.Get("helpsetid"));

                            if (string.IsNullOrEmpty(helpsetId) ||
                                helpsetId.Contains(','))
                            {
                                command.HelpsetId = null;
                                Logger.Log("Unable to parse 'HelpsetId' from: " + formatedUri, MessageType.Warn);
                            }
                            else
                            {
                                command.HelpsetId = helpsetId;
                            }

                            break;
                        case "externalid":
                            var externalId = Uri.UnescapeDataString(queryParameters.Get("externalid"));

                            if (string.IsNullOrEmpty(externalId) ||
                                externalId.Contains(','))
                            {
                                command.ExternalId = null;
                                Logger.Log("Unable to parse 'ExternalId' from: " + formatedUri, MessageType.Warn);
                            }
                            else
                            {
                                command.ExternalId = externalId;
                            }

                            break;
                        case "language":
                            var language = Uri.UnescapeDataString(queryParameters.Get("language"));

                            if (string.IsNullOrEmpty(language) ||
                                language.Contains(','))
                            {
                                command.Language = null;
                                Logger.Log("Unable to parse 'Language' from: " + formatedUri, MessageType.Warn);
                            }
                            else
                            {
                                command.Language = language;
                            }

                            break;
                        case "release":
                            var release = Uri.UnescapeDataString(queryParameters.Get("release"));

                            if (string.IsNullOrEmpty(release) ||
                                release.Contains(','))
                            {
                                command.Release = null;
                                Logger.Log("Unable to parse 'Release' from: " + formatedUri, MessageType.Warn);
                            }
                            else
                            {
                                command.Release = release;
                            }

                            break;
                        case "anchor":
                            var anchor = Uri.UnescapeDataString(queryParameters.Get("anchor"));

                            if (string.IsNullOrEmpty(anchor) ||
                                anchor.Contains(','))
                            {
                                command.Anchor = null;
                                Logger.Log("Unable to parse 'Anchor' from: " + formatedUri, MessageType.Warn);
                            }
                            else
                            {
                                command.Anchor = anchor;
                            }

                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }
        }

        /// <summary>
        /// Replaces the release with a fixed placeholder for three specific helpset ids. It runs
        /// last in the COBRILI sequence and so sees the HelpsetId and Release left by
        /// ResolveCobriliCommand.
        /// </summary>
        private void ResolveCustomHelpsetMetaData(ICommand command)
        {
            try
            {
                if (command.HasErrors())
                {
                    return;
                }

                // Domain and Release must both be non-empty; Release may already have been set to
                // null by ResolveCobriliCommand.
                if (string.IsNullOrEmpty(command.Domain))
                {
                    Logger.Log("Commands Domain value is null.", MessageType.Warn);
                    return;
                }

                if (string.IsNullOrEmpty(command.Release))
                {
                    Logger.Log("Commands Release value is null.", MessageType.Warn);
                    return;
                }

                var initialRelease = command.Release;
                var rlsNN = "N.N.";
                var releaseChanged = false;

                // Only these three exact, case-sensitive helpset ids get the rlsNN release; any
                // other id keeps the resolved release.
                switch (command.HelpsetId)
                {
                    case "torneTecContact":
                        command.Release = rlsNN;
                        releaseChanged = true;
                        break;
                    case "torneTecHelpOnHelp":
                        command.Release = rlsNN;
                        releaseChanged = true;
                        break;
                    case "torneTecHelpMessages":
                        command.Release = rlsNN;
                        releaseChanged = true;
                        break;
                }

                if (releaseChanged)
                {
                    // The log names the command's Domain, not the HelpsetId that triggered the
                    // change.
                    Logger.Log(
                        "Changed release from '" + initialRelease + "' to '" + rlsNN + "' for Helpset '" +
                        command.Domain + "'. ", MessageType.Info);
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Receives every warning, error and info message, including exceptions caught by the
        /// individual steps.
        /// </summary>
        private ILogger Logger { get; }

        /// <summary>
        /// Replaced on each ResolveCommand call with the reader's selection; only the first search
        /// pass uses it.
        /// </summary>
        private IDictionary<string, HelpDeskMapping> CurrentHelpDeskMapping { get; set; }

        /// <summary>
        /// Supplies the mapping selection, all mappings, release allocation, help locations and
        /// ReleaseSpreadProducts.
        /// </summary>
        private IHelpMappingReader HelpMappingReader { get; }

        #endregion
    }
}
