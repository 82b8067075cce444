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
    /// Provides access to an collection for names of all processorboards of a platform.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("7d15ab74-f806-4853-a707-34caf088ae65"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmPlatformProcessorNamesInternal Interface")]
    public interface IPmPlatformProcessorNames
    {
        /// <summary>
        /// Returns an enumerator for the processorboards.
        /// </summary>
        /// <remarks> 
        /// This method is called automatically when your client uses a for each statement and
        /// you do not need to call it explicitly.
        /// </remarks>
        /// <returns>An iterator for the processorboards.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformProcessorNamesInternal))]
        [Description("Returns an enumerator for the processorboards.")]
        IEnumerator GetEnumerator();
        
        /// <summary>
        /// Returns the number of processorboards in the collection.
        /// </summary>
        /// <remarks>
        /// You can call this method to determine how many processorboards are currently
        /// available in the collection.
        /// </remarks>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformProcessorNamesInternal))]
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
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformProcessorNamesInternal))]
        [Description("Returns a processorboards from the collection.")]
        IPmProcessorNames Item(object Index);

        /// <summary>
        /// Returns True if an element that is accessible by the specified string is in the collection.
        /// </summary>
        /// <param name="Index">The string to check against.</param>
        /// <returns>True, if an element that is accessible by the specified string is in
        /// the collection, otherwise false.</returns>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmPlatformProcessorNamesInternal))]
        [Description("Returns True if an element that is accessible by the specified string is in the collection.")]
        bool Contains(object Index);
    }
}
