using System;
using System.Text.RegularExpressions;

namespace torneTec.SetupGen.Helpers.MsiFileAccess
{
    /// <summary>
    /// A feature of an MSI file. An installable product feature carries its GUID in its ID,
    /// e.g. "F_2D7A...C1" or "Core_{2D7A...}".
    /// </summary>
    public class MsiFeature
    {
        public MsiFeature(string featureId, string title)
        {
            FeatureID = featureId;
            Title = title;
        }

        public string FeatureID { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// The GUID in the feature ID (32 hex digits, with or without dashes and braces).
        /// </summary>
        public static bool FeatureIdToGuid(string featureId, out Guid guid)
        {
            Match match = Regex.Match(featureId ?? string.Empty, @"[0-9A-Fa-f]{8}[-_]?[0-9A-Fa-f]{4}[-_]?[0-9A-Fa-f]{4}[-_]?[0-9A-Fa-f]{4}[-_]?[0-9A-Fa-f]{12}");
            guid = Guid.Empty;
            return match.Success && Guid.TryParseExact(match.Value.Replace("-", string.Empty).Replace("_", string.Empty), "N", out guid);
        }
    }
}
