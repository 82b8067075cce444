using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.Types.InterfaceGenerator
{
    /// <summary>
    /// Names the internal interface that a member of a generated automation interface comes from.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class MethodOriginAttribute : Attribute
    {
        public MethodOriginAttribute(Type origin)
        {
            Origin = origin;
        }

        public Type Origin { get; }
    }

    /// <summary>
    /// Names the automation interface that the generator makes of an internal interface.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class InterfaceDeclarationAttribute : Attribute
    {
        public InterfaceDeclarationAttribute(string nameSpace, string name, ComInterfaceType interfaceType)
        {
            NameSpace = nameSpace;
            Name = name;
            InterfaceType = interfaceType;
        }

        public string NameSpace { get; }

        public string Name { get; }

        public ComInterfaceType InterfaceType { get; }
    }

    /// <summary>
    /// The interfaces, by name, that a generated interface derives from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class BaseInterfacesAttribute : Attribute
    {
        public BaseInterfacesAttribute(params string[] baseInterfaces)
        {
            BaseInterfaces = baseInterfaces;
        }

        public string[] BaseInterfaces { get; }
    }

    /// <summary>
    /// Which members of an interface a permission guards.
    /// </summary>
    public enum AccessMemberType
    {
        Constructor,
        permConfigAllowed
    }

    /// <summary>
    /// The permission that the members of a kind of an interface need.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class InterfaceAccessAttribute : Attribute
    {
        public InterfaceAccessAttribute(AccessMemberType memberType, string permission)
        {
            MemberType = memberType;
            Permission = permission;
        }

        public AccessMemberType MemberType { get; }

        public string Permission { get; }
    }

    /// <summary>
    /// The COM source interface whose events an interface raises.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class AutomationEventSourceAttribute : Attribute
    {
        public AutomationEventSourceAttribute(Type eventSource)
        {
            EventSource = eventSource;
        }

        public Type EventSource { get; }
    }
}
