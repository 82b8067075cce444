/*
 * Static helpers for a property tree view of generic objects. They expand or collapse an object
 * node and its category children inside a forest transaction, and sort strings in natural order.
 * They build the Name/Value column forest and provide a forest whose children come from a functor.
 * They fill the info and type boxes from the first selected object and search a sequence forest
 * depth first. No static state is shared: each helper works only on what it is passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.TreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.ReadSet;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView {
	public static class Helpers {
		// expands or collapses the tree nodes of the selected object node
		public static void AutoExpand(ExtendedTreeView<IGenericObject> extendedTreeView, IGenericObject selectedProp, IGenericObject lastSelectedProp, bool toggleMode = false)
		{
			// All expansion changes run inside one forest transaction, which is disposed at the
			// end of the block, including on the early return below.
			using (extendedTreeView.TreeView.GetForestTransaction())
			{
				if (selectedProp != null)
				{
                    // collecting the selected tree node  
                    var propType = selectedProp.GetPropertyValue("Type") as string ?? string.Empty;
                    // Only object nodes are handled; a missing or non-string Type becomes the
                    // empty string, so nothing is expanded.
                    if (propType.Contains("ObjectNode"))
					{
                        // defining a functor for collecting expansion nodes
						var nodesCollectionFunctor = new Func<IEnumerable<IGenericObject>, bool, IEnumerable<object>>((oneValSet, includeParents) =>
						{
                            // Given a one-element path, yields the tree nodes for the object
                            // itself (only when includeParents is true) followed by those of its
                            // CategoryNode children; one object can be represented by several tree
                            // nodes.
                            return (includeParents ? oneValSet : EmptyEnumerable<IGenericObject>.Create())
                                .Concat(extendedTreeView.TreeView.SeqForest.Children(oneValSet).Where(genObj => string.Equals("CategoryNode", (string)genObj.GetPropertyValue("Type"))))
                                    .SelectMany(obj => extendedTreeView.TreeView.RepresentingTreeNodes<object>(obj));
                        });
						// Getter and setter for the expanded state of a single tree node.
						var prop = ((TreeViewBase)extendedTreeView.TreeView).GetTreeNodeExpandedProperty<object>();

                        // checking expanding mode
						if (toggleMode)
						{
                            // collecting the tree nodes starting by top node
							var toggleSeq = nodesCollectionFunctor(new IGenericObject[] { selectedProp }, true).ToList();
							if (!toggleSeq.Any())
							{
								return;
							}
							// allCollapsed stays true only if no collected node after the first is
							// expanded; e.g. with three categories where one is open, it becomes
							// false and all three are collapsed below.
							var allCollapsed = true;
							foreach (var obj in toggleSeq.Skip(1))
							{
								if (prop.GetterFunction.Apply(obj))
								{
									allCollapsed = false;
									break;
								}
							}
                            // expanding selected tree node 
                            prop.SetterFunction.Apply(new Pair<object, bool>(toggleSeq.First(), true));
                            // expanding or collapsing child tree nodes of selected node
							foreach (var obj in toggleSeq.Skip(1))
							{
								prop.SetterFunction.Apply(new Pair<object, bool>(obj, allCollapsed));
							}
						}
						else
						{
                            // hide last selected prop 
							if (lastSelectedProp != null)
							{
								try
								{
									// Collapses the previous selection's category nodes but leaves
									// its own node as it is; any exception is swallowed so the new
									// selection is still expanded.
									foreach (var obj in nodesCollectionFunctor(new IGenericObject[] { lastSelectedProp }, false))
									{
										prop.SetterFunction.Apply(new Pair<object, bool>(obj, false));
									}
								}
								catch
								{ }
							}
                            // show newly selected PropertyItem
							foreach (var obj in nodesCollectionFunctor(new IGenericObject[] { selectedProp }, true))
							{
								prop.SetterFunction.Apply(new Pair<object, bool>(obj, true));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Natural-order comparer: runs of digits compare by numeric value, other runs compare as
		/// strings; if either argument is not a string, the result is 0 (equal).
		/// </summary>
		public class AlphanumComparatorFast : IComparer {
			public int Compare ( object x , object y ) {

                if ( x is not string s1 ) {
                    return 0;
                }

                if ( y is not string s2 ) {
                    return 0;
                }

                var len1 = s1.Length;
				var len2 = s2.Length;
				var marker1 = 0;
				var marker2 = 0;

				// Each pass cuts one chunk from each string at its marker, a maximal run of all
				// digits or all non-digits, and compares the pair.
				while (marker1 < len1 && marker2 < len2) {
					var ch1 = s1[marker1];
					var ch2 = s2[marker2];

// Some buffers we can build up characters in for each chunk.
					var space1 = new char[len1];
					// Buffers are as long as the whole string, so any chunk fits; loc and loc2
					// count the characters copied.
					var loc = 0;
					var space2 = new char[len2];
					var loc2 = 0;
// Walk both chunks to get runs of letters, and runs of numbers.
#pragma warning disable S1121 // Assignments should not be made from within sub-expressions
					do {
#pragma warning restore S1121 // Assignments should not be made from within sub-expressions
						// The first character is always taken, so every chunk has at least one
						// character and the markers always advance.
						space1[loc++] = ch1;
						marker1++;

						if (marker1 >= len1) {
                            break;
                        }
						ch1 = s1[marker1];
					} while (char.IsDigit(ch1) == char.IsDigit(space1[0]));

#pragma warning disable S1121 // Assignments should not be made from within sub-expressions
					do {
#pragma warning restore S1121 // Assignments should not be made from within sub-expressions
						space2[loc2++] = ch2;
						marker2++;

						if (marker2 >= len2) {
                            break;
                        }
						ch2 = s2[marker2];
					} while (char.IsDigit(ch2) == char.IsDigit(space2[0]));

					// If we have collected numbers, compare them numerically.
					// Otherwise, if we have strings, compare them alphabetically.
					var str1 = new string(space1);
					// str1 and str2 span the whole buffers, including the unused '\0' slots after
					// the chunk.
					var str2 = new string(space2);

					int result;

					// A digit chunk against a non-digit chunk falls through to the string
					// comparison.
					if (char.IsDigit(space1[0]) && char.IsDigit(space2[0])) {
						// Leading zeros are trimmed, then the longer digit string is larger, and
						// equal lengths compare ordinally, so no parsing and no overflow; e.g.
						// "007" vs "12" gives "7" vs "12", lengths 1 < 2, so -1.
						var thisNumericChunk = new string(space1, 0, loc).TrimStart('0');
						var thatNumericChunk = new string(space2, 0, loc2).TrimStart('0');
						result = thisNumericChunk.Length != thatNumericChunk.Length
							? thisNumericChunk.Length.CompareTo(thatNumericChunk.Length)
							: string.CompareOrdinal(thisNumericChunk, thatNumericChunk);
					}
					else {
						result = str1.CompareTo(str2);
					}

					if (result != 0)
						return result;
				}
				// All compared chunks matched, so the length difference decides; e.g. "a01" vs
				// "a1" gives 3 - 2 = 1, and "a1" vs "a1b" gives -1.
				return len1 - len2;
			}
		}

		/// <summary>
		/// Wraps the property in a column and shows columnName as its caption.
		/// </summary>
		internal static IColumn<T> ColumnCreationStandard<T>(IProperty<T, object> prop, string columnName) {
			var column = new PropertyColumn<T>(prop) { Caption = columnName };

            return column;
		}
		// create dynamic property mask (table structure)
		internal static IForest<IColumn<T>> ColumnsForest<T>(List<PropertyBase<T, object>> columnProperties, Functor<string, IColumn<T>> propertyColumnCreationFunctor)
		{
			columnProperties.Clear();

			// The top nodes are exactly the Name and Value columns, in that order.
			var columnForest = new StoreTopNodesEnumerableForestBase<IColumn<T>>(GenericObjectPropertyColumns(propertyColumnCreationFunctor));

			// Sorting and moving are switched off for every top-level column, including moving it
			// to the customization form.
			foreach (var propColumn in columnForest.TopNodes)
			{
				propColumn.SetAdditionalInformation("AllowSort", false);
				propColumn.SetAdditionalInformation("AllowMove", false);
				propColumn.SetAdditionalInformation("AllowMoveToCustomizationForm", false);
			}

			return columnForest;
		}

		private static IEnumerable<IColumn<T>> GenericObjectPropertyColumns<T>(Functor<string, IColumn<T>> propertyColumnCreationFunctor)
{
			// The creation functor is called once per column name, at the moment this list is
			// built.
			return new List<IColumn<T>> 
				{
					propertyColumnCreationFunctor.Invoke("Name"),
					propertyColumnCreationFunctor.Invoke("Value")
	 			};
		}
		// seq forest whose children are supplied by a functor
		internal class FunctorBasedSeqForest<T> : BasicSeqForest<T> {

			/// <summary>
			/// While this is null, the forest has no nodes at all.
			/// </summary>
			private Functor<IEnumerable<T>, IEnumerable<T>> m_ChildNodes = default;
			public Functor<IEnumerable<T>, IEnumerable<T>> ChildNodesFunctor {
				get {
					return m_ChildNodes;
				}

				set {
					m_ChildNodes = value;
				}
			}

			public FunctorBasedSeqForest() {
				m_ChildNodes = default;

				ChangedWrapper = default;
			}

			/// <summary>
			/// seq is the path from a top node down to the parent; an empty path asks for the top
			/// nodes.
			/// </summary>
			public override IEnumerable<T> Children(IEnumerable<T> seq) {
				if (m_ChildNodes == default) {
					return EmptyEnumerable<T>.Create();
                }
                return m_ChildNodes.Invoke(seq);
			}

			/// <summary>
			/// Clearing the functor first means any Children call during or after disposal returns
			/// an empty sequence.
			/// </summary>
			public override void Dispose() {
				ChangedWrapper.Dispose();
				m_ChildNodes = default;

				base.Dispose();
			}

			/// <summary>
			/// Produces text of the form FunctorBaseForest(id, tag) for debugging.
			/// </summary>
			public override string ToString() {
				var stringBuilder = new System.Text.StringBuilder();

				stringBuilder.Append("FunctorBaseForest(");
				stringBuilder.Append(DebugHelper.GetDebugId(this));
				stringBuilder.Append(", ");
				stringBuilder.Append(DebugHelper.GetDebugTag(this));
				stringBuilder.Append(")");

				return stringBuilder.ToString();
			}
		}
		/// <summary>
		/// The lower info panel is shown only when a content functor is supplied.
		/// </summary>
		internal static void InitializeTextInfoBox<T>(Functor<T, IProperty<T, object>, string> infoBoxContentsFunctor, DSSplitContainer textSplitter) 
		{
			if (infoBoxContentsFunctor == null)
			{
				textSplitter.Panel2Collapsed = true;
			}
			else
			{
				textSplitter.Panel2Collapsed = false;
			}
		}

		// info box (bottom text area) content is updated after selecting another property (if these properties are available)
		internal static void UpdateTextInfoBox<T>(Control infoBox, Functor<T, IProperty<T, object>, string> infoBoxContentsFunctor, IEnumerable<IGenericObject> propertySelection) 
		{
			// Only the presence of the functor is checked; the text itself is the InfoText
			// property of the first selected object, or null when nothing is selected.
			if (infoBoxContentsFunctor != null)
			{
                var selObj = propertySelection.Any() ? propertySelection.First() : null;
				var infoText = GetInfoText(selObj);
			
				var arguments = new ExtendedDictionary<string, object> { { "Text", infoText } };
				// The text reaches the box through the control's SetUntypedText method under the
				// argument name Text.
				AdditionalControlData.CallMethod(infoBox, "SetUntypedText", arguments);
			}
		}

		internal static void UpdateTypeBox(TextBox typeTextBox, IColumn<IGenericObject> currentValueColumn, IType iTypeIType, IEnumerable<IGenericObject> propertySelection)
		{
			string typeText = null;

            // Falls back to the service point's type; if that is also null, the box is cleared.
            if ( iTypeIType == null ) {
                iTypeIType = ITypeServicePoint.ITypeType;
            }

            if (iTypeIType != null)
			{
                var selObj = propertySelection.Any() ? propertySelection.First() : null;
				typeText = GetTypeText(selObj, currentValueColumn, iTypeIType);
			}
           
			typeTextBox.Text = typeText;
		}

		// searching the object in the given tree structure
        internal static IGenericObject FindObjectInSeqForest<T>(ISeqForest<IGenericObject> forest, T objToBeFound) {
			IGenericObject foundObject = null;
			// Starts at the top nodes (the children of the empty path) with an empty visited set.
			Find(null, forest.Children(EmptyEnumerable<IGenericObject>.Create()), new Set<IGenericObject>(), forest, objToBeFound, ref foundObject);
			return foundObject;
		}

		/// <summary>
		/// Depth-first search: baseSeq is the path of ancestors with the current node at its head.
		/// visited holds only the nodes on the current path and is emptied again on the way back,
		/// so cycles are cut while a node reachable by several paths is searched on each of them.
		/// </summary>
		private static void Find<T>(torneTec.Common.Foundation.BasicDataStructures.Containers.LinkedList<IGenericObject> baseSeq, IEnumerable<IGenericObject> nodes, Set<IGenericObject> visited, ISeqForest<IGenericObject> forest, T objToBeSelected, ref IGenericObject foundObject) {
			foreach (var currentNode in nodes) {
				var seq = new torneTec.Common.Foundation.BasicDataStructures.Containers.LinkedList<IGenericObject>(currentNode, baseSeq);

				// Matches with object.Equals against every element of the path; the element from
				// the path is what is returned.
				var tmpObject = seq.GetEnumerable().FirstOrDefault(s => Equals(s, objToBeSelected));
                if ( tmpObject != null ) {
                    foundObject = tmpObject;
                    return;
                }
				
				if (!visited.IsIn(currentNode)) {
					visited.Add(currentNode);
					Find(seq, forest.Children(seq.GetEnumerable()), visited, forest, objToBeSelected, ref foundObject);
					visited.Remove(currentNode);
				}

				// A match found deeper down stops the scan of the remaining siblings.
				if (foundObject != null) {
					return;
				}
			}
		}
		
		private static string GetInfoText(IGenericObject selObj) {
			if (selObj == null) {
				return null;
			}
			return selObj.GetPropertyValue("InfoText") as string;
		}

		private static string GetTypeText(IGenericObject selObj, IColumn<IGenericObject> currentValueColumn, IType itypeIType) {
			// No selection or no value column yields null, which clears the box.
			if (selObj == null || currentValueColumn == null) {
				return null;
			}

			var valueType = currentValueColumn.ValueType(selObj);

            if ( valueType == null ) {
                return null;
            }

            var unit = valueType.Unit ?? string.Empty;
			var scaling = string.Empty;
			// Produces text such as "Valid range: X", where X is the range text the type gives for
			// the value type; scaling is empty, so nothing follows it.
			var typeText = string.Format("Valid range: {0}{1}", itypeIType.ValueToString(valueType), scaling);

			object defValue = null;
			// A default is read only for property columns, inside a read transaction of that
			// column; other columns get no default part.
			if (currentValueColumn is PropertyColumn<IGenericObject> propertyColumn)
			{
				using (new ReadTransactionScope(propertyColumn.GetLocalTransaction()))
				{
					defValue = selObj.GetPropertyValue("DefaultValue");
					if (defValue != null)
					{
						defValue = valueType.ValueToString(defValue);
					}
				}
			}

			if (defValue != null)
			{
				// The result becomes "Valid range: X  (default: Y)", with two spaces before the
				// bracket.
				typeText += string.Format("  (default: {0})", defValue);
			}
			return typeText;
		}

		// test if given string contains rtf
		private static bool IsRichText(string s)
		{
			// Null is not rich text; otherwise the string must begin with the RTF header "{\rtf".
			if (s == null)
			{
				return false;
			}
			return s.StartsWith("{\\rtf");
		}
	}
}
