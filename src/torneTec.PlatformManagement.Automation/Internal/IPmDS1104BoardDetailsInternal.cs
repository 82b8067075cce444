/*
 * Reports DS1104 board details as read-only values. Processor type and board version are strings,
 * the master and slave processor states use ProcessorState, the two frequencies are doubles and
 * the serial number is an int. Unlike the DS1005 and DS1006 details, the attribute lists no base
 * interface.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1104BoardDetails", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.ComponentModel.Description("IPmDS1104BoardDetailsInternal Interface")]
    public interface IPmDS1104BoardDetailsInternal
    {
        string ProcessorType
        { [System.ComponentModel.Description("Returns the processor type of the hardware.")] get; }

        ProcessorState ProcessorState
        { [System.ComponentModel.Description("Returns the processor state of the hardware.")] get; }

        ProcessorState SlaveProcessorState
        { [System.ComponentModel.Description("Returns the slave processor state of the hardware.")] get; }

        double ProcessorFrequency
        { [System.ComponentModel.Description("Returns the processor frequency of the hardware.")] get; }

        /// <summary>
        /// Held as a 32-bit int, so a serial number above 2147483647 cannot be represented here.
        /// </summary>
        int SerialNumber
        { [System.ComponentModel.Description("Returns the serial number of the hardware.")] get; }

        string BoardVersion
        { [System.ComponentModel.Description("Returns the board version of the hardware.")] get; }

        double BusFrequency
        { [System.ComponentModel.Description("Returns the bus frequency of the hardware.")] get; }
    }
}
