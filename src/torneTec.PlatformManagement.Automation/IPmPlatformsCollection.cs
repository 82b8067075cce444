using torneTec.Common.Types.Automation;
using torneTec.Common.Types.InterfaceGenerator;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Provides access to an collection for referenced seeked platforms. Via this interface you can
    /// access the seeked platforms from seeked platform collection
    /// of current instance of Platform Manager.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("99308d09-d684-400b-83a3-e0fb82fcfea4"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmPlatformsCollectionInternal Interface")]
    public interface IPmPlatformsCollection
    {
        /// <summary>
        /// Returns an enumerator for the collection of platforms maintained by Platform Manager.
        /// </summary>
        /// <remarks> This method is called automatically when your client uses a for
        /// each statement and you do not need to call it explicitly.
        /// </remarks>
        /// <returns>An enumerator for the collection of platforms maintained by Platform Manager.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformsCollectionInternal))]
        [Description("property _NewEnum")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// Returns the number of seeked platforms in the collection.
        /// </summary>
        /// <remarks>
        /// Returns the number of seeked platforms currently available in the collection maintained
        /// by Platform Manager.
        /// </remarks>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformsCollectionInternal))]
        int Count { [Description("Returns the number of platforms in the collection.")] get; }

        /// <summary>
        /// Returns the platform from the collection specified by the index.
        /// </summary>
        /// <param name="Index">Index or the name of the member to retrieve.</param>
        /// <returns>The platform.</returns>
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformsCollectionInternal))]
        [Description("Returns the platform from the collection specified by the index.")]
        object Item(object Index);

        /// <summary>
        /// Checks whether a platform exists in the platforms collection.
        /// </summary>
        /// <returns>
        /// A value indicating whether an element with the specified string exists.
        /// </returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformsCollectionInternal))]
        [Description("Checks whether a platform exists in the platforms collection.")]
        bool Contains(object Index);
    }

    /// <summary>
    /// Extends the platforms collection by renaming of platforms.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "2.2.0.10")]
    [ComVisible(true), Guid("4f6cfcfa-4d97-4d30-adfa-eaf12faa262d"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmPlatformsSmartExtensionInternal Interface")]
    public interface IPmPlatformsCollectionExtension
    {
        /// <summary>
        /// Renames an existing platform/device.
        /// </summary>
        /// <param name="Index">Index or the name of the platform to rename.</param>
        /// <param name="NewPlatformName">The new platform name.</param>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmExperimentPlatformsCollectionInternal))]
        [Description("Renames an existing platform/device..")]
        void Rename(object Index, string NewPlatformName);
    }

    /// <summary>
    /// Provides access to a collection which contains processing unit registration infos.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("0FD3533E-B32D-4002-B023-81E253B69887"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmProcessingUnitRegisterInfos Interface")]
    public interface IPmProcessingUnitRegisterInfos
    {
        /// <summary>
        /// Returns an enumerator for the collection of registration infos.
        /// </summary>
        /// <remarks> This method is called automatically when your client uses a for
        /// each statement and you do not need to call it explicitly.
        /// </remarks>
        /// <returns>An enumerator for the collection of registration infos.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessingUnitRegisterInfosInternal))]
        [Description("property _NewEnum")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// Returns the number of members in the collection.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessingUnitRegisterInfosInternal))]
        int Count { [Description("Returns the number of members in the collection.")] get; }

        /// <summary>
        /// Returns the registration info from the collection specified by the index.
        /// </summary>
        /// <param name="Index">The index of the registration info.</param>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessingUnitRegisterInfosInternal))]
        [Description("Returns the registration info from the collection specified by the index.")]
        IPmProcessingUnitRegisterInfo Item(int Index);

        /// <summary>
        /// Creates a new registration info, adds it to the collection and returns it.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessingUnitRegisterInfosInternal))]
        [Description("Creates a new registration info, adds it to the collection and returns it.")]
        IPmProcessingUnitRegisterInfo Add();
    }

    /// <summary>
    /// Provides access to an collection for names of all processorboards of a platform.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("D0EA4586-9003-47E5-8B3A-4EB2798A52C8"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmProcessorNamesInternal Interface")]
    public interface IPmProcessorNames
    {
        /// <summary>
        /// Returns an enumerator for the processorboards.
        /// </summary>
        /// <remarks> 
        /// This method is called automatically when your client uses a for each statement and
        /// you do not need to call it explicitly.
        /// </remarks>
        /// <returns>An iterator for the processorboards.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessorNamesInternal))]
        [Description("Returns an enumerator for the processorboards.")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// Returns the number of processorboards in the collection.
        /// </summary>
        /// <remarks>
        /// You can call this method to determine how many processorboards are currently
        /// available in the collection.
        /// </remarks>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessorNamesInternal))]
        int Count
        {
            [Description("Returns the number of processorboards in the collection.")]
            get;
        }

        /// <summary>
        /// Returns a processorboards from the collection.
        /// </summary>
        /// <param name="Index">Index or the name of the processorboard.</param>
        /// <returns>The processorboard object.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessorNamesInternal))]
        [Description("Returns a processorboards from the collection.")]
        IPmProcessorName Item(object Index);

        /// <summary>
        /// Returns True if an element that is accessible by the specified string is in the collection.
        /// </summary>
        /// <param name="Index">The string to check against.</param>
        /// <returns>True, if an element that is accessible by the specified string is in
        /// the collection, otherwise false.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessorNamesInternal))]
        [Description("Returns True if an element that is accessible by the specified string is in the collection.")]
        bool Contains(object Index);
    }
}
