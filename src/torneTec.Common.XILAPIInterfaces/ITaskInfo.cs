/*
 * Describes a task by ID, name, rate and two flags: hardware polling and time-based.
 */
namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

public interface ITaskInfo
{
    int ID { get; }

    bool IsHardwarePolling { get; }

    bool IsTimeBased { get; }

    string Name { get; }

    double Rate { get; }
}
