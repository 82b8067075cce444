using torneTec.Common.Types.InterfaceGenerator;
using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Provides access to the name of a processor board.
    /// </summary>
    [GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
    [ComVisible(true), Guid("67E90783-0BE7-48F6-8F74-E59EACC27EB9"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Description("IPmProcessorNameInternal Interface")]
    public interface IPmProcessorName
    {
        /// <summary>
        /// Name of the processor board.
        /// </summary>
        [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmProcessorNameInternal))]
        string Name 
        { 
            get;
            set;
        }
    }
}
