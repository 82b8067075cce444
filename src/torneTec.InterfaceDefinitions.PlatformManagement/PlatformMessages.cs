using System;
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// The families of platforms whose messages a message adaptor collects.
    /// </summary>
    public enum PlatformFamily
    {
        DS1401,
        VEOS,
        SmartPlatform
    }

    /// <summary>
    /// The severity of a platform message, from the least to the most severe.
    /// </summary>
    public enum MessageErrorClass
    {
        Debug,
        Informational,
        ConnectorInformation,
        Warning,
        ConnectorWarning,
        Error,
        ConnectorError,
        HardwareError,
        InternalError,
        Critical
    }

    /// <summary>
    /// How a platform message is shown.
    /// </summary>
    public enum MessageDisplayMode
    {
        None,
        Silent,
        Store,
        Show,
        ShowAndStore,
        Popup,
        ListViewOnly
    }

    /// <summary>
    /// Which platform a message belongs to, and how the adaptor of its family reaches it.
    /// </summary>
    public interface IMessagePlatformInfo
    {
        PlatformFamily Family { get; }

        /// <summary>The address of the platform for its adaptor: a board index, an IP address, ...</summary>
        string ConnectionInfo { get; }

        /// <summary>The interface the platform is connected by ("bus", "net").</summary>
        string InterfaceTypeInfo { get; }

        string MessageAlias { get; }

        string PlatformName { get; }

        string PlatformType { get; }
    }

    /// <summary>
    /// A message that a platform sent, with its nested messages.
    /// </summary>
    public interface IPlatformMessage
    {
        IMessagePlatformInfo PlatformInfo { get; }

        MessageErrorClass ErrorClass { get; }

        MessageDisplayMode DisplayMode { get; }

        int MainModuleNumber { get; }

        int SubModuleNumber { get; }

        int MessageId { get; }

        string MessageText { get; }

        IList<object> ParameterList { get; }

        Guid Tag { get; }

        IEnumerable<IPlatformMessage> Children { get; }
    }

    /// <summary>
    /// The settings of a message adaptor.
    /// </summary>
    public interface IMessageAdaptorConfiguration
    {
        /// <summary>The milliseconds between two pollings of the platforms; not above zero: no polling.</summary>
        int PollingInterval { get; set; }
    }

    /// <summary>
    /// The adaptor of the Clib boards, whose message counter can be reset.
    /// </summary>
    public interface IClibMessageAdaptor
    {
        void ResetMessageCounter(Guid platformId);
    }
}
