using System;
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    public class ConnectionEventArgs : EventArgs
    {
        public bool RebootDetected { get; set; }
    }

    /// <summary>
    /// A platform that tells when its connection comes and goes.
    /// </summary>
    public interface IConnectionEvents
    {
        event EventHandler<EventArgs> PlatformConnected;

        event EventHandler<EventArgs> PlatformDisconnected;
    }

    /// <summary>
    /// A platform that tells when it is plugged, unplugged or rebooted.
    /// </summary>
    public interface IConnectionEvents2
    {
        event EventHandler<EventArgs> PlatformPlugged;

        event EventHandler<EventArgs> PlatformUnplugged;

        event EventHandler<EventArgs> PlatformRebooted;
    }

    public class RefreshInterfaceConnectionEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The feature "RefreshInterfaceConnectionProvider": tells when the interface connections were refreshed.
    /// </summary>
    public interface IRefreshInterfaceConnectionProvider
    {
        event EventHandler<RefreshInterfaceConnectionEventArgs> InterfaceConnectionsRefreshed;
    }

    /// <summary>
    /// A real-time application that was loaded, started, stopped or unloaded on a platform.
    /// </summary>
    public class RTPEventArgs : EventArgs
    {
        public RTPEventArgs()
        {
        }

        public RTPEventArgs(string applicationName, string applicationFullPath, DateTime buildDateTime, bool loadedToFlash, IEnumerable<string> applicationParts = null)
        {
            ApplicationName = applicationName;
            ApplicationFullPath = applicationFullPath;
            BuildDateTime = buildDateTime;
            LoadedToFlash = loadedToFlash;
            ApplicationParts = applicationParts;
        }

        public string ApplicationName { get; }

        public string ApplicationFullPath { get; }

        public DateTime BuildDateTime { get; }

        public bool LoadedToFlash { get; }

        public IEnumerable<string> ApplicationParts { get; }
    }

    /// <summary>
    /// An automation facade over a platform.
    /// </summary>
    public interface IPlatformFacadeBase
    {
        IPlatformObject OwnerPlatform { get; }
    }
}
