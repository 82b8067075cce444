using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using torneTec.SetupGen.MasterSetup.Core.Enums;
using torneTec.SetupGen.MasterSetup.Core.EntityAttributes;
using torneTec.SetupGen.MasterSetup.Helper.FileSystem;

namespace torneTec.SetupGen.MasterSetup.Core.Entities
{
    /// <summary>
    /// Paths that the whole setup run shares.
    /// </summary>
    public static class DsBasicInformation
    {
        /// <summary>
        /// The root of the installation media.
        /// </summary>
        public static string InitialDvdRoot { get; set; } = string.Empty;

        public static string CurrentLogPath { get; set; } = Path.Combine(Path.GetTempPath(), "torneTecMasterSetup");

        public static string DvdUiNameConverted { get; set; } = string.Empty;

        public static string GlobalTargetDirX64 { get; set; } = string.Empty;

        public static string GlobalTargetDirX86 { get; set; } = string.Empty;
    }

    /// <summary>
    /// What the setup needs to know about this machine.
    /// </summary>
    public class DsTargetSystemInformations
    {
        private static readonly Lazy<DsTargetSystemInformations> instance = new Lazy<DsTargetSystemInformations>(() => new DsTargetSystemInformations());

        public static DsTargetSystemInformations Instance => instance.Value;

        [LogInfo]
        public string OsName => Environment.OSVersion.VersionString;

        [LogInfo]
        public int OsBitSize => Environment.Is64BitOperatingSystem ? 64 : 32;

        [LogInfo]
        public string ProgramFilesFolderPath64 => Folder(Environment.SpecialFolder.ProgramFiles, "ProgramW6432");

        [LogInfo]
        public string ProgramFilesFolderPathX86 => Environment.Is64BitOperatingSystem ? Folder(Environment.SpecialFolder.ProgramFilesX86, "ProgramFiles(x86)", "ProgramFiles") : ProgramFilesFolderPath64;

        [LogInfo]
        public string CommonProgramFilesFolderPathX86 => Environment.Is64BitOperatingSystem ? Folder(Environment.SpecialFolder.CommonProgramFilesX86, "CommonProgramFiles(x86)", "CommonProgramFiles") : Folder(Environment.SpecialFolder.CommonProgramFiles, "CommonProgramFiles");

        [LogInfo]
        public bool SystemPartition8Dot3NamingEnabled => NameCreation.CheckIs8Dot3Enabled(Environment.SystemDirectory);

        [LogInfo]
        public bool TargetPartition8Dot3NamingEnabled { get; private set; }

        /// <summary>
        /// The system folder; where the system names none (as Mono on Linux), the first of the
        /// Windows environment variables of that folder that is set (the x86 folders as a 32-bit
        /// process sees them, where the names with "(x86)" can't be set).
        /// </summary>
        private static string Folder(Environment.SpecialFolder folder, params string[] variables)
        {
            string path = Environment.GetFolderPath(folder);
            return string.IsNullOrEmpty(path) ? variables.Select(Environment.GetEnvironmentVariable).FirstOrDefault(v => !string.IsNullOrEmpty(v)) ?? string.Empty : path;
        }

        public void UpdateTargetPartition8Dot3NamingEnabled(string path)
        {
            TargetPartition8Dot3NamingEnabled = NameCreation.CheckIs8Dot3Enabled(path);
        }
    }

    /// <summary>
    /// A page of the wizard in the navigation list.
    /// </summary>
    public class DialogNavigationElement : FirstFloor.ModernUI.Presentation.Link
    {
        public DialogNavigationElement(List<DialogNavigationElement> navigation)
        {
            Navigation = navigation;
        }

        /// <summary>
        /// The list that holds the page.
        /// </summary>
        public List<DialogNavigationElement> Navigation { get; }

        public Visibility Checked { get; set; }

        public string Name { get => DisplayName; set => DisplayName = value; }

        /// <summary>
        /// The page's content; after '#' a fragment that tells pages of one content apart.
        /// </summary>
        public string Path { get => Source?.OriginalString; set => Source = new Uri(value, UriKind.Relative); }
    }

    /// <summary>
    /// The space on a volume: its size, what is used and free, and what the selected product
    /// sets need there.
    /// </summary>
    public class DiskSpaceItem : IComparable<DiskSpaceItem>
    {
        private const double Mb = 1024 * 1024;

        /// <summary>
        /// The products of the sets to install whose folder is on the volume count; where the
        /// install path lies on the volume the system cost (MB) is added.
        /// </summary>
        public DiskSpaceItem(string volume, IEnumerable<DsProductSet> productSets, bool installPathOnVolume = false, float systemCostMb = 0)
        {
            Volume = volume;
            var drive = new DriveInfo(volume);
            TotalMb = drive.TotalSize / Mb;
            AvailableMb = drive.AvailableFreeSpace / Mb;
            RequiredMb = systemCostMb + (productSets ?? Enumerable.Empty<DsProductSet>())
                .Where(set => set.DsProductSetInstances.Any(i => i.UiActionState == InstallationActionStateEnum.Install))
                .Where(set => installPathOnVolume || set.DsProductSetInstances.SelectMany(i => i.Products).Any(p => !string.IsNullOrEmpty(p.UiPath) && string.Equals(System.IO.Path.GetPathRoot(p.UiPath), volume, StringComparison.OrdinalIgnoreCase)))
                .Sum(set => set.DiskCostMb * set.DsProductSetInstances.Count(i => i.UiActionState == InstallationActionStateEnum.Install));
        }

        public string Volume { get; }

        public bool IsRequired { get; set; }

        public double TotalMb { get; }

        public double AvailableMb { get; }

        public double RequiredMb { get; }

        public string Total => Format(TotalMb);

        public string Used => Format(TotalMb - AvailableMb);

        public string Available => Format(AvailableMb);

        public string Required => Format(RequiredMb);

        public string Remark => Error ? "Not enough space" : string.Empty;

        /// <summary>
        /// True when the volume has less free space than the sets need.
        /// </summary>
        public bool Error => RequiredMb > AvailableMb;

        public int CompareTo(DiskSpaceItem other) => string.Compare(Volume, other?.Volume, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => obj is DiskSpaceItem other && string.Equals(Volume, other.Volume, StringComparison.OrdinalIgnoreCase);

        public override int GetHashCode() => (Volume ?? string.Empty).ToUpperInvariant().GetHashCode();

        private static string Format(double mb) => mb >= 1024 ? (mb / 1024).ToString("0.0") + " GB" : mb.ToString("0.0") + " MB";
    }
}
