using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// The platform info that a platform hands to <see cref="MessageDispatcher.SubscribePlatform"/>.
    /// The constants name the family that an adaptor serves, in its
    /// <see cref="MessageAdaptorDecoratorAttribute"/>.
    /// </summary>
    public class MessagePlatformInfo : IMessagePlatformInfo
    {
        public const PlatformFamily ClibPlatformInfo = PlatformFamily.DS1401;

        public const PlatformFamily VeosPlatformInfo = PlatformFamily.VEOS;

        public const PlatformFamily SmartPlatformInfo = PlatformFamily.SmartPlatform;

        public PlatformFamily Family { get; set; }

        public string ConnectionInfo { get; set; }

        public string InterfaceTypeInfo { get; set; }

        public string MessageAlias { get; set; }

        public string PlatformName { get; set; }

        public string PlatformType { get; set; }
    }
}
