/*
 * Finds MATLAB installations through the registry, where each version subkey under HKLM
 * SOFTWARE\MathWorks\MATLAB holds its root folder in the value MATLABROOT, and through the
 * MatlabRoot.txt of a classic installation. Each root found is read with InstallService.Create and
 * kept or dropped by Matches for the chosen MatlabPlatformFilter. Version texts are compared as
 * System.Version values, so their parts compare as numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace torneTec.Common.Matlab
{
    /// <summary>
    /// Finds MATLAB installations and compares MATLAB versions.
    /// </summary>
    public interface IMatlabQuery
    {
        /// <summary>Gets the root folders of the MATLAB installations registered on this machine.</summary>
        List<string> GetLocalMatlabInstallations(MatlabPlatformFilter filter);

        /// <summary>
        /// True when Version.TryParse accepts the text: "9.14" and "9.14.0.2206163" are valid, "9"
        /// and "R2023a" are not.
        /// </summary>
        bool IsValidVersion(string version);

        /// <summary>
        /// Throws where either text is not a valid version; "9.14" is greater than "9.4" because 14
        /// &gt; 4.
        /// </summary>
        bool IsSourceVersionGreaterDestinationVersion(string sourceVersion, string destinationVersion);

        /// <summary>
        /// A missing part is not zero: "9.14" and "9.14.0" are not equal.
        /// </summary>
        bool AreVersionsEqual(string sourceVersion, string destinationVersion);

        /// <summary>
        /// The MATLAB installation that a classic installation names in its <c>Matlab/MatlabRoot.txt</c>; false where
        /// it names none or no valid one.
        /// </summary>
        bool GetMatlabInstallationForClassicTornetecInstallation(string classicRootDirectory, out string matlabRootDirectory);
    }

    /// <summary>
    /// The local installations are those that MATLAB registers under
    /// <c>HKLM\SOFTWARE\MathWorks\MATLAB\&lt;version&gt;</c> (value <c>MATLABROOT</c>).
    /// </summary>
    internal class MatlabQuery : IMatlabQuery
    {
        internal const string RegistryKey = @"SOFTWARE\MathWorks\MATLAB";

        public bool GetMatlabInstallationForClassicTornetecInstallation(string classicRootDirectory, out string matlabRootDirectory)
        {
            string file = System.IO.Path.Combine(classicRootDirectory ?? string.Empty, "Matlab", "MatlabRoot.txt");
            // The out value holds the trimmed file text even where the result is false.
            matlabRootDirectory = System.IO.File.Exists(file) ? System.IO.File.ReadAllText(file).Trim() : null;
            return matlabRootDirectory != null && InstallService.Create(matlabRootDirectory, true)?.VerifyMatlabInstallation() == true;
        }

        public List<string> GetLocalMatlabInstallations(MatlabPlatformFilter filter)
        {
            var roots = new List<string>();
            // OpenSubKey gives null where MATLAB never registered, so the loop below runs over no
            // names and the list stays empty.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(RegistryKey))
            {
                foreach (string version in key?.GetSubKeyNames() ?? new string[0])
                {
                    using (RegistryKey versionKey = key.OpenSubKey(version))
                    {
                        // Only string values count, and a root registered under several versions
                        // is kept once (exact text compare).
                        if (versionKey?.GetValue("MATLABROOT") is string root && !roots.Contains(root))
                        {
                            roots.Add(root);
                        }
                    }
                }
            }

            // With Any, roots whose folder holds no installation stay in the list, since Matches
            // returns true before looking at it.
            return roots.Where(root => Matches(InstallService.Create(root, true), filter)).ToList();
        }

        public bool IsValidVersion(string version) => IsValidVersionText(version);

        public bool IsSourceVersionGreaterDestinationVersion(string sourceVersion, string destinationVersion) => Parse(sourceVersion) > Parse(destinationVersion);

        public bool AreVersionsEqual(string sourceVersion, string destinationVersion) => Parse(sourceVersion) == Parse(destinationVersion);

        internal static bool IsValidVersionText(string version) => Version.TryParse(version, out _);

        internal static Version Parse(string version) => Version.Parse(version);

        internal static bool Matches(IInstallService installation, MatlabPlatformFilter filter)
        {
            switch (filter)
            {
                case MatlabPlatformFilter.Any:
                    return true;
                case MatlabPlatformFilter.Matching64BitApps:
                    return installation != null && installation.VerifyMatlabInstallation() && installation.IsNative64Bit;
                // IsValidAndCandidate lands here; VerifyMatlabInstallation runs first, and a
                // version it accepts has at least two parts, so Parse of the short version cannot
                // throw.
                default:
                    return installation != null && installation.VerifyMatlabInstallation() && installation.IsNative64Bit
                        && Parse(installation.MatlabVersionShort) >= Parse(MatlabIntegrationManager.MinimalMatlabVersion);
            }
        }
    }
}
