namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using System.CodeDom.Compiler;
    using System.Runtime.InteropServices;
    using System;
    
    /// <summary>IPmRealTimeApplicationPartsInternal Interface</summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [Guid("5a444e33-ec86-4151-87ca-5e77d9780756")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    [System.ComponentModel.Description("IPmRealTimeApplicationPartsInternal Interface")]
    public interface IPmApplicationParts
    {
        
        /// <summary>Returns True if an element that is accessible by the specified string is in the collection.</summary>
        [MethodOrigin(typeof(IPmRealTimeApplicationPartsInternal))]
        [System.ComponentModel.Description("Returns True if an element that is accessible by the specified string is in the collection.")]
        bool Contains(string RTAppName);
        
        /// <summary>Returns an enumerator for the realtime applications.</summary>
        [MethodOrigin(typeof(IPmRealTimeApplicationPartsInternal))]
        [System.ComponentModel.Description("Returns an enumerator for the realtime applications.")]
        System.Collections.IEnumerator GetEnumerator();

        /// <summary>Returns a real-time application from the collection.</summary>
        [MethodOrigin(typeof(IPmRealTimeApplicationPartsInternal))]
        [System.ComponentModel.Description("Returns a real-time application from the collection.")]
        IPmApplicationPart Item(object Index);
        
        /// <summary>Returns the number of real-time applications in the collection.</summary>
        [MethodOrigin(typeof(IPmRealTimeApplicationPartsInternal))]
        int Count { [System.ComponentModel.Description("Returns the number of real-time applications in the collection.")] get; }
    }
}
