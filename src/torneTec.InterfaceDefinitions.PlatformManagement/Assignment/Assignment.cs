using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Assignment
{
    /// <summary>
    /// A named value that tells which platform an assignment wants (implementation, version, ...).
    /// </summary>
    public interface IAssignmentProperty
    {
        string Name { get; }

        object Value { get; }
    }

    /// <summary>
    /// How a platform is to be assigned, with the properties that the platform must match.
    /// </summary>
    public interface IAssignmentInfo : IEnumerable<IAssignmentProperty>
    {
        AssignmentMode Mode { get; }
    }

    /// <summary>
    /// An object (an experiment's extension) that is assigned to a platform through a seeker.
    /// </summary>
    public interface IPlatformAssignment2 : IPlatformObject
    {
        IAssignmentInfo AssignmentInfo { get; }

        void SetAssignedPlatform(IPlatformObject platform);
    }

    /// <summary>
    /// A seeker that assigns platforms of its type to extensions.
    /// </summary>
    public interface IPlatformAssignmentSeeker
    {
        IPlatformObject ApplyPlatformAssignment(IAssignmentInfo oldAssignmentInfo, IPlatformObject platform);
    }
}
