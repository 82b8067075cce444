using System;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// Marks a message adaptor that the dispatcher creates for the platforms of a family.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class MessageAdaptorDecoratorAttribute : Attribute
    {
        public MessageAdaptorDecoratorAttribute(PlatformFamily family)
        {
            Family = family;
        }

        public PlatformFamily Family { get; }
    }
}
