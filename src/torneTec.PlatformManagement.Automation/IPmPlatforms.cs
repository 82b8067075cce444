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
    /// Provides access to the collection of platforms maintained by Platform Manager.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("db40a7e5-02a6-48ea-b01e-ba4728d46b79"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmPlatformsInternal Interface")]
    public interface IPmPlatforms
    {
        #region Methods

        /// <summary>
        /// Creates a new platform of specified type and adds the new platform to the collection.
        /// </summary>
        /// <param name="PlatformType">The new platform type.</param>
        /// <returns>The new platform object that was added to the collection.</returns>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Creates a new platform of specified type and adds the new platform to the collection.")]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Add(PlatformType PlatformType);

        /// <summary>
        /// Creates a new platform of specified type with a custom name and adds the new platform to the collection.
        /// </summary>
        /// <param name="PlatformType">The new platform type.</param>
        /// <param name="PlatformName">The platform name.</param>
        /// <returns>The new platform object that was added to the collection.</returns>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Creates a new platform of specified type and adds the new platform to the collection.")]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object AddWithCustomName(PlatformType PlatformType, string PlatformName);

        /// <summary>
        /// Adds an existing platform to this platforms collection, e.g., a project-global platform,
        /// to the active experiment.
        /// </summary>
        /// <param name="Index">Index or the name of the added platform.</param>
        /// <returns>true, if platform exist.</returns>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Adds an existing platform to this platforms collection, e.g., a project-global platform, to the active experiment.")]
        bool AddExistingPlatform(object Index);

        /// <summary>
        /// Adds an existing platform to this platforms collection, e.g., a project-global platform,
        /// to the active experiment.
        /// </summary>
        /// <param name="Index">Index or the name of the added platform.</param>
        /// <returns>true, if platform exist.</returns>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Adds an existing platform to this platforms collection, e.g., a project-global platform, to the active experiment.")]
        bool AddProjectPlatform(object Index);

        /// <summary>
        /// Adds an existing platform with a custom name to this platforms collection.
        /// </summary>
        /// <param name="Index">Index or the name of the added platform.</param>
        /// <param name="PlatformName">The platform name.</param>
        /// <returns>true, if platform exist.</returns>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Returns true if platform exist.")]
        bool AddExistingWithCustomName(object Index, string PlatformName);

        /// <summary>
        /// Removes a platform from the collection.
        /// </summary>
        /// <param name="Index">Index or the name of the platform to remove.</param>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Removes a platform from the collection.")]
        void Remove(object Index);

        /// <summary>
        /// Remove all platforms from the collection.
        /// </summary>
        /// <returns> true when succeeded, otherwise false.</returns>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Remove all platforms from the collection.")]
        bool RemoveAll();

        /// <summary>
        /// Returns the platform from the collection specified by the index.
        /// </summary>
        /// <param name="Index">Index or the name of the platform to retrieve.</param>
        /// <returns>The platform.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Returns the platform from the collection specified by the index.")]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Item(object Index);

        /// <summary>
        /// Renames an existing platform/device.
        /// </summary>
        /// <param name="Index">Index or the name of the platform to rename.</param>
        /// <param name="NewPlatformName">The new platform name.</param>
        [MemberAccess("torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Renames an existing platform/device..")]
        void Rename(object Index, string NewPlatformName);

        /// <summary>
        /// Returns an enumerator for the platforms.
        /// </summary>
        /// <remarks> This method is called automatically when your client uses a for
        /// each statement and you do not call it explicitly.</remarks>
        /// <returns>An enumerator for the platforms.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("property _NewEnum")]
        IEnumerator GetEnumerator();

        #endregion Methods

        #region Properties

        /// <summary>
        /// Returns the number of platforms in the collection.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        int Count
        {
            [Description("Returns the number of platforms in the collection.")]
            get;
        }

        /// <summary>
        /// Checks whether a platform exists in the platforms collection.
        /// </summary>
        /// <param name="Index">Index or name of the platform to check existence for.</param>
        /// <returns>
        /// A value indicating whether an element with the specified string exists.
        /// </returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmPlatformsInternal))]
        [Description("Checks whether a platform exists in the platforms collection.")]
        bool Contains(object Index);

        #endregion Properties
    }
}
