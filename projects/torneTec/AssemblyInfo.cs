using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("torneTec")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("torneTec.Tests")]
[assembly: InternalsVisibleTo("RFAMCConfigurator")]
[assembly: InternalsVisibleTo("HelpSearchHost")]
[assembly: InternalsVisibleTo("A2lAddressReplacer")]
[assembly: InternalsVisibleTo("RepairPlugins")]
[assembly: InternalsVisibleTo("ProtectionOnlyUtility")]
[assembly: InternalsVisibleTo("Bootstrapper")]
[assembly: InternalsVisibleTo("CmdLoader")]
[assembly: InternalsVisibleTo("PmAutomationClient")]
