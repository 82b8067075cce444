using System.Collections.Generic;
using torneTec.Common.XILAPIInterfaces.Enums;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

public interface IAPIInfo
{
    /// <summary>
    /// Maps each API call to the synchronization used for it, so calls absent from the map have no
    /// entry to look up.
    /// </summary>
    IReadOnlyDictionary<APICall, SynchronizationType> APICallConfiguration { get; }

    AutoRepeadBehavior AutoRepeadBehavior { get; }

    bool CheckAvailablePortTypes { get; }

    RelatedFileBehavior DefaultRelatedFileBehavior { get; }

    /// <summary>
    /// Spelling follows the member name as it stands; callers must use it unchanged.
    /// </summary>
    bool EnableClockFailerDetector { get; }

    string FileExtension { get; }

    string FileExtensionDialogFormat { get; }

    IMAPortIdentifier MAPortIdentifier { get; }

    /// <summary>
    /// Returns false if the value for this key was null for the last response from API. This means the API has still no value for this variable.
    /// In later cases the variable will return a value null but we made the last known value available in the API.
    /// </summary>
    bool ObserverIgnoreNullValue { get; }

    /// <summary>
    /// Returns whether the measurement file contains the variable group name.
    /// </summary>
    bool RasterContainsVariableGroupName { get; }

    /// <summary>
    /// Controls restart behaviour when a triggered capture has neither a start nor a stop trigger,
    /// both of which may be null.
    /// </summary>
    bool RestartIfNoStartOrStopTriggerDefined { get; }

    /// <summary>
    /// Implements the logic to implement variations of the Xil API.
    /// </summary>
    ISettings Settings { get; }

    /// <summary>
    /// Returns count value for when a synchronous call measureStop results in an error, when this value is reached the asynchronous call begins with the state measurementComplete.
    /// Only a positive value will lead to a check.
    /// </summary>
    int StopMeasurementErrorCount { get; }

    /// <summary>
    /// Format string used to name matrix sub-elements; it pairs with the vector format below.
    /// </summary>
    string SubElementMatrixFormat { get; }

    string SubElementVectorFormat { get; }

    bool SupportAvailableTasks { get; }

    bool Supported { get; }

    /// <summary>
    /// Returns the related file behaviors which the AP supports. The default value from the ap can be found in <see cref="RelatedFileBehavior"/>
    /// </summary>
    IList<RelatedFileBehavior> SupportedRelatedFileBehaviors { get; }

    /// <summary>
    /// Returns meta data support for measurement.
    /// </summary>
    bool SupportMetaData { get; }

    /// <summary>
    /// Returns related file support for sub element support in measurement
    /// </summary>
    bool SupportSubElementMeasurement { get; }

    /// <summary>
    /// Returns trigger support for measurement.
    /// </summary>
    bool SupportTrigger { get; }

    /// <summary>
    /// Kept beside Settings.EnableSynchronization, which decides per call whether sync calls run
    /// inside the lock.
    /// </summary>
    bool SynchronizeCalls { get; }

    string TestbenchManifestFolder { get; }

    bool UseVariableDescriptionFromOtherProductVersion { get; }

    /// <summary>
    /// Separator used when splitting or joining variable paths, so it must match the Path format of
    /// variables.
    /// </summary>
    string VariablePathSeperator { get; }

    string VariableSubString { get; }
}
