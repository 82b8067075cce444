using System.IO;
using System.Reflection;

namespace torneTec.SessionManagerGUI
{
  /// <summary>
  /// The installation manager's folders: its binaries (where it runs from) and the licence utilities beside them.
  /// </summary>
  internal class PathProvider
  {
    internal string AppDirBin { get; private set; }

    internal string AppDirLicUtil { get; private set; }

    internal void Initialize()
    {
      this.AppDirBin = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      this.AppDirLicUtil = Path.Combine(Path.GetDirectoryName(this.AppDirBin) ?? this.AppDirBin, "LicUtil");
    }
  }
}
