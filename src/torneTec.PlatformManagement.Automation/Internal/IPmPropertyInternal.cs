using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Types.InterfaceGenerator;

namespace torneTec.PlatformManagement.Automation.Internal
{
	/// <summary>
	/// Interface providing methods to get or set the primitive data type 
	/// value of a property.
	/// </summary>
	[ComVisible(false)]
	[Description("Interface providing methods to get or set the primitive data type value of a property.")]
	[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
		"IPmProperty",
		ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmPropertyInternal
	{
		/// <summary>
		/// Returns the property name.
		/// </summary>
		string Name { [Description("Returns the property name.")] get;}

		/// <summary>
		/// Returns true if the property value is read only, otherwise false.
		/// </summary>
		bool IsReadOnly { [Description("Returns true if the property value is read only, otherwise false.")] get;}

		/// <summary>
		/// Returns the property value.
		/// </summary>
		object Value { [Description("Returns the property value.")] get; [Description("Sets the property value.")] set; }

		/// <summary>
		/// Returns the type of the property value.
		/// </summary>
		string Type { [Description("Returns the type of the property value.")] get;}
	}
}
