namespace torneTec.Common.OffsetCalculatorAdapter
{
	public partial class Element
	{
		/// <summary>
		/// Constructs an <c>Element</c> instance with the given data type, array size and selected array item.
		/// </summary>
		/// <param name="dataType">The data type of the data element</param>
		/// <param name="arraySize">The array size of the data element. If the data element is no array, the array size is 1.</param>
		/// <param name="selectedItem">The array item that is selected for the next element, -1 for none.</param>
		public unsafe Element(DataType dataType, uint arraySize, int selectedItem)
			: this(Module1.NewElement(null, (int) dataType, arraySize, selectedItem)) { }

		/// <summary>
		/// Adds a child element to the current element.
		/// </summary>
		/// <param name="dataType">The data type of the child element</param>
		/// <param name="arraySize">The array size of the child element. If the child element is no array, the array size is 1.</param>
		/// <param name="selectedItem">The array item that is selected for the next element, -1 for none.</param>
		/// <returns>A reference to the added child element</returns>
		public unsafe Element AddChild(DataType dataType, uint arraySize, int selectedItem)
		{
			var child = new Element(Module1.NewElement(_pElement, (int) dataType, arraySize, selectedItem));
			child._parent = this;
			_children.Add(child);
			return child;
		}

		/// <summary>
		/// Releases the native element. The first element owns the native tree, so only it deletes it;
		/// the wrappers of all children are cleared with it.
		/// </summary>
		private unsafe void DisposeElement()
		{
			if (_pElement != null && _parent == null)
			{
				Module1.DeleteElement(_pElement);
				ClearElement();
			}
		}

		private unsafe void ClearElement()
		{
			_pElement = null;
			foreach (var child in _children)
				child.ClearElement();
		}
	}
}
