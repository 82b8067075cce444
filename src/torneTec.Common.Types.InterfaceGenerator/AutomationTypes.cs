using System;

namespace torneTec.Common.Types.Automation
{
    /// <summary>
    /// The versions of the automation interface that a client may ask for.
    /// </summary>
    public enum AutomationAPIVersion
    {
        APIVersion1 = 1,

        APIVersion2,
    }

    /// <summary>
    /// The permission that an automation member needs.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class MemberAccessAttribute : Attribute
    {
        public MemberAccessAttribute(string permission)
        {
            Permission = permission;
        }

        public string Permission { get; }
    }
}
