using System.Collections.Generic;
using System.Collections.ObjectModel;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.InstallationManager.Core.Utils
{
    /// <summary>
    /// A static class holding all own extension methods.
    /// </summary>
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Adds the items in their order.
        /// </summary>
        internal static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Gets a readable representation of an installation set kind value, i.e., its category.
        /// </summary>
        /// <param name="value">A enumeration value.</param>
        /// <returns>A readable representation.</returns>
        internal static string ToDisplayString(this InstallationSetKind value)
        {
            // Several kinds share one display name, so the returned text cannot be mapped back to
            // a single kind.
            switch (value)
            {
                case InstallationSetKind.DevelopmentTools:
                    return "torneTec Development";
                case InstallationSetKind.ApplicationTools:
                    return "torneTec Application";
                case InstallationSetKind.torneTecRelease:
                    return "torneTec Release";
                case InstallationSetKind.RCPandHIL:
                    return "RCP and HIL";
                case InstallationSetKind.TargetLink:
                    return "TargetLink";
                case InstallationSetKind.SLDD:
                    return "Model Compare";
                case InstallationSetKind.SystemDesk:
                    return "SystemDesk";
                case InstallationSetKind.TLStandalone:
                    return "TargetLink Blockset Standalone";
                case InstallationSetKind.ControlDesk:
                case InstallationSetKind.COCKPIT:
                case InstallationSetKind.ControlDeskBasic:
                    return "ControlDesk";
                case InstallationSetKind.RealTimeTesting:
                    return "Real-Time Testing";
                // "torneTec Common" is also returned by a second group further down, so renaming
                // it means changing both places.
                case InstallationSetKind.CommonHIL:
                case InstallationSetKind.CommonXiL:
                    return "torneTec Common";
                case InstallationSetKind.VEOS:
                case InstallationSetKind.VEOSDeployment:
                    return "VEOS";
                case InstallationSetKind.AutomationDesk:
                case InstallationSetKind.AutomationDeskRuntime:
                    return "AutomationDesk";
                case InstallationSetKind.PythonExtensions:
                    return "torneTec Python Extensions";
                case InstallationSetKind.HILandXIL:
                    return "torneTec HIL API .NET and XIL API .NET";
                case InstallationSetKind.SYNECTBoardTests:
                case InstallationSetKind.SynBasics:
                case InstallationSetKind.SYNECTPlatformApps:
                case InstallationSetKind.HIL_UI:
                    return "SYNECT";
                // Second group mapped to "torneTec Common", kept apart from the CommonHIL and
                // CommonXiL cases above.
                case InstallationSetKind.PythonLibs:
                case InstallationSetKind.AutomationRelayServer:
                case InstallationSetKind.PythonBasics:
                case InstallationSetKind.XIL_API_Solution:
                case InstallationSetKind.NetSDKInfra:
                    return "torneTec Common";
                case InstallationSetKind.FirmwareManager:
                case InstallationSetKind.FirmwareManagerBasic:
                    return "torneTec Firmware Manager";
                case InstallationSetKind.Profiler:
                    return "Profiler";
                case InstallationSetKind.SensorSimulation:
                    return "Sensor Simulation";
                // Any kind not listed, including values added to the enum later, falls back to
                // "torneTec General" rather than throwing.
                default:
                    return "torneTec General";
            }
        }
    }
}
