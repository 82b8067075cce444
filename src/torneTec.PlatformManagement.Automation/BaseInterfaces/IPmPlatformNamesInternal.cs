using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using torneTec.Common.Types.InterfaceGenerator;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation.BaseInterfaces
{
    /// <summary>
    /// IPmSeekedPlatformsInternal Interface
    /// </summary>
    [ComVisible(false)]
    [Description("IPmSeekedPlatformsInternal Interface")]
    [InterfaceDeclaration("torneTec.PlatformManagement.Automation",
                          "IPmPlatformNames",
                           ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPmPlatformNamesInternal
    {
        /// <summary>
        /// Returns the number of platform names in the collection.
        /// </summary>
        int Count
        {
            // Count is the number of names that Item accepts.
            [Description("Returns the number of platform names in the collection.")]
            get;
        }

        /// <summary>
        /// Returns an enumerator for the platform names collection.
        /// </summary>
        [Description("Returns an enumerator for the platform names collection.")]
        IEnumerator GetEnumerator();

        /// <summary>
        /// Returns the platform name from the collection specified by the index.
        /// </summary>
        [Description("Returns the platform name from the collection specified by the index.")]
        string Item(int Index);


        /// <summary>
        /// Checks whether a platform name exists in the platforms collection.
        /// </summary>
        [Description("Checks whether a platform name exists in the platforms collection.")]
        bool Contains(object Index);
    }
}
