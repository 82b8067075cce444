// Interfaces that the generated automation interfaces name only in [MethodOrigin(typeof(...))]:
// the internal interfaces that their members come from. Empty markers; nothing implements them.

namespace torneTec.PlatformManagement.Automation.Internal
{
    /// <summary>
    /// Being empty, each marker can be named in typeof but gives no members to the interfaces that
    /// name it. Renaming one stops every attribute that names it from building.
    /// </summary>
    public interface IPmBoardDetailsBase
    {
    }

    public interface IPmBaseIOPlatform
    {
    }

    public interface IPmBasePlatform
    {
    }

    public interface IPmUnitInternal
    {
    }

    public interface IPmXILAPIMAPortInternal
    {
    }

    public interface IPmVEOSApplicationInternal
    {
    }

    public interface IPmSCALEXIOSoftwareInformationInternal
    {
    }

    public interface IPmSeekedPlatformsInternal
    {
    }

    public interface IPmControllableRealTimeApplicationInternal
    {
    }

    public interface IPmCalibrationPlatformTransportLayerLoggingInternal
    {
    }

    public interface IPmCalibrationPlatformProtocolLoggingInternal
    {
    }

    public interface IPmCalibrationPlatformGeneralSettingsInternal
    {
    }

    public interface IPmVEOSSimulationTimeOptionsInternal
    {
    }

    /// <summary>
    /// typeof binds to the full name, so moving a marker to another namespace has the same effect
    /// as renaming it.
    /// </summary>
    public interface IPmVariableDescriptionSupportingPlatform
    {
    }

    public interface IPmXILAPIMAPortImplementationInternal
    {
    }

    public interface IPmXILAPIMAPortImplementationsInternal
    {
    }

    public interface IPmVEOSIdentificationInformationInternal
    {
    }

    public interface IPmUnitsInternal
    {
    }

    public interface IPmXILAPIMAPortRegisterInfoInternal
    {
    }

    public interface IPmVEOSPlatformConnectionSettingsInternal
    {
    }

    public interface IPmStartOnlineCalibrationBehaviorSettings
    {
    }

    public interface IPmAdvancedControllableRealTimeApplicationSupportingPlatform
    {
    }

    public interface IPmSimpleFlightRecorderSupportingPlatform
    {
    }

    /// <summary>
    /// This ends the first group, the markers in the Internal namespace.
    /// </summary>
    public interface IPmApplicationPartInternal
    {
    }
}

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// These are the same kind of empty marker, in a second namespace. A typeof naming one of these
    /// has to reach this namespace, not the Internal one.
    /// </summary>
    public interface IPmRegisterInfoName
    {
    }

    public interface IPmRackNameOwningHardwareElement
    {
    }

    public interface IPmPlatformsCollectionInternal
    {
    }

    public interface IPmProcessorNamesInternal
    {
    }

    public interface IPmProcessingUnitRegisterInfosInternal
    {
    }

    public interface IPmPlatformProcessorNamesInternal
    {
    }

    public interface IPmProcessorNameInternal
    {
    }

    public interface IPmRegisterInfoIPAddress
    {
    }

    public interface IPmRecentPlatformConfigurationInternal
    {
    }

    public interface IPmRecentHardwareItemInternal
    {
    }

    public interface IPmRecentHardwareItemCollectionInternal
    {
    }

    /// <summary>
    /// This ends the second group, the BaseInterfaces markers.
    /// </summary>
    public interface IPmRegisterInfosInternal
    {
    }
}

namespace torneTec.PlatformManagement.Automation.BaseTypes
{
    /// <summary>
    /// This is the third group. IPmSimpleBasePlatform and IPmSimpleBasePlatform2 are separate types
    /// with no link between them, and each is named on its own.
    /// </summary>
    public interface IPmSimpleBasePlatform
    {
    }

    public interface IPmSimpleBaseSmartPlatform
    {
    }

    public interface IPmSimpleBasePlatform2
    {
    }
}
