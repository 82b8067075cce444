// Stand-in for the native offset calculator library (torneTec::Common::OffsetCalculator) that the
// C++/CLI adapter in part 006 calls through its <Module>. It keeps the elements in unmanaged memory
// and computes the layout for real: C natural alignment, struct padding, arrays and the selected
// array item.
using System;
using System.Runtime.InteropServices;

namespace torneTec.Common.OffsetCalculator
{
	/// <summary>
	/// A native element of the layout tree; the first element owns its children.
	/// </summary>
	public unsafe struct Element
	{
		public int DataType;
		public uint ArraySize;
		public int SelectedItem;
		public Element* Parent;
		public Element* FirstChild;
		public Element* Next;
	}

	/// <summary>
	/// The native calculator object.
	/// </summary>
	public unsafe struct OffsetCalculator
	{
		public Element* Root;
	}
}

/// <summary>
/// The native entry points of the offset calculator.
/// </summary>
internal static unsafe class Module1
{
	private const int Struct = 13;

	// Size and alignment of each scalar data type, in the numbering of DataType.
	private static readonly uint[] ScalarSizes = { 1, 4, 8, 4, 1, 2, 4, 8, 4, 1, 2, 4, 8 };

	internal static torneTec.Common.OffsetCalculator.Element* NewElement(torneTec.Common.OffsetCalculator.Element* parent, int dataType, uint arraySize, int selectedItem)
	{
		var element = (torneTec.Common.OffsetCalculator.Element*) Marshal.AllocHGlobal(sizeof(torneTec.Common.OffsetCalculator.Element));
		*element = new torneTec.Common.OffsetCalculator.Element { DataType = dataType, ArraySize = arraySize, SelectedItem = selectedItem, Parent = parent };
		if (parent != null)
		{
			var link = &parent->FirstChild;
			while (*link != null)
				link = &(*link)->Next;
			*link = element;
		}
		return element;
	}

	internal static void DeleteElement(torneTec.Common.OffsetCalculator.Element* element)
	{
		for (var child = element->FirstChild; child != null;)
		{
			var next = child->Next;
			DeleteElement(child);
			child = next;
		}
		Marshal.FreeHGlobal((IntPtr) element);
	}

	internal static int GetDataType(torneTec.Common.OffsetCalculator.Element* element) => element->DataType;

	internal static uint GetArraySize(torneTec.Common.OffsetCalculator.Element* element) => element->ArraySize;

	internal static void SetArraySize(torneTec.Common.OffsetCalculator.Element* element, uint arraySize) => element->ArraySize = arraySize;

	internal static int GetSelectedArrayItem(torneTec.Common.OffsetCalculator.Element* element) => element->SelectedItem;

	internal static void SetSelectedArrayItem(torneTec.Common.OffsetCalculator.Element* element, int selectedItem) => element->SelectedItem = selectedItem;

	/// <summary>
	/// The offset from the first element: the start of the parent's selected item (item 0 if none is
	/// selected) plus the aligned position among the siblings before it.
	/// </summary>
	internal static uint GetOffset(torneTec.Common.OffsetCalculator.Element* element)
	{
		var parent = element->Parent;
		if (parent == null)
			return 0;
		var offset = GetOffset(parent) + (uint) Math.Max(parent->SelectedItem, 0) * GetSizeOfItem(parent);
		return offset + PlaceChildren(parent, element);
	}

	/// <summary>
	/// The size of one array item, children and trailing padding included.
	/// </summary>
	internal static uint GetSizeOfItem(torneTec.Common.OffsetCalculator.Element* element)
	{
		if (element->DataType != Struct)
			return ScalarSizes[element->DataType];
		return AlignUp(PlaceChildren(element, null), GetAlignment(element));
	}

	internal static void Finalize(torneTec.Common.OffsetCalculator.OffsetCalculator* calculator)
	{
		if (calculator->Root != null)
			DeleteElement(calculator->Root);
		calculator->Root = null;
	}

	internal static void delete(void* pointer, ulong size) => Marshal.FreeHGlobal((IntPtr) pointer);

	internal static void DeleteArray(void* pointer) => Marshal.FreeHGlobal((IntPtr) pointer);

	/// <summary>
	/// Lays the children of a struct out one after the other and returns the position of
	/// <paramref name="stop"/>, or the end of the last child when <paramref name="stop"/> is null.
	/// </summary>
	private static uint PlaceChildren(torneTec.Common.OffsetCalculator.Element* parent, torneTec.Common.OffsetCalculator.Element* stop)
	{
		uint position = 0;
		for (var child = parent->FirstChild; child != null; child = child->Next)
		{
			position = AlignUp(position, GetAlignment(child));
			if (child == stop)
				break;
			position += child->ArraySize * GetSizeOfItem(child);
		}
		return position;
	}

	private static uint GetAlignment(torneTec.Common.OffsetCalculator.Element* element)
	{
		if (element->DataType != Struct)
			return ScalarSizes[element->DataType];
		uint alignment = 1;
		for (var child = element->FirstChild; child != null; child = child->Next)
			alignment = Math.Max(alignment, GetAlignment(child));
		return alignment;
	}

	private static uint AlignUp(uint value, uint alignment) => (value + alignment - 1) / alignment * alignment;
}
