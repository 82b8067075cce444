using System.Collections.Generic;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model.Trigger;

/// <summary>
/// Uses the variable mapping and the condition from NET API to match the trigger conditions of API for different products.
/// </summary>
public interface IConditionTriggerInfo : ITriggerInfo
{
    /// <summary>
    /// Condition text written against variable paths, which VariableMappings translates to API
    /// names.
    /// </summary>
    string Condition { get; }

    /// <summary>
    /// Only applies when TimeoutEnabled is true.
    /// </summary>
    double Timeout { get; }

    bool TimeoutEnabled { get; }

    /// <summary>
    /// From variable path to the API variable name.
    /// </summary>
    IDictionary<string, string> VariableMappings { get; }
}
