using System.Collections.Generic;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// An application extension installed into an installation set.
    /// </summary>
    public interface IAppExtension
    {
        string UniqueName { get; }

        string DisplayName { get; }

        string Description { get; }

        string Version { get; }

        string RootPath { get; }

        bool Hidden { get; }

        IEnumerable<IAppExtensionApplication> Applications { get; }
    }
}
