/*
 * Loads the list of product releases from an XML text embedded in the application resources and
 * maps a CD build number plus a CD version to a release name. Initialize must run before any
 * lookup; until then the map is empty and every lookup returns an empty string. Releases are
 * grouped by build number, since several releases can share one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerGUI.Properties;

namespace torneTec.SessionManagerGUI.FileAccessor
{
    public class ReleaseItem
    {
        public string Name { get; set; }
        public string CDBuildNumber { get; set; }
        public string CDVersion { get; set; }
    }

    public class ReleasesAccessor
    {
        XDocument doc = null;
        /// <summary>
        /// The key is the text of the CDBuildNo attribute; each list holds every release with that
        /// build number, in document order.
        /// </summary>
        Dictionary<string, List<ReleaseItem>> map = new Dictionary<string, List<ReleaseItem>>();

        private ReleasesAccessor()
        {
        }

        private static ReleasesAccessor theInstance = null;

        /// <summary>
        /// Creates the single instance on first access.
        /// </summary>
        public static ReleasesAccessor Instance
        {
            get
            {
                if (theInstance == null)
                {
                    theInstance = new ReleasesAccessor();
                }

                return theInstance;
            }
        }

        internal bool Initialize()
        {
            try
            {
                doc = XDocument.Parse(Resources.torneTecReleases);
            }
            catch (Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed parsing torneTec Releases file.", ex, true);
                return false;
            }
            // Deferred query: the attributes are read only while the loop below enumerates it.
            var kv = doc.Descendants("Release").Select(c => new ReleaseItem()
            {
                CDBuildNumber = c.Attribute("CDBuildNo").Value,
                CDVersion = c.Attribute("CDVersion").Value,
                Name = c.Attribute("CDName").Value
            });

            foreach (var i in kv)
            {
                Add(i);
            }
            return true;
        }

        private void Add(ReleaseItem item)
        {
            if (!map.ContainsKey(item.CDBuildNumber))
            {
                map[item.CDBuildNumber] = new List<ReleaseItem>();
            }
            map[item.CDBuildNumber].Add(item);
        }

        /// <summary>
        /// With build 1234 mapped to versions A and B, asking for 1234 and B returns the name of
        /// the B release; a build number that is absent, empty or whitespace gives an empty string,
        /// and if several items match, the last one in the list wins.
        /// </summary>
        internal string GetReleaseByCDBuildNumberAndVersion(string cdBuildVersion, string cdVersion)
        {
            string result = string.Empty;
            if (!string.IsNullOrWhiteSpace(cdBuildVersion))
            {
                // build number of "not available" is empty. e.g. MicroAutoBox II
                if (map.ContainsKey(cdBuildVersion))
                {
                    List<ReleaseItem> itemList = map[cdBuildVersion];
                    foreach (var i in itemList)
                    {
                        if (i.CDVersion == cdVersion)
                        {
                            result = i.Name;
                        }
                    }
                }
            }

            // MicroAutoBoxII has no cdBuildVersion '0' and cdVersion 'no CD'
            if (cdBuildVersion == "0" || cdVersion == "no CD")
            {
                // Applied after the lookup, so these two values give an empty result even when the
                // map holds a matching entry.
                result = string.Empty;
            }

            return result;
        }
    }
}
