using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Common.Types.InterfaceGenerator;

namespace torneTec.PlatformManagement.Automation.Internal
{
	/// <summary>
	/// Interface providing access to a collection of properties.
	/// </summary>
	[ComVisible(false)]
	[Description("Interface providing access to a collection of properties.")]
	[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
		"IPmProperties",
		ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPmPropertiesInternal
	{
		/// <summary>
		/// Gets the number of the properties in the collection.
		/// </summary>
		int Count { [Description("Gets the number of the properties in the collection.")] get; }

		/// <summary>
		/// Gets an enumerator for the collection.
		/// </summary>
		[Description("Gets an enumerator for the collection.")]
		System.Collections.IEnumerator GetEnumerator();

		/// <summary>
		/// Returns a property according to the specified index or name.
		/// </summary>
		[Description("Returns a property according to the specified index or name.")]
		IPmProperty Item(object Index);

		/// <summary>
		/// Indicates whether the collection contains a property with the specified index or name.
		/// </summary>
		[Description("Indicates whether the collection contains a property with the specified index or name.")]
		bool Contains(object Index);
	}
}
