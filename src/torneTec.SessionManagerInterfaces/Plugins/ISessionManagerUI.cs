using System.Collections.Generic;

namespace torneTec.SessionManagerInterfaces.Plugins
{
    /// <summary>
    /// An installation set that brings its own configuration editors, shown as tabs of the installation manager.
    /// </summary>
    public interface ISessionManagerUI
    {
        IEnumerable<ICustomConfigurator> CustomConfigurations { get; }
    }

    /// <summary>
    /// A configuration editor of an installation set; the installation manager shows it when it is a user control.
    /// </summary>
    public interface ICustomConfigurator
    {
        string DisplayName { get; }
    }
}
