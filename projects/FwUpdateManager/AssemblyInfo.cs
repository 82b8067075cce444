using System.Reflection;

[assembly: AssemblyTitle("FwUpdateManager")]
[assembly: AssemblyCopyright("Copyright (c) torneTec")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
