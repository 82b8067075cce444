using System.Reflection;

[assembly: AssemblyTitle("A2lAddressReplacer")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("torneTec.Tests")]
