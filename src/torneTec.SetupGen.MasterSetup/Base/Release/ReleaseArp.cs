/*
 * Writes and removes the Add/Remove Programs (ARP) registry entry for a release DVD through
 * ArpEntry. CreateReleaseDvdArp gathers values from the install session into a name/value
 * dictionary and writes it under the DVD id as the key. RemoveReleaseDvdArp deletes the entry for
 * a given key name. Both catch errors from the registry work, log them and return false instead of
 * throwing.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.IO;


using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Entities;
#endregion

namespace torneTec.SetupGen.MasterSetup.Base.Release
{
  public static class ReleaseArp
  {
      public static bool CreateReleaseDvdArp(IDsInstallSession session)
      {
          bool ret = true;

          Tornetec.SetupGen.Logging.Logger.Instance.LogTraceMessage("Creating ARP Entry for this Release DVD");

          try
          {

              // Dictionary for the ARP information
              IDictionary<string, string> entryInformation = new Dictionary<string, string>();

              // The installed setup executable serves as the icon, the uninstall command and, when
              // allowed, the modify command.
              string filepath = Path.Combine(session.MasterSetupTargetDir, "torneTec.MasterSetup.exe");

              entryInformation["dSPACEDVDId"] = session.DsReleaseDvd.DsReleaseDvDConfig.DvdId;
              // Line breaks in the DVD UI name become spaces so the displayed value stays on one
              // line, for example "Release\nA" becomes "Release A".
              entryInformation["ReleaseVersion"] = session.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ');
              entryInformation["torneTecCreated"] = session.ExecutionTime;

              entryInformation["DisplayName"] = session.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ');
              entryInformation["DisplayIcon"] = filepath;
              entryInformation["InstallLocation"] = session.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64;
              entryInformation["UninstallString"] = filepath;
              entryInformation["MainProductVersion"] = session.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ');
              entryInformation["DisplayVersion"] = session.DsReleaseDvd.DsReleaseDvDConfig.DVDVersion;
              entryInformation["Publisher"] = "torneTec GmbH, Germany";
              entryInformation["Contact"] = "Technical Support (support@vendor.example)";
              entryInformation["UrlInfoAbout"] = "http://www.vendor.example/go/support";
              entryInformation["UrlUpdateInfo"] = "http://www.vendor.example/go/patches";
              entryInformation["Comments"] = "Before contacting torneTec support you should follow the help / support link for further advice.";
              entryInformation["HELPTELEPHONE"] = "+00-0000-0000-000";
              entryInformation["HelpLink"] = "http://www.vendor.example/go/support";
              // UpdateSetup is written as "1" only when the DVD config sets the flag; otherwise
              // the value is absent rather than "0".
              if (session.DsReleaseDvd.DsReleaseDvDConfig.UpdateSetup)
              {
                  entryInformation["UpdateSetup"] = "1";
              }

              // only set modify if there are more than one selectables
              if (session.DsReleaseDvd.DsReleaseDvDConfig.DsSelection.DsProductSetDefinitions.Count > 1)
              {
                  // With one product set definition or none, no ModifyPath is written; with two or
                  // more, it points at the executable.
                  entryInformation["ModifyPath"] = filepath;
              }

              // The DVD id is used as the registry key name, so RemoveReleaseDvdArp must be given
              // that same id to delete this entry.
              ArpEntry arpItem = new ArpEntry(session.DsReleaseDvd.DsReleaseDvDConfig.DvdId, entryInformation);
              arpItem.WriteArpEntryToRegistry();

          }
          catch (Exception ex)
          {
              // Any failure, including a null part of the session config, is logged by its message
              // only and turned into a false result.
              Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("Error creating ARP Entry for this Release DVD. Reason: {0}", ex.Message);
              ret = false;
          }

          return ret;
      }

      public static bool RemoveReleaseDvdArp(string arpKeyName)
      {

          bool ret = true;

          // An empty key name is rejected before the registry is touched.
          if (String.IsNullOrEmpty(arpKeyName))
          {
              Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("Invalif parameter, arpKeyName must not be null or empty!");
              return false;
          }

          try
          {
              ArpEntry arpItem = new ArpEntry(arpKeyName);
              arpItem.RemoveArpEntryFromRegistry();
          }
          catch (Exception ex)
          {
              Tornetec.SetupGen.Logging.Logger.Instance.LogErrorMessage("{0}", ex.Message);
              ret = false;
          }
          return ret;
      }
  }
}
