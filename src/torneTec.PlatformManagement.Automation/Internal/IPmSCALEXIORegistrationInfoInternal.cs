/*
 * Declares, through its attributes, the IPmSCALEXIORegistrationInfo dispatch interface, which is
 * itself hidden from COM. It builds on the register-info base and name interfaces and adds one
 * read-only IPmProcessingUnitRegisterInfos collection.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
		using torneTec.Common.Types.InterfaceGenerator;
		using System.ComponentModel;

		/// <summary> IPmSCALEXIORegistrationInfoInternal Interface </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmSCALEXIORegistrationInfo",
			System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
		[BaseInterfaces(
			"IPmRegisterInfoBase",
			"IPmRegisterInfoName")]

		[Description("IPmSCALEXIORegistrationInfoInternal Interface")]
		public interface IPmSCALEXIORegistrationInfoInternal
		{
			/// <summary>
			/// Only a getter is declared, so the collection reference cannot be replaced through
			/// this interface.
			/// </summary>
			PlatformManagement.Automation.IPmProcessingUnitRegisterInfos RegistrationInfos { get; }

		}
}
