/*
 * Extension methods that turn an installation kind into a product family caption and read admin
 * and visibility flags from interface values. The flag methods check whether the value is the
 * concrete SessionManager type and read its property; for any other implementation, or null, they
 * return false. The caption switch groups several kinds under one caption, so a caption does not
 * identify a single kind.
 */
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManagerGUI.Utils
{
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Maps each installation kind to a product family caption. Several kinds share one
        /// caption, and any kind not listed falls back to "torneTec General".
        /// </summary>
        internal static string ToDisplayString(this InstallationSetKind value)
        {
            switch (value)
            {
                // General maps to "torneTec Development", not to the "torneTec General" caption of
                // the default branch.
                case InstallationSetKind.General:
                    {
                        return "torneTec Development";
                    }
                case InstallationSetKind.Execution:
                    {
                        return "torneTec Application";
                    }
                case InstallationSetKind.Release:
                    {
                        return "torneTec Release";
                    }
                case InstallationSetKind.HostTarget:
                    {
                        return "RCP and HIL";
                    }
                case InstallationSetKind.TLProductFamily:
                    {
                        return "TargetLink";
                    }
                case InstallationSetKind.ModelCompare:
                    {
                        return "Model Compare";
                    }
                case InstallationSetKind.SDProductFamily:
                    {
                        return "SystemDesk";
                    }
                case InstallationSetKind.TLBlocksetStandalone:
                    {
                        return "TargetLink Blockset Standalone";
                    }
                // ControlDesk, IOProducts and HardwareDevices all show as ControlDesk.
                case InstallationSetKind.ControlDesk:
                case InstallationSetKind.IOProducts:
                case InstallationSetKind.HardwareDevices:
                    {
                        return "ControlDesk";
                    }
                case InstallationSetKind.RTT:
                    {
                        return "Real-Time Testing";
                    }
                // These kinds share the "torneTec Common" caption with the group below.
                case InstallationSetKind.SCALEXIO:
                case InstallationSetKind.ConfigurationSuite:
                    {
                        return "torneTec Common";
                    }
                case InstallationSetKind.VEOS:
                case InstallationSetKind.VEOSRte:
                    {
                        return "VEOS";
                    }
                // VariantBuilder is shown under the AutomationDesk caption.
                case InstallationSetKind.AutomationDesk:
                case InstallationSetKind.VariantBuilder:
                    {
                        return "AutomationDesk";
                    }
                case InstallationSetKind.PythonModule:
                    {
                        return "torneTec Python Extensions";
                    }
                case InstallationSetKind.WebServices:
                    {
                        return "torneTec HIL API .NET and XIL API .NET";
                    }
                case InstallationSetKind.Synect:
                case InstallationSetKind.SynectTools:
                case InstallationSetKind.SynectEditor:
                    {
                        return "SYNECT";
                    }
                // Together with SCALEXIO and ConfigurationSuite, these five kinds make seven that
                // show as "torneTec Common".
                case InstallationSetKind.Appconv:
                case InstallationSetKind.REC:
                case InstallationSetKind.SDK:
                case InstallationSetKind.Package:
                case InstallationSetKind.CaseManagement:
                    {
                        return "torneTec Common";
                    }
                // FmuManager and InstrumentationSuite both show as "torneTec Firmware Manager".
                case InstallationSetKind.FmuManager:
                case InstallationSetKind.InstrumentationSuite:
                    {
                        return "torneTec Firmware Manager";
                    }
                case InstallationSetKind.Profiler:
                    {
                        return "Profiler";
                    }
                default:
                    // Reached by any kind without a case, including values outside the declared
                    // members, since a C# enum can hold any value of its underlying type.
                    return "torneTec General";
            }
        }

        /// <summary>
        /// Hidden exists only on the concrete Product class, so an IProduct of another type, or
        /// null, counts as not hidden.
        /// </summary>
        internal static bool Hidden(this IProduct value)
        {
            bool retVal = false;
            SessionManager.Product product = value as Product;
            if (product != null)
            {
                retVal = product.Hidden;
            }
            return retVal;
        }

        /// <summary>
        /// Reads ActivationRequiresAdmin from the concrete InstallationSet; any other
        /// IInstallationSet implementation, or null, yields false.
        /// </summary>
        internal static bool ActivationRequiresAdmin(this IInstallationSet value)
        {
            bool retVal = false;
            var installationSet = value as InstallationSet;
            if (installationSet != null)
            {
                retVal = installationSet.ActivationRequiresAdmin;
            }
            return retVal;
        }

        /// <summary>
        /// Same pattern as ActivationRequiresAdmin, for the restore flag; false when the value is
        /// not an InstallationSet.
        /// </summary>
        internal static bool RestoreRequiresAdmin(this IInstallationSet value)
        {
            bool retVal = false;
            var installationSet = value as InstallationSet;
            if (installationSet != null)
            {
                retVal = installationSet.RestoreRequiresAdmin;
            }
            return retVal;
        }
    }
}
