/*
 * Gathers firmware archive information from installed configuration-data sets and drives the
 * per-process steps that load, finalize and refresh a platform's firmware update command list. The
 * archive scan reads session-manager installation sets into a release-to-version-to-properties
 * map, adds placeholder entries and filters them against archive files found on disk. It then
 * picks one preferred archive. The per-process methods share the Pfcds store of
 * PlatformConnectionData: creating a command list registers an entry and hands back its ProcessId,
 * which the archive-loading overloads, the common-properties getter and the inventory reload then
 * use to find that state. The reload follows an update sequence, waiting for reboots, rebuilding
 * inventory and command list, and reporting progress through callbacks stored on the entry.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.FwUpdateManager.Messages;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.SessionManagerInterfaces;
using System.IO.Compression;
using System.Xml.Serialization;
using FwUpdateManager;
using torneTec.Common.MessageHandlerInterfaces;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.Common.ClibAccessWrapper;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using CmnDs.ConfigurationFileAPI;
using System.Linq;
using torneTec.PlatformManagement.Foundation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using System.Text.RegularExpressions;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;

#endregion

namespace torneTec.PlatformManagement.FwUpdateManager
{
  /// <summary>
  /// This class represents a interface between the TLK and the FwUpdateManager interface dll
  /// </summary>
  public partial class FwUpdateManager : IFwUpdateManager, IDisposable, IFwUpdateManagerCmdTool
  {                
    #region Public Methods
    /// <summary>
    /// Builds InstalledArchives as release, then version, then a property dictionary. It first
    /// finds the active RcpHil release and collects archive products that match the platform token.
    /// It adds 0.0.0 placeholders for SCALEXIO or DS1403 releases lacking their own archive
    /// product. It drops 0.0.0 entries while adding entries for archive files found in each root
    /// directory, and finally chooses PreferredInstalledArchive. For SCALEXIO and DS1403 the caller
    /// gets the whole filtered map; every other platform is reduced to the preferred entry alone.
    /// </summary>
    public void FwUpdateManagerInstalledArchivesInfoGet(PlatformType platformType, bool GetLatestInstalledArchive, out SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> InstalledArchives, out Dictionary<string, string> PreferredInstalledArchive, out bool UnsupportedActiveRelease, PlatformType SCALEXIOTypePlatform, out string CurrentActiveRcpHilRelease)
    {
      PlatformType newLocalPlatformType, newLocalPlatformType2;
      string sPlatformType;
      SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> savedInstalledArchives;
      Dictionary<string, string> archivesWithValidArcFilesAvailable = new Dictionary<string, string>();
      Dictionary<string, string> archivesWithInvalidArcFilesAvailable = new Dictionary<string, string>();
      string rootDirectoryForCorruptedArchive;
      bool IsCurrentActiveRcpHilRelease;
      // Outputs are assigned before the try block because the final catch swallows every
      // exception; whatever InstalledArchives, PreferredInstalledArchive and the flags hold when a
      // failure occurs is what the caller receives, including the unfiltered map if the failure
      // comes before its final reassignment.
      InstalledArchives = new SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>>(new KeyStringComparer());
      PreferredInstalledArchive = new Dictionary<string, string>();

      // These two types select the keep-all-releases behaviour in the selection and hiding steps
      // at the end; any other platform type is reduced to a single preferred archive.
      newLocalPlatformType = PlatformType.SCALEXIO;
      newLocalPlatformType2 = PlatformType.DS1403;
      CurrentActiveRcpHilRelease = string.Empty;
      UnsupportedActiveRelease = false;
      try
      {
        // The token is searched case-insensitively in product unique names, so MABX is mapped to
        // DS1401 to match the DS1401FwArchive product, while the DS1403 branch assigns the same
        // text its enum name already has.
        sPlatformType = platformType.ToString();
        if (sPlatformType.Equals("MABX"))
          sPlatformType = "DS1401";
        else if (sPlatformType.Equals(PlatformType.DS1403.ToString()))
          sPlatformType = "DS1403";
        // The session manager is initialized before its InstallationSets are enumerated; both
        // loops below walk that same collection.
        ISessionManager sessionManager = new torneTec.SessionManager.InstallationSetServer();
        sessionManager.Initialize();

        // Determine the installation set of the active release (RCP and HIL software)
        foreach (IInstallationSet installationSet in sessionManager.InstallationSets)
        {
          // Only an active RcpHil set records the release; if several sets qualify, the last one
          // wins. For SCALEXIO, a major version below 15, or 15 with a minor version below 2,
          // marks the release unsupported: 15.1 and 14.3 set the flag, while 15.2 and 16.0 leave
          // it false.
          if (installationSet.Type == SessionManagerInterfaces.Enums.InstallationSetKind.RcpHil && installationSet.IsActive)
          {
            CurrentActiveRcpHilRelease = installationSet.Release;
            if (platformType == PlatformType.SCALEXIO)
            {
              if (installationSet.MajorVersion == 15)
              {
                if (installationSet.MinorVersion < 2)
                  UnsupportedActiveRelease = true;
              }
              else if (installationSet.MajorVersion < 15)
                UnsupportedActiveRelease = true;
            }
          }
        }

        // Taken from the first archive product seen and reused for every placeholder, so
        // placeholders for all releases are built under one common directory.
        rootDirectoryForCorruptedArchive = string.Empty;

        // Determine the archives in one of the installations sets (config data directories) and complete available version information
        foreach (IInstallationSet configurationDataSet in sessionManager.InstallationSets)
        {
          if (configurationDataSet.Type == SessionManagerInterfaces.Enums.InstallationSetKind.ConfigurationData)
          {
            foreach (IProduct product in configurationDataSet.Products)
            {
              // Every product whose unique name contains FwArchive (case-sensitive) is registered
              // in both tracking dictionaries, even one for another platform; only products
              // matching the platform token further down are listed.
              if (product.UniqueName.IndexOf("FwArchive") >= 0)
              {
                string releaseFromRootDirectory = ReleaseFromRootDirectoryGet(product.RootDirectory);
                // Builds the expected archive file name from the product version, e.g.
                // SCALEXIOFwArchive with version 3.1.0 gives SCALEXIOFwArchive3.1.0.arc; the
                // version string also becomes the inner dictionary key.
                string file_name_extension1 = product.MajorVersion.ToString() + "." + product.MinorVersion.ToString() + "." + product.MaintenanceVersion.ToString();
                string fw_file_basename = product.UniqueName;
                string fw_file_basename_with_version = fw_file_basename + file_name_extension1 + ".arc";
                if (rootDirectoryForCorruptedArchive == string.Empty)
                  rootDirectoryForCorruptedArchive = Directory.GetParent(product.RootDirectory).Parent.FullName;
                IsCurrentActiveRcpHilRelease = false;
                if (releaseFromRootDirectory.Equals(CurrentActiveRcpHilRelease))
                  IsCurrentActiveRcpHilRelease = true;
                try
                {
                  // Add throws when the release is already present, and the empty catch keeps the
                  // earlier value, so a release marked TRUE by an earlier product is never reset
                  // to FALSE by a later one. Despite their names, the first dictionary tracks
                  // SCALEXIOFwArchive presence and the second tracks DS1403FwArchive presence.
                  archivesWithValidArcFilesAvailable.Add(releaseFromRootDirectory, "FALSE");
                }
                catch
                { }
                try
                {
                  archivesWithInvalidArcFilesAvailable.Add(releaseFromRootDirectory, "FALSE");
                }
                catch
                { }
                // Uses IndexOf with an invariant ignore-case comparison: a SCALEXIO request
                // matches SCALEXIOFwArchive, and a MABX request (token DS1401) matches
                // DS1401FwArchive.
                if (product.UniqueName.IndexOf(sPlatformType, System.StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                  if (product.UniqueName.Equals("SCALEXIOFwArchive"))
                  {
                    try
                    {
                      // Dictionary.Remove returns false instead of throwing for an absent key;
                      // removing and re-adding replaces FALSE with TRUE for this release.
                      archivesWithValidArcFilesAvailable.Remove(releaseFromRootDirectory);
                    }
                    catch
                    {
                    }
                    archivesWithValidArcFilesAvailable.Add(releaseFromRootDirectory, "TRUE");
                  }
                  // Same replacement in the second tracking dictionary, which the DS1403
                  // placeholder step reads.
                  if (product.UniqueName.Equals("DS1403FwArchive"))
                  {
                    try
                    {
                      archivesWithInvalidArcFilesAvailable.Remove(releaseFromRootDirectory);
                    }
                    catch
                    {
                    }
                    archivesWithInvalidArcFilesAvailable.Add(releaseFromRootDirectory, "TRUE");
                  }

                  if (product.UniqueName.Equals("DS1401FwArchive"))
                  {
                    // DS1401 products are stored on disk under the MABX prefix, so version 2.0.1
                    // looks for MABXFwArchive2.0.1.arc.
                    fw_file_basename = "MABXFwArchive";
                    fw_file_basename_with_version = fw_file_basename + file_name_extension1 + ".arc";
                  }

                  // When the expected file is missing in the product root, the version key falls
                  // back to 0.0.0 (e.g. SCALEXIOFwArchive0.0.0.arc); such entries are removed
                  // again in the filtering pass below.
                  if (!File.Exists(Path.Combine(product.RootDirectory, fw_file_basename_with_version)))
                  {
                    file_name_extension1 = "0.0.0";
                    fw_file_basename_with_version = fw_file_basename + file_name_extension1 + ".arc";
                  }

                  string parsedInstallationDate = string.Empty;
                  try
                  {
                    // Every ASCII letter in the installation date becomes a space; if
                    // Regex.Replace throws, for instance on a null date, the raw value is kept.
                    parsedInstallationDate = Regex.Replace(product.InstallationDate, "[A-Za-z]", " ");
                  }
                  catch
                  {
                    parsedInstallationDate = product.InstallationDate;
                  }

                  // The last argument tells whether this product's release equals the active
                  // RcpHil release; the selection step later reads a BELONGS_TO_ACTIVE_RCP_HIL
                  // value from these properties.
                  Dictionary<string, string> archiveProperties = ArchiveInfoCreate(product.DisplayName, releaseFromRootDirectory, product.Description, parsedInstallationDate, file_name_extension1, product.RootDirectory, fw_file_basename_with_version, true, IsCurrentActiveRcpHilRelease);

                  SortedDictionary<string, Dictionary<string, string>> dictionaryForRelease = null;

                  // Linear search with ordinal string Equals rather than a lookup through
                  // KeyStringComparer, so finding the release does not depend on how that comparer
                  // treats keys.
                  foreach (KeyValuePair<string, SortedDictionary<string, Dictionary<string, string>>> singleInstalledArchive in InstalledArchives)
                  {
                    if (singleInstalledArchive.Key.Equals(releaseFromRootDirectory))
                    {
                      dictionaryForRelease = singleInstalledArchive.Value;
                      break;
                    }
                  }

                  // Is a dictionary for the firmware archives already present in accordance to the release read?
                  if (dictionaryForRelease == null)
                  {
                    dictionaryForRelease = new SortedDictionary<string, Dictionary<string, string>>(new KeyStringComparer());
                    // An inner dictionary is created per release on first sight. The Add that
                    // follows throws if the same version key comes up twice for one release, and
                    // the method-level catch then ends the scan with what has been collected.
                    InstalledArchives.Add(releaseFromRootDirectory, dictionaryForRelease);
                  }

                  // Add firmware archive information dictionary to dictionary for the release read 
                  dictionaryForRelease.Add(file_name_extension1, archiveProperties);
                } // -> is a valid archivename
              } // -> IProduct stands at an archive
            } // -> IProduct loop
          } // -> is a config data set
        } // -> InstallationSet loop

        // For SCALEXIO, each release that has some archive product but no SCALEXIOFwArchive gets a
        // 0.0.0 placeholder marked as part of the active release. If that release already has an
        // entry, for example one from another platform token match, the placeholder is added to it
        // unless that entry already holds a 0.0.0 version.
        if (platformType == PlatformType.SCALEXIO)
        {
          foreach (KeyValuePair<string, string> singleArchive in archivesWithValidArcFilesAvailable)
          {
            string archiveDirectoryELOOP;
            string release = singleArchive.Key;
            if (singleArchive.Value.Equals("FALSE"))
            {
              // Builds the placeholder directory from the shared root and the release, e.g.
              // C:\Data plus R1 gives C:\Data\R1; TrimEnd drops any trailing backslash left by the
              // release text.
              archiveDirectoryELOOP = Path.Combine(rootDirectoryForCorruptedArchive, release);

              // remove trailing backslash
              archiveDirectoryELOOP = archiveDirectoryELOOP.TrimEnd(new char[] { '\\' });

              // The placeholder carries version 0.0.0, so the filter below drops it. Its
              // ROOT_DIRECTORY is still searched, though, and an archive file found there adds a
              // real entry for the release.
              Dictionary<string, string> invalidArchiveProperties = ArchiveInfoCreate("torneTec SCALEXIO Firmware Archive", release, "Invalid Archive", "", "0.0.0", archiveDirectoryELOOP, "SCALEXIOFwArchive0.0.0.arc", true, true);
              SortedDictionary<string, Dictionary<string, string>> fwArchives = new SortedDictionary<string, Dictionary<string, string>>();
              fwArchives.Add("0.0.0", invalidArchiveProperties);
              if (!InstalledArchives.ContainsKey(release))
                InstalledArchives.Add(release, fwArchives);
              else if (!InstalledArchives[release].ContainsKey("0.0.0"))
                InstalledArchives[release].Add("0.0.0", invalidArchiveProperties);
            }
          }
        }

        // Unlike the SCALEXIO block, the release is added without checking InstalledArchives
        // first; a release already listed makes Add throw, and the method-level catch then returns
        // what has been collected.
        if (platformType == PlatformType.DS1403)
        {
          foreach (KeyValuePair<string, string> singleArchive in archivesWithInvalidArcFilesAvailable)
          {
            string archiveDirectoryELOOP;
            string release = singleArchive.Key;
            if (singleArchive.Value.Equals("FALSE"))
            {
              archiveDirectoryELOOP = Path.Combine(rootDirectoryForCorruptedArchive, release);

              // remove trailing backslash
              archiveDirectoryELOOP = archiveDirectoryELOOP.TrimEnd(new char[] { '\\' });

              Dictionary<string, string> invalidArchiveProperties = ArchiveInfoCreate("torneTec DS1403 Firmware Archive", release, "Invalid Archive", "", "0.0.0", archiveDirectoryELOOP, "DS1403FwArchive0.0.0.arc", true, true);
              SortedDictionary<string, Dictionary<string, string>> fwArchives = new SortedDictionary<string, Dictionary<string, string>>();
              fwArchives.Add("0.0.0", invalidArchiveProperties);
              InstalledArchives.Add(release, fwArchives);
            }
          }
        }

        SortedDictionary<string, Dictionary<string, string>> filteredInstalledArchives;

        // Second pass: rebuilds each release's inner dictionary without 0.0.0 versions and with
        // entries for archive files found in each entry's ROOT_DIRECTORY.
        savedInstalledArchives = new SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>>(new KeyStringComparer());
        // Remove irrelevant archives (like "0.0.0"-Archive) from found archives
        foreach (KeyValuePair<string, SortedDictionary<string, Dictionary<string, string>>> singleInstalledArchive in InstalledArchives)
        {
          filteredInstalledArchives = new SortedDictionary<string, Dictionary<string, string>>(new KeyStringComparer());
          foreach (KeyValuePair<string, Dictionary<string, string>> singleRelease in singleInstalledArchive.Value)
          {
            string versionFromarchivename = string.Empty;
            // An entry without a VERSION key is not copied, but its root directory is still
            // searched for archive files.
            if (singleRelease.Value.TryGetValue("VERSION", out versionFromarchivename))
            {
              if (!versionFromarchivename.Equals("0.0.0"))
                filteredInstalledArchives.Add(singleRelease.Key, singleRelease.Value);
            }
            string archiveDirectory;
            string versionInVersionInfo = singleRelease.Key;
            // A missing ROOT_DIRECTORY leaves archiveDirectory null, for which the file search
            // returns null without touching the file system.
            singleRelease.Value.TryGetValue("ROOT_DIRECTORY", out archiveDirectory);
            string fw_archive_file_name = null;
            // The search uses platformType.ToString() as prefix, so a MABX request looks for
            // MABXFwArchive*.*.*.arc. Any exception from the search, such as a missing directory,
            // leaves the name null, and no file-derived entry is added.
            try
            {
              FwUpdateManagerFwArchiveFileNameGet(platformType.ToString(), archiveDirectory, "FwArchive", out fw_archive_file_name);
            }
            catch
            { }
            if (fw_archive_file_name != null)
            {
              string versionFromCurrentArchiveFile = versionFromArchiveFileNameGet(platformType.ToString(), "FwArchive", fw_archive_file_name);
              // A file-derived entry is added only when VersionStringCompare with false returns 1
              // for the file's version against the entry's key. The second comparison, with true,
              // decides whether that entry is cloned from this one or built from the file alone.
              if (FwUpdateCmdList.VersionStringCompare(versionFromCurrentArchiveFile, versionInVersionInfo, false) == 1)
              {
                // Prepare entries for a newly detected archive file; these are inserted into the sorted dictionary in any case ...
                // ... but entries with a version equal to a value read from the version.info file overwrite the existing entries at first
                Dictionary<string, string> archiveProperties;
                if (FwUpdateCmdList.VersionStringCompare(versionFromCurrentArchiveFile, versionInVersionInfo, true) == 0)
                {
                  // The clone gets the file's version and bare file name, and its installation
                  // date is replaced by not available; removing each key before adding it avoids a
                  // duplicate-key exception.
                  ArchiveInfoCopy(singleRelease.Value, out archiveProperties);
                  archiveProperties.Remove("VERSION");
                  archiveProperties.Remove("FILENAME");
                  archiveProperties.Add("VERSION", versionFromCurrentArchiveFile);
                  archiveProperties.Add("FILENAME", Path.GetFileName(fw_archive_file_name));
                  try
                  {
                    archiveProperties.Remove("INSTALLATION_DATE");
                    archiveProperties.Add("INSTALLATION_DATE", "not available");
                  }
                  catch
                  { }
                }
                // ... the second type of entries for the same archive is generated from the found archive file itself ... (see above)
                else
                {
                  // The release is recomputed from the directory so the new entry's active-release
                  // flag reflects where the file lies.
                  string releaseFromRootDirectory = ReleaseFromRootDirectoryGet(archiveDirectory);
                  bool doBelongToActiveRcpHil = false;

                  if (releaseFromRootDirectory.Equals(CurrentActiveRcpHilRelease))
                    doBelongToActiveRcpHil = true;

                  archiveProperties = ArchiveInfoCreate(Path.GetFileName(fw_archive_file_name), releaseFromRootDirectory, "not available", "not available", versionFromCurrentArchiveFile, archiveDirectory, Path.GetFileName(fw_archive_file_name), false, doBelongToActiveRcpHil);
                }

                // The entry is keyed by the file's version, so one release's filtered dictionary
                // can hold both the product version and a different file version.
                filteredInstalledArchives.Add(versionFromCurrentArchiveFile, archiveProperties);
              }

            }
            // This assignment sits inside the per-archive loop, so a release with two or more
            // entries stores the same filtered dictionary under its key again.
            savedInstalledArchives[singleInstalledArchive.Key] = filteredInstalledArchives;
          }
        }
        // Reset to null so that a caller sees null, not the empty dictionary created earlier, when
        // no entry qualifies.
        PreferredInstalledArchive = null;

        // Prepare available archives dictionary to knwon MP platforms
        foreach (KeyValuePair<string, SortedDictionary<string, Dictionary<string, string>>> singleInstalledArchive in savedInstalledArchives)
        {
          foreach (KeyValuePair<string, Dictionary<string, string>> singleRelease in singleInstalledArchive.Value)
          {
            foreach (string key in singleRelease.Value.Keys)
            {
              // Set preferred archive; if it was requested to report the newest firmware archive
              if (((platformType != newLocalPlatformType) && (platformType != newLocalPlatformType2)) || GetLatestInstalledArchive)
              {
                // The break leaves the key loop at its first key, so this choice does not depend
                // on which keys the entry holds.
                PreferredInstalledArchive = singleRelease.Value;
                break;
              }
              // or if other platform types than the SCALEXIO platform is handled
              else if (key.Equals("BELONGS_TO_ACTIVE_RCP_HIL"))
              {
                string csvalue;

                singleRelease.Value.TryGetValue(key, out csvalue);
                // Only the exact text TRUE counts; FALSE or any other value keeps the search
                // running.
                if (csvalue.Equals("TRUE"))
                {
                  PreferredInstalledArchive = singleRelease.Value;
                  break;
                }
              }
            }
            // Leaves the release loop as soon as a choice is made; for other platform types this
            // happens after the first release that has archives.
            if (((platformType != newLocalPlatformType) && (platformType != newLocalPlatformType2)) || PreferredInstalledArchive != null)
              break;
          }
          // Stops the release loop once a choice is made. Otherwise the next release is tried,
          // which for other platforms happens only when the previous release had no version
          // entries.
          if (PreferredInstalledArchive != null)
            break;
        }
        // Hide all archives except the selected preferred archive
        if ((platformType != newLocalPlatformType) && (platformType != newLocalPlatformType2))
        {
          InstalledArchives = new SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>>(new KeyStringComparer());
          if (PreferredInstalledArchive != null)
          {
            SortedDictionary<string, Dictionary<string, string>> fwArchives = new SortedDictionary<string, Dictionary<string, string>>(new KeyStringComparer());
            string releaseInDictionaryValues;
            string versionInDictionaryValues;
            PreferredInstalledArchive.TryGetValue("TORNETEC_RELEASE", out releaseInDictionaryValues);
            PreferredInstalledArchive.TryGetValue("VERSION", out versionInDictionaryValues);
            fwArchives.Add(versionInDictionaryValues, PreferredInstalledArchive);
            InstalledArchives.Add(releaseInDictionaryValues, fwArchives);
          }
        }
        else
          InstalledArchives = savedInstalledArchives;

      }
      catch
      {
      }
    }

    /// <summary>
    /// Forwards with SCALEXIO as the last platform argument.
    /// </summary>
    public void FwUpdateManagerInstalledArchivesInfoGet(PlatformType platformType, bool GetLatestArchive, out SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> InstalledArchives, out Dictionary<string, string> PreferredInstalledArchive, out bool UnsupportedActiveRelease, out string CurrentActiveRcpHilRelease)
    {
      FwUpdateManagerInstalledArchivesInfoGet(platformType, GetLatestArchive, out InstalledArchives, out PreferredInstalledArchive, out UnsupportedActiveRelease, PlatformType.SCALEXIO, out CurrentActiveRcpHilRelease);
    }
    
    /// <summary>
    /// Uses the same defaults plus GetLatestArchive false, so SCALEXIO and DS1403 prefer an archive
    /// of the active RcpHil release.
    /// </summary>
    public void FwUpdateManagerInstalledArchivesInfoGet(PlatformType platformType, out SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> InstalledArchives, out Dictionary<string, string> PreferredInstalledArchive, out bool UnsupportedActiveRelease, out string CurrentActiveRcpHilRelease)
    {
      FwUpdateManagerInstalledArchivesInfoGet(platformType, false, out InstalledArchives, out PreferredInstalledArchive, out UnsupportedActiveRelease, PlatformType.SCALEXIO, out CurrentActiveRcpHilRelease);
    }
    
    /// <summary>
    /// Passes the caller's SCALEXIOTypePlatform and GetLatestArchive false, and discards the active
    /// release name.
    /// </summary>
    public void FwUpdateManagerInstalledArchivesInfoGet(PlatformType platformType, out SortedDictionary<string, SortedDictionary<string, Dictionary<string, string>>> InstalledArchives, out Dictionary<string, string> PreferredInstalledArchive, out bool UnsupportedActiveRelease, PlatformType SCALEXIOTypePlatform)
    {
      String CurrentActiveRcpHilRelease;

      FwUpdateManagerInstalledArchivesInfoGet(platformType, false, out InstalledArchives, out PreferredInstalledArchive, out UnsupportedActiveRelease, SCALEXIOTypePlatform, out CurrentActiveRcpHilRelease);
    }

    /// <summary>
    /// Reads the common archive properties stored on this ProcessId's connection data; any
    /// exception during the lookup or read yields a new empty dictionary instead of propagating.
    /// </summary>
    public void FwUpdateManagerCmdListCommonArchivePropertiesGet(uint ProcessId, out Dictionary<string, string> CommonArcProperties)
    {
      try
      {
        PlatformConnectionData pfcdElf = Pfcds[ProcessId];
        CommonArcProperties = pfcdElf.CommonArcProperties;
      }
      catch
      {
        CommonArcProperties = new Dictionary<string, string>();
      }
    }

    /// <summary>
    /// Chain: this overload supplies a null PlatformTypeName, the next one an InventoryMode of 0,
    /// and the full overload resolves the member platform.
    /// </summary>
    public bool FwUpdateManagerCmdListArchiveAndInventoryLoad(uint ProcessId, IPlatformObject ParentPlatform, IEnumerable<IPlatformObjectBase> SelectedMpMembers, string FwArchiveFilename, out string SelectedArchiveFilename)
    {
      return FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, ParentPlatform, SelectedMpMembers, FwArchiveFilename, out SelectedArchiveFilename, null);
    }

    public bool FwUpdateManagerCmdListArchiveAndInventoryLoad(uint ProcessId, IPlatformObject ParentPlatform, IEnumerable<IPlatformObjectBase> SelectedMpMembers, string FwArchiveFilename, out string SelectedArchiveFilename, string PlatformTypeName)
    {
      return FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, ParentPlatform, SelectedMpMembers, FwArchiveFilename, 0, out SelectedArchiveFilename, PlatformTypeName);
    }
    /// <summary>
    /// Resolves which platform object the load works on. With no parent, the member stays null and
    /// is passed on. With a parent and no selection, the parent itself is used and MPSystemFlag
    /// stays false. With a selection, MPSystemFlag is set and exactly one member must be chosen. A
    /// member that is an IPlatformObject also replaces the parent; any other member is used with
    /// the original parent.
    /// </summary>
    public bool FwUpdateManagerCmdListArchiveAndInventoryLoad(uint ProcessId, IPlatformObject ParentPlatform, IEnumerable<IPlatformObjectBase> SelectedMpMembers, string FwArchiveFilename, uint InventoryMode, out string SelectedArchiveFilename, string PlatformTypeName)
    {
      IPlatformObjectBase MemberPlatform;

      PlatformConnectionData pfcdElf = null;
      try
      {
        pfcdElf = Pfcds[ProcessId];
        // Cleared first so a flag left by an earlier multiprocessor call on the same ProcessId
        // does not carry over; if the lookup fails, pfcdElf stays null and the flag writes below
        // fall into their empty catches.
        pfcdElf.MPSystemFlag = false;
      }
      catch
      { }
      MemberPlatform = null;
      if (ParentPlatform != null)
      {
        try
        {
          if (SelectedMpMembers == null)
            MemberPlatform = ParentPlatform;
          else
          {
            try
            {
              pfcdElf.MPSystemFlag = true;
            }
            catch
            { }

              // Example: two selected members skip this branch and leave MemberPlatform null, so
              // the check below throws.
              if (SelectedMpMembers.Count() == 1)
            {
              MemberPlatform = SelectedMpMembers.First() as IPlatformObject;
              if (MemberPlatform != null)
              {
                ParentPlatform = (IPlatformObject) MemberPlatform;
              }

              else
              {
                MemberPlatform = SelectedMpMembers.First() as IPlatformObjectBase;
              }
            }
          }
          if (MemberPlatform == null)
            throw new Exception();
        }
        catch
        {
          // Every failure in the block reaches the caller as this one exception type, including
          // the deliberate throw for a null member and exceptions from Count() or First().
          throw new PfHandlingPfMpAccessException();
        }
      }
      return FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, ParentPlatform, MemberPlatform, FwArchiveFilename, InventoryMode, out SelectedArchiveFilename, PlatformTypeName);
    }

    /// <summary>
    /// Forwards with a null PlatformTypeName to the overload taking a single platform object.
    /// </summary>
    public bool FwUpdateManagerCmdListArchiveAndInventoryLoad(uint ProcessId, IPlatformObjectBase Platform, string FwArchiveFilename, out string SelectedArchiveFilename)
    {
      return FwUpdateManagerCmdListArchiveAndInventoryLoad(ProcessId, Platform, FwArchiveFilename, out SelectedArchiveFilename, null);
    }

    #endregion //#region Public Methods
    #region Private Methods
    /// <summary>
    /// Returns in FwArchiveFilename the full path the comparison pass below leaves last, or null
    /// when the directory is null or holds no file with a valid version. The pattern joins platform
    /// and archive type, e.g. SCALEXIO and FwArchive give SCALEXIOFwArchive*.*.*.arc, searched in
    /// the top directory only. Files are kept only if VersionExtract accepts the version taken from
    /// their name.
    /// </summary>
    private void FwUpdateManagerFwArchiveFileNameGet(string platformTypeString, string archiveDirectory, string archiveTypeString, out string FwArchiveFilename)
    {
      FwArchiveFilename = null;
      string fwArchiveFileNameSearchPatten1 = "*.arc";
      List<string> fileListWithValidStringToken = new List<string>();
      List<int> versionList;
      // The DS1403 text is set explicitly; other types use their enum name as the file prefix.
      if (platformTypeString.Equals(PlatformType.DS1403.ToString()))
        platformTypeString = "DS1403";
      try
      {
        if (archiveDirectory != null)
        {
          fwArchiveFileNameSearchPatten1 = platformTypeString + archiveTypeString + "*.*.*.arc";
          string[] fwArchiveFileList = Directory.GetFiles(archiveDirectory, fwArchiveFileNameSearchPatten1, SearchOption.TopDirectoryOnly);
          if (fwArchiveFileList.Length != 0)
          {
            int fileNameIndex;
            // keep only archive file names that hold a valid version
            for (fileNameIndex = 0; fileNameIndex < fwArchiveFileList.Length; fileNameIndex++)
            {
              string versionFromArchivename = versionFromArchiveFileNameGet(platformTypeString, archiveTypeString, fwArchiveFileList[fileNameIndex]);
              if (FwUpdateCmdList.VersionExtract(versionFromArchivename, out versionList))
              {
                fileListWithValidStringToken.Add(fwArchiveFileList[fileNameIndex]);
              }
            }
            if (fileListWithValidStringToken.Count == 0)
              FwArchiveFilename = null;
            else if (fileListWithValidStringToken.Count == 1)
              FwArchiveFilename = fileListWithValidStringToken[0];
            else
            {
              string fwFileNameFragment1;
              string fwFileNameFragment2;
              // move the newest version found in the filenames to the end using one bubble sort pass
              for (fileNameIndex = 0; fileNameIndex < fileListWithValidStringToken.Count - 1; fileNameIndex++)
              {
                fwFileNameFragment1 = fileListWithValidStringToken[fileNameIndex];
                fwFileNameFragment2 = fileListWithValidStringToken[fileNameIndex + 1];
                // One pass is enough because only the last position is read afterwards; earlier
                // positions may stay unsorted.
                if (FwUpdateCmdList.VersionStringCompare(versionFromArchiveFileNameGet(platformTypeString, archiveTypeString, fwFileNameFragment1), versionFromArchiveFileNameGet(platformTypeString, archiveTypeString, fwFileNameFragment2), false) == 1)
                {
                  fileListWithValidStringToken[fileNameIndex] = fwFileNameFragment2;
                  fileListWithValidStringToken[fileNameIndex + 1] = fwFileNameFragment1;
                }
              }
              // return the path of the newes archive as the preferred archive
              FwArchiveFilename = fileListWithValidStringToken[fileListWithValidStringToken.Count - 1];
            }
          }
        }
      }
      catch (Exception e)
      {
        // On any exception the name is reset to null and the exception is rethrown; in the archive
        // scan that caller swallows it with an empty catch.
        FwArchiveFilename = null;
        throw e;
      }
    }



    /// <summary>
    /// Runs post-update processing for one ProcessId: optional settle waits, finalization, reboot
    /// handling, inventory reload and command list refresh, then progress callbacks. Waits pump the
    /// Windows Forms message queue with Application.DoEvents so UI messages keep being processed.
    /// When the GUI cancel flag is set, it returns early without the final log line.
    /// </summary>
    public void FwUpdateManagerCmdListInventoryReload(uint ProcessId)
    {
      PlatformConnectionData pfcdElf;
      string PlatformName;
      bool FlagRebootWaitPending;
      bool FlagRebootWaitLaterPending;
      bool flagSCALEXIOCmdExecPostProcessingPending = true;
      Exception IOExceptionElf = null;
      pfcdElf = Pfcds[ProcessId];
      // Resets the progress bookkeeping on the entry before any callback below reports progress.
      pfcdElf.CurrentFwUpdateElementProgressOld = 9999;
      pfcdElf.FirstStatusGetCall = 0;

      // After a failed sequence, waits 6 × 250 ms = 1.5 s, then skips all post-processing when the
      // plug-state check returns false; only the final log line is written then.
      if (pfcdElf.UpdateSequenceFailed)
      {
        for (int i = 0; i < 6; i++)
        {
          Thread.Sleep(250);
          Application.DoEvents();
        }
        if (!CommonUtils.FwManagerPlatformPlugState(pfcdElf.Platform as IPlatformInformation))
          flagSCALEXIOCmdExecPostProcessingPending = false;
      }

      if (flagSCALEXIOCmdExecPostProcessingPending)
      {
        // When the GUI cancelled and a progress listener exists, waits about 0.5 s, sends three
        // blank messages and returns without finalizing or refreshing.
        if (pfcdElf.GUIUpdateCancelFlag && pfcdElf.CmdGuidProgressListener != null)
        {
          for (int i = 0; i < 5; i++)
          {
            Application.DoEvents();
            Thread.Sleep(100);
          }
          for (int i = 0; i < 3; i++)
          {
            Application.DoEvents();
            Thread.Sleep(100);
            pfcdElf.MessageListener(" ");
          }
          return;
        }
        else if (pfcdElf.CmdGuidProgressListener != null)
        {
          // With a listener but no cancel, three blank messages about 100 ms apart are sent before
          // the reload proceeds.
          for (int i = 0; i < 3; i++)
          {
            Application.DoEvents();
            Thread.Sleep(100);
            pfcdElf.MessageListener(" ");
          }
        }
        try
        {
          pfcdElf = Pfcds[ProcessId];
          // Finalization comes before the flags are cleared and before the refresh preparation,
          // which supplies the platform name and the two reboot flags used below.
          FwUpdateManagerCmdFinalize(ProcessId);
          pfcdElf.UpdateSequenceFailed = false;
          pfcdElf.updateSequenceStarted = false;
          LogFileHelper.LogFileWrite(new global::torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("... Platform update finished."));
          LogFileHelper.LogFileWrite(new global::torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("Refreshing platform inventory information ..."));
          FwUpdateManagerCmdListInventoryRefreshPrepare(ProcessId, out PlatformName, out FlagRebootWaitPending, out FlagRebootWaitLaterPending);

          bool autoTransactionStarted = false;
          TransactionHelper th = null;
          IEnumerable<string> platformNameList = null;

          // The reboot dialog path is only for platforms the SmartAPI check rejects; the later
          // branch makes its own SmartAPI check on the PlatformType string.
          if (!CommonUtils.SmartAPIUpdatePlatformCheck(pfcdElf))
          {
            // All conditions must hold: an immediate reboot is pending, the reboot wait duration
            // is non-zero, the new-version check is not ignored, a dialog callback is set and the
            // platform name is known.
            if (FlagRebootWaitPending && (pfcdElf.SCALEXIORebootWaitDuration != 0 && !pfcdElf.SCALEXIOIgnoreNewVersionCheck) && pfcdElf.RebootDialog != null && PlatformName != null)
            {
              // For DS1006 in TLK mode, the dialog is wrapped in a hardware-update transaction on
              // the affected platforms, and that transaction is started only for
              // non-multiprocessor systems.
              if (CommonUtils.FwManagerPlatformTypeCheck(pfcdElf, "DS1006") && globalExecutionMode == FwUpdateManagerExecutionMode.TLK)
              {
                try
                {
                  platformNameList = CurrentInstance.AffectedPlatformNamesGet(ProcessId);
                  th = new TransactionHelper(CurrentInstance.GlobalPmCoordinator.FeatureManager as ITransactionState, TransactionType.HardwareUpdate);
                  if (!pfcdElf.MPSystemFlag)
                  {
                    IEnumerable<ITransaction> conflictingTransactions = th.GetConflictingTransactions(platformNameList, null);
                    autoTransactionStarted = false;
                    try
                    {
                      // First() throws on an empty sequence, and that throw is the no-conflict
                      // signal: only then is a transaction started and marked as this method's
                      // own. If StartTransaction itself throws, the outer empty catch leaves
                      // autoTransactionStarted false, so no finish is attempted.
                      ITransaction firstConflictingTransaction = conflictingTransactions.First<ITransaction>();
                    }
                    catch
                    {
                      // no conflicting transaction found
                      th.StartTransaction(platformNameList, null);
                      autoTransactionStarted = true;
                    }
                  }
                }
                catch
                { }
              }

              pfcdElf.RebootDialog(PlatformName);

              if (CommonUtils.FwManagerPlatformTypeCheck(pfcdElf, "DS1006") && globalExecutionMode == FwUpdateManagerExecutionMode.TLK)
              {
                try
                {
                  // Finishes only a transaction this method started; a conflicting transaction
                  // found earlier is left alone.
                  if (autoTransactionStarted && (th != null))
                  {
                    th.FinishTransaction(platformNameList, null);
                  }
                }
                catch
                { }
              }
            }
          }
          string platformType;       
          // Later-reboot handling needs the PlatformType entry in the connection info. SmartAPI
          // platforms wait for the reboot only when the sequence neither failed nor was skipped,
          // the wait duration is non-zero and the version check is not ignored. When the sequence
          // failed and waiting is disabled, ignored or skipped, every OK command result becomes
          // PENDING_OK. Other combinations do nothing here, and non-SmartAPI platforms use the
          // generic reboot wait.
          if (FlagRebootWaitLaterPending && pfcdElf.PlatformConnectionInfo.TryGetValue("PlatformType", out platformType))
          {
            if (CommonUtils.SmartAPIUpdatePlatformCheck(platformType))
            {
              if (!pfcdElf.SCALEXIOUpdateSequenceFailed && (pfcdElf.SCALEXIORebootWaitDuration != 0 && !pfcdElf.SCALEXIOIgnoreNewVersionCheck) && !pfcdElf.SCALEXIOUpdateSequenceSkippedCompletely)
              {
                FwUpdateManagerSCALEXIORebootWait(ProcessId, PlatformName, FlagRebootWaitPending);
              }
              else if ((pfcdElf.SCALEXIORebootWaitDuration == 0 || pfcdElf.SCALEXIOIgnoreNewVersionCheck || pfcdElf.SCALEXIOUpdateSequenceSkippedCompletely) && pfcdElf.SCALEXIOUpdateSequenceFailed)
              {
                for (int currentIndex = 0; currentIndex < pfcdElf.CMDDArray.Count; currentIndex++)
                {
                  object checkValueObj;
                  // Object.Equals with OK compares by value when the stored object is a string;
                  // other result values are left as they are.
                  if (pfcdElf.CMDDArray[currentIndex].TryGetValue("CMD_EXECUTION_RESULT", out checkValueObj) && checkValueObj.Equals("OK"))
                  {
                    pfcdElf.CMDDArray[currentIndex].Remove("CMD_EXECUTION_RESULT");
                    pfcdElf.CMDDArray[currentIndex].Add("CMD_EXECUTION_RESULT", "PENDING_OK");
                  }
                }
              }
            }
            else
            {
              FwUpdateManagerPlatformRebootWait(ProcessId);
            }
          }

          // SCALEXIO multiprocessor systems with more than two member platforms wait 30 × 500 ms =
          // 15 s, report 100 % progress, then wait another 10 × 500 ms = 5 s; any exception in
          // this block is ignored.
          if (CommonUtils.FwManagerPlatformTypeCheck(pfcdElf, "SCALEXIO"))
          {
            try
            {
              IMultiprocessorPlatform mpPlatform = pfcdElf.ParentPlatform as IMultiprocessorPlatform;
              if (mpPlatform != null && mpPlatform.Platforms.Count > 2)
              {
                for (int j = 0; j < 30; j++)
                {
                  Thread.Sleep(500);
                  Application.DoEvents();
                }
                if (pfcdElf.CmdGuidProgressListener != null)
                {
                  try
                  {
                    pfcdElf.MessageListener(" ");
                    pfcdElf.CmdGuidProgressListener(pfcdElf.CurrentFwUpdateElement.Guid, 100);
                    System.Threading.Thread.Sleep(400);
                  }
                  catch
                  { }
                }
                for (int j = 0; j < 10; j++)
                {
                  Thread.Sleep(500);
                  Application.DoEvents();
                }
              }
            }
            catch
            { }
          }

          // Reads a fresh inventory. In TLK mode a changed inventory rebuilds and resets the
          // command list; otherwise only new version information is added. If that refresh reports
          // changes in TLK mode, the list is rebuilt and reset again, so one reload can rebuild it
          // twice.
          this.fw_update_manager_cmd_list_inventory_load(ProcessId, InventoryUpdateMode.GetNewInventory, 0, out bool flagInventoryChanged);
          bool inventoryOrArchivesChanged;
          if (flagInventoryChanged && globalExecutionMode == FwUpdateManagerExecutionMode.TLK)
          {
            this.fw_update_manager_cmd_list_refresh(ProcessId, CmdListRefreshMode.CreateNewCmdList, out inventoryOrArchivesChanged);
            FwUpdateManagerCmdListReset(ProcessId);
          }
          else
            this.fw_update_manager_cmd_list_refresh(ProcessId, CmdListRefreshMode.AddNewVersionInfo, out inventoryOrArchivesChanged);
          
          if (globalExecutionMode == FwUpdateManagerExecutionMode.TLK && inventoryOrArchivesChanged)
          {
            bool noInventoryChangeDetected = false;
            this.fw_update_manager_cmd_list_refresh(ProcessId, CmdListRefreshMode.CreateNewCmdList, out noInventoryChangeDetected);
            FwUpdateManagerCmdListReset(ProcessId);
          }

          // InventoryIncomplete is cleared only in TLK mode. DS1007 and DS1202 with a changed
          // inventory then set it again, and any platform with it set logs the secured-mode
          // message.
          if (globalExecutionMode == FwUpdateManagerExecutionMode.TLK)
          {
            pfcdElf.InventoryIncomplete = false;
          }

          pfcdElf.SmartIfPlatformFlashApplStopped = false;
          if (CommonUtils.FwManagerPlatformTypeCheck(pfcdElf, "DS1007") || CommonUtils.FwManagerPlatformTypeCheck(pfcdElf, "DS1202"))
          {
            if (flagInventoryChanged)
              pfcdElf.InventoryIncomplete = true;
          }


          
          // MABX also reacts to changes reported by the command list refresh, not only to the
          // inventory flag.
          if (CommonUtils.FwManagerPlatformTypeCheck(pfcdElf, "MABX") && ((flagInventoryChanged || inventoryOrArchivesChanged)))
            pfcdElf.InventoryIncomplete = true;

          if (pfcdElf.InventoryIncomplete)
          {
            LogFileHelper.LogFileWrite(new global::torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLogView("Platform is in secured mode"));
          }

          // The flag is cleared before writing the version log, so the log is written once per
          // detected change.
          if (pfcdElf.VersionInfoOnHwChanged)
          {
            pfcdElf.VersionInfoOnHwChanged = false;
            LogFileHelper.LogFileVersionsForUpdateWrite(ProcessId, 1);
          }
        }
        catch (BaseFwUpdaterDLLException BaseFwUpdaterDLLExceptionElf)
        {
          // DLL exceptions are kept and rethrown after the try block, so the caller gets the
          // original exception; any other exception is replaced by
          // PfHandlingPfInventoryFormatException. In both cases clibAccessRemove runs first, and
          // the progress reset and final log line below are skipped.
          clibAccessRemove();
          LogFileHelper.LogFileWrite(new global::torneTec.PlatformManagement.FwUpdateManager.Messages.PlatformAccessError());
          IOExceptionElf = BaseFwUpdaterDLLExceptionElf;
        }
        catch (Exception)
        {
          clibAccessRemove();
          LogFileHelper.LogFileWrite(new global::torneTec.PlatformManagement.FwUpdateManager.Messages.PlatformInventoryFormatError());
          throw new PfHandlingPfInventoryFormatException();
        }
        if (IOExceptionElf != null)
          throw IOExceptionElf;
        // Reports 100 ten times, then 0 ten times, for the current update element, then clears it;
        // exceptions from the callbacks are ignored.
        if (pfcdElf.CmdGuidProgressListener != null)
        {
          try
          {
            pfcdElf.MessageListener(" ");
            for (int i = 0; i < 10; i++)
            {
              pfcdElf.CmdGuidProgressListener(pfcdElf.CurrentFwUpdateElement.Guid, 100);
            }
            for (int i = 0; i < 10; i++)
            {
              pfcdElf.CmdGuidProgressListener(pfcdElf.CurrentFwUpdateElement.Guid, 0);
            }
            pfcdElf.CurrentFwUpdateElement = null;
            Thread.Sleep(400);
          }
          catch
          { }
        }
      }
      // Written on every path that neither returns early on cancel nor throws.
      LogFileHelper.LogFileWrite(new global::torneTec.PlatformManagement.FwUpdateManager.Messages.InfoOutputToLog("... Refreshing platform inventory information finished."));
    }

    /// <summary>
    /// Registers a new PlatformConnectionData in Pfcds and returns the id assigned by Pfcds.add;
    /// the other methods look the entry up by this id. If add throws, ProcessId is 0.
    /// </summary>
    public void FwUpdateManagerCmdListCreate(out uint ProcessId)
    {
      PlatformConnectionData pfcdElf = new PlatformConnectionData();
      try
      {
        ProcessId = Pfcds.add(pfcdElf);
      }
      catch
      {
        ProcessId = 0;
      }
    }
    #endregion //#region Private Methods
  }
}
