using System.Reflection;

[assembly: AssemblyTitle("FwManagerCmd")]
[assembly: AssemblyCopyright("Copyright (c) torneTec")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
