using System.Collections.Generic;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

/// <summary>
/// A port configuration file and the files that belong to it.
/// </summary>
public interface IAPIConfigurationInfo
{
    string FileName { get; }

    IList<string> Files { get; }

    string FullPath { get; }

    string SourcePath { get; }
}
