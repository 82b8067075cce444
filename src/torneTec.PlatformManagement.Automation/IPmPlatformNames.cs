using torneTec.Common.Types.InterfaceGenerator;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// The names collection of all platforms currently contained in the platforms collection.
    /// 
    /// You can retrieve a string collection of all platform names from the platforms managed
    /// by Platform Manager.
    /// 
    /// You cannot change the name of a certain platform instance. The collection observes
    /// changes of the platforms collection and updates itself automatically.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("c7c8019a-9e68-4fd7-8c4e-c9b4cb7b3243"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmSeekedPlatformsInternal Interface")]
    public interface IPmPlatformNames
    {
        /// <summary>
        /// Returns an enumerator for the platform names collection.
        /// </summary>
        /// <remarks> 
        /// This method is called automatically when your client uses a for each statement and
        /// you do not need to call it explicitly.
        /// </remarks>
        /// <returns>An iterator for the platform names collection.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformNamesInternal))]
        [Description("Returns an enumerator for the platform names collection.")]
        IEnumerator GetEnumerator();
        
        /// <summary>
        /// Returns the number of platform names in the collection.
        /// </summary>
        /// <remarks>
        /// You can call this method to determine how many platform names are currently
        /// available in the collection.
        /// </remarks>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformNamesInternal))]
        int Count
        {
            [Description("Returns the number of platform names in the collection.")]
            get;
        }

        /// <summary>
        /// Returns the platform name from the collection specified by the index.
        /// </summary>
        /// <param name="Index">The Platform number.</param>
        /// <returns>The platform name.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformNamesInternal))]
        [Description("Returns the platform name from the collection specified by the index.")]
        string Item(int Index);

        /// <summary>
        /// Checks whether a platform name exists in the platforms collection.
        /// </summary>
        /// <param name="Index">The string to check against.</param>
        /// <returns>
        /// True, if an element that is accessible by the specified string is in
        /// the collection, otherwise false.
        /// </returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformNamesInternal))]
        [Description("Checks whether a platform name exists in the platforms collection.")]
        bool Contains(object Index);
    }
}
