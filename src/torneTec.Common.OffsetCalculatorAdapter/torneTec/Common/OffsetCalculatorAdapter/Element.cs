using System;
using System.Collections.Generic;

namespace torneTec.Common.OffsetCalculatorAdapter
{
	/// <summary>
	/// Represents the memory layout of a  data element
	/// </summary>
	/// <remarks>
	/// The <c>Element</c> class represents the main entry point to the memory layout description.
	/// </remarks>
	public partial class Element : IDisposable
	{
		/// <summary>
		/// Native element owned by this wrapper; all property accessors read and write through it,
		/// so it must stay valid until disposal.
		/// </summary>
		private unsafe torneTec.Common.OffsetCalculator.Element* _pElement;
		/// <summary>
		/// Managed mirror of the child elements, exposed read-only through Children.
		/// </summary>
		private readonly List<Element> _children;
		private Element _parent;

		/// <summary>
		/// Constructs an <c>Element</c> instance with the given data type and array size.
		/// </summary>
		/// <param name="dataType">The data type of the data element</param>
		/// <param name="arraySize">The array size of the data element. If the data element is no array, the array size is 1.</param>
		public Element(DataType dataType, uint arraySize)
			: this(dataType, arraySize, -1) { }
		/// <summary>
		/// Constructs an <c>Element</c> instance with the given data type.
		/// </summary>
		/// <param name="dataType">The data type of the data element</param>
		public Element(DataType dataType)
			: this(dataType, 1u, -1) { }
		/// <summary>
		/// Constructs an <c>Element</c> instance without data type information.
		/// </summary>
		/// <remarks>
		/// The data type of the element is initialized to <c>Struct</c>. This parameterless constructor is useful
		/// if the element is used for layout information of a structure, since it saves the caller from explicitly
		/// specifying <c>Struct</c> as data type.
		/// </remarks>
		public Element()
			: this(DataType.Struct, 1u, -1) { }
		/// <summary>
		/// Wraps an existing native element; the new wrapper starts with no children and no parent
		/// until one is assigned.
		/// </summary>
		private unsafe Element(torneTec.Common.OffsetCalculator.Element* pElement)
		{
            _pElement = pElement;
            _children = new List<Element>();
			_parent = null;
		}

		/// <summary>
		/// Adds a child element to the current element.
		/// </summary>
		/// <param name="dataType">The data type of the child element</param>
		/// <param name="arraySize">The array size of the child element. If the child element is no array, the array size is 1.</param>
		/// <returns>A reference to the added child element</returns>
		public Element AddChild(DataType dataType, uint arraySize)
		{
			// -1 is passed as the third argument, as in every convenience overload here.
			return AddChild(dataType, arraySize, -1);
		}
		/// <summary>
		/// Adds a child element to the current element.
		/// </summary>
		/// <param name="dataType">The data type of the child element</param>
		/// <returns>A reference to the added child element</returns>
		public Element AddChild(DataType dataType)
		{
			return AddChild(dataType, 1u, -1);
		}
		/// <summary>
		/// Add a child element to the current element.
		/// </summary>
		/// <remarks>
		/// The data type of the element is initialized to <c>Struct</c>. This parameterless method is useful
		/// if the element serves as structure, since it saves the caller from explicitly specifying <c>Struct</c>
		/// as data type.
		/// </remarks>
		/// <returns>A reference to the added child element</returns>
		public Element AddChild()
		{
			return AddChild(DataType.Struct, 1u, -1);
		}

		/// <summary>
		/// Returns the parent element of an element.
		/// </summary>
		/// <remarks>
		/// Returns <c>null</c> for the first element.
		/// </remarks>
		public Element Parent => _parent;

		/// <summary>
		/// Retrieves the data type of an element.
		/// </summary>
		public unsafe DataType DataType {
			// The native value is cast straight to DataType, so both sides must share the same
			// numbering.
			get { return (DataType) Module1.GetDataType(_pElement); }
		}

		/// <summary>
		/// Sets or retrieves the array size of an element.
		/// </summary>
		public unsafe uint ArraySize {
			get { return Module1.GetArraySize(_pElement); }
			// Changing the array size can change SizeOfItem and Offset of following elements,
			// since both are read from the native side on each access.
			set { Module1.SetArraySize(_pElement, value); }
		}

		/// <summary>
		/// Sets or retrieves the array item that is selected for the next element.
		/// </summary>
		/// <remarks>
		/// This property is only available for arrays.
		/// </remarks>
		public unsafe int SelectedItem {
			// Read on every access rather than cached, so it reflects changes made natively.
			get { return Module1.GetSelectedArrayItem(_pElement); }
			set { Module1.SetSelectedArrayItem(_pElement, value); }
		}

		/// <summary>
		/// Returns the memory offset of the element relative to the first element.
		/// </summary>
		public unsafe uint Offset { get { return Module1.GetOffset(_pElement); } }

		/// <summary>
		/// Returns the size of the element.
		/// </summary>
		/// <remarks>
		/// The size of the element includes the size occupied by any child element and alignment requirements.
		/// If the element uses an array, the size returned is the one for a single array item.
		/// </remarks>
		public unsafe uint SizeOfItem { get { return Module1.GetSizeOfItem(_pElement); } }

		/// <summary>
		/// Retrieves the list of child elements of the section.
		/// </summary>
		public IReadOnlyList<Element> Children => _children;

		/// <summary>
		/// Returns the pointer to the C++ element
		/// </summary>
		public unsafe torneTec.Common.OffsetCalculator.Element* GetElement() { return _pElement; }


		/// <summary>
		/// Function that gets called by the destructor/finalizer of the <c>Element</c> class to finish any cleanup.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Native memory is released only on an explicit Dispose; the finalizer path passes
			// false and frees nothing.
			if (disposing)
				DisposeElement();
		}

		/// <summary>
		/// Releases all resources of the package.
		/// </summary>
		/// <remarks>
		/// This method is part of the public API.
		/// </remarks>
		public void Dispose()
		{
			Dispose(true);
			// Dispose(true) already released the native element, so the finalizer has nothing left
			// to do.
			GC.SuppressFinalize(this);
		}
	}
}
