using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.TreeView;
using torneTec.Common.PropertyTreeView.Interfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.ReadSet;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using System.Windows.Forms;
using System.Drawing;
using torneTec.Common.BasicDotNetControls;

namespace torneTec.Common.PropertyTreeView
{
	/// <summary>
	/// GenericPropertyTreeGrid provides a user control featuring a TreeViewBase with predefined columns
	/// and another control either displaying a property tree or a mixed property tree.
	/// Based upon the method derived from torneTec.GenericTreePropertyGrids the contents of the two controls are dependent but not forced to be consistent. 
	/// </summary>
	/// <typeparam name="T">
	///   The type of elements displayed by the components of this control
	/// </typeparam>
	public partial class PropertyTreeGrid<T> : System.Windows.Forms.UserControl, IPropertyTreeGrid<T>
    {
        #region private fields

		/// <summary>
		/// preferred size of the the control (defeats radical behavioral differences between GenericPropertyTreeViewRoot and PropertyTreeView)
		/// </summary>
		private SizeF m_SizeOfControl;

		/// <summary>
		/// control displaying elements in property tree 
		/// </summary>
		private GenericPropertyTreeViewBase<T> m_PropertyTreeView;

		/// <summary>
		/// outer Treeview
		/// </summary>
		private TreeView<T> m_LeftTreeView;

		/// <summary>
		/// set of currently selected elements in the outer TreeView
		/// </summary>
		private Set<T> m_LeftTreeSelection;

		/// <summary>
		/// functor for generating forest displayed in outer Treeview
		/// </summary>
		private Functor<IForest<T>> m_LeftTreeForestFunctor;

		#endregion private fields

		#region property LeftTreeSelection

		/// <summary>
		/// set of currently selected elements in the outer TreeView
		/// </summary>
		private Set<T> LeftTreeSelection
		{
			get
			{
				// The set is created lazily as a TransactionedSet. Code that reads
				// m_LeftTreeSelection directly only works after this getter has run at least once;
				// the constructor takes care of that.
				if (m_LeftTreeSelection == null) { m_LeftTreeSelection = new TransactionedSet<T>(); }
				return m_LeftTreeSelection;
			}
			// Assigning here does not rebind the tree or the property view, because they keep the
			// set they were handed in the constructor.
			set { m_LeftTreeSelection = value; }
		}

		#endregion property LeftTreeSelection

		#region IGenericPropertyTreeGrid Members

		public EventWrapper<Control, GenericEventArgs> ChangedWrapper = new EventWrapper<Control, GenericEventArgs>();

		#region property PropertyTreeView
		/// <summary>
		/// Provides access to control displaying elements in property tree.
		/// </summary>
		/// <value>
		/// Access to control displaying elements in property tree.
		/// </value>
		public IGenericPropertyTreeView<T> PropertyTreeView
		{
			get { return m_PropertyTreeView; }
		}
		#endregion property PropertyTreeView

		#region accessor LeftTreeView

		public TreeView<T> LeftTreeView => 	m_LeftTreeView;

		#endregion accessor LeftTreeView

		public event VoidFunctor<Control, GenericEventArgs> Changed
		{
			add
			{
				// Subscriptions are stored in ChangedWrapper, which is also public, so it can be
				// subscribed to or raised directly as well as through this event.
				this.ChangedWrapper.Event += value;
			}

			remove
			{
				this.ChangedWrapper.Event -= value;
			}
		}
		#endregion IGenericPropertyTreeGrid Members

		#region constructor
		/// <summary>
		/// Constructs a PropertyTreeGrid with given parameters.
		/// </summary>
		/// <param name="relevantPropertyProperty">
		/// setFunctor for relevantProperties in the control for a property tree.
		/// </param>
		/// <param name="foldPropertyTree">
		/// specifier whether resulting property tree should be folded or not.
		/// </param>
		/// <param name="leftTreeForestFunctor">
		/// Functor generating the forest displayed in the TreeView on the left side of the control.
		/// </param>
		public PropertyTreeGrid(IProperty<T, IForest<IProperty<T, object>>> relevantPropertyProperty, bool foldPropertyTree, Functor<IForest<T>> leftTreeForestFunctor)
			: this(relevantPropertyProperty, foldPropertyTree, leftTreeForestFunctor, null, PropertyTreeGrid.WrappablePropertyTreeViewType.PropertTreeView)
		{
		}
		/// <summary>
		/// Constructs a PropertyTreeGrid with given parameters.
		/// </summary>
		/// <param name="relevantPropertyProperty">
		/// setFunctor for relevantProperties in the control for a property tree.
		/// </param>
		/// <param name="foldPropertyTree">
		/// specifier whether resulting property tree should be folded or not.
		/// </param>
		/// <param name="leftTreeForestFunctor">
		/// Functor generating the forest displayed in the TreeView on the left side of the control.
		/// </param>
		/// <param name="infoBoxContentsFunctor">
		/// Functor providing the content of the info box that may be displayed in the TreeView.
		/// </param>
		public PropertyTreeGrid(IProperty<T, IForest<IProperty<T, object>>> relevantPropertyProperty, bool foldPropertyTree,
			Functor<IForest<T>> leftTreeForestFunctor, Functor<IProperty<T,object>,string> infoBoxContentsFunctor)
			: this(relevantPropertyProperty, foldPropertyTree, leftTreeForestFunctor, PropertyTreeView<T>.GetInfoBoxContentsFunctor(infoBoxContentsFunctor), 
				  PropertyTreeGrid.WrappablePropertyTreeViewType.PropertTreeView)
		{
		}
		/// <summary>
		/// Constructs a PropertyTreeGrid with given parameters.
		/// </summary>
		/// <param name="relevantPropertyProperty">
		/// setFunctor for relevantProperties in the control for a property tree.
		/// </param>
		/// <param name="foldPropertyTree">
		/// specifier whether resulting property tree should be folded or not.
		/// </param>
		/// <param name="leftTreeForestFunctor">
		/// Functor generating the forest displayed in the TreeView on the left side of the control.
		/// </param>
		/// <param name="infoBoxContentsFunctor">
		/// Functor providing the content of the info box that may be displayed in the TreeView.
		/// </param>
		/// <param name="usedTreeViewType">
		/// Type of property tree to use
		/// </param>
		#region public constructor PropertyTreeGrid(IProperty<T,IForest<IProperty<T,object>>> relevantPropertyProperty, bool foldPropertyTree, Functor<IForest<T>> leftTreeForestFunctor, Functor<T,IProperty<T,object>,string> infoBoxContentsFunctor, WrappablePropertyTreeViewType usedTreeViewType = WrappablePropertyTreeViewType.PropertTreeView)
		public PropertyTreeGrid(IProperty<T, IForest<IProperty<T, object>>> relevantPropertyProperty, bool foldPropertyTree,
			Functor<IForest<T>> leftTreeForestFunctor, Functor<T, IProperty<T, object>, string> infoBoxContentsFunctor, PropertyTreeGrid.WrappablePropertyTreeViewType usedTreeViewType = PropertyTreeGrid.WrappablePropertyTreeViewType.PropertTreeView)
		{
			// The name of the non-generic PropertyTreeGrid type is used, so it has no generic
			// arity suffix.
			AccessibleName = nameof(PropertyTreeGrid);
			#region create control for elements
			m_LeftTreeView = new TreeView<T>();
			m_LeftTreeView.AccessibleName = "PropertyHierarchy";
			m_LeftTreeView.ColumnAutoWidth = true;
			// A minimum column width of 50 keeps auto-width columns from collapsing when the left
			// pane is narrow.
			m_LeftTreeView.ColumnMinWidth = 50;
			m_LeftTreeForestFunctor = leftTreeForestFunctor;
			this.m_LeftTreeView.ShowExplanationForNoElements
			  (() => Localization.Localize
				 (
				   "No element selected",
				   "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay",
				   null,
				   "Text"
				 ) as string,
			   () => Localization.Localize
				 (
				   "All elements filtered",
				   "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay",
				   null,
				   "Text"
				 ) as string
			  );
			#endregion create control for elements
			#region create control for properties
			// Only PropertTreeView is accepted; any other value, including PropertMixedTreeView,
			// throws here before InitializeComponent runs, so no splitter or child controls are
			// ever built for it.
			switch (usedTreeViewType)
			{
				case PropertyTreeGrid.WrappablePropertyTreeViewType.PropertTreeView:
					// A null info box functor selects the constructor without one, so the property
					// view keeps its own default for info box contents.
					if (infoBoxContentsFunctor != null)
					{
						m_PropertyTreeView = new PropertyTreeView<T>(relevantPropertyProperty, foldPropertyTree, infoBoxContentsFunctor);
					}
					else
					{
						m_PropertyTreeView = new PropertyTreeView<T>(relevantPropertyProperty, foldPropertyTree);
					}
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(usedTreeViewType), usedTreeViewType, null);
			}
			#endregion create control for property trees

			// treeSplitter exists only after this call. Every use of the splitter must stay below
			// it.
			InitializeComponent();

			// DisplayedObjects is bound to the same set instance that the left tree later writes
			// its selection into, so the property pane follows the left-hand selection without a
			// copy. The getter runs here first, so m_LeftTreeSelection is created before the lines
			// below read the field directly.
			m_PropertyTreeView.DisplayedObjects = LeftTreeSelection;

			#region arrange controls
			m_PropertyTreeView.Dock = DockStyle.Fill;
			treeSplitter.Panel2.Controls.Add(m_PropertyTreeView);
			#endregion arrange controls
			// A minimum size of zero lets the left pane be collapsed completely, which the
			// hide-on-double-click path needs when it sets the splitter distance to 0.
			treeSplitter.Panel1MinSize = 0;
			#region link controls
			m_LeftTreeView.Dock = DockStyle.Fill;
			// Both the change set and the read set are the backing field, not the
			// LeftTreeSelection getter. This relies on the getter having run above; moving these
			// lines before it would hand the tree a null selection set.
			m_LeftTreeView.SelectionChangeSet = m_LeftTreeSelection;
			// Using one set for both writing and reading the selection keeps the tree's displayed
			// selection and the property pane's input the same object, so a selection made by the
			// user and one made in code meet in one place.
			m_LeftTreeView.SelectionReadSet = m_LeftTreeSelection;
			treeSplitter.SplitterMoved += new SplitterEventHandler
			  (
				(sender, eA) =>
				{
					// Moving the splitter is reported as a change of the whole control; the event
					// carries null arguments, so handlers must not rely on them.
					ChangedWrapper.RaiseEvent(this, null);
				}
			  );
			#endregion link controls
			switch (usedTreeViewType)
			{
				case PropertyTreeGrid.WrappablePropertyTreeViewType.PropertTreeView:
					treeSplitter.Panel1.Controls.Add(m_LeftTreeView);
					// The left tree is placed in Panel1 only in this mode. Reorienting the
					// splitter on a double click is delegated to the split container.
					treeSplitter.SupportSplitterReorientationOnDoubleClick();
					break;
				case PropertyTreeGrid.WrappablePropertyTreeViewType.PropertMixedTreeView:
					// This branch is reached only if the first switch did not throw, and that
					// switch accepts PropertTreeView alone. As the code stands, therefore, this
					// mixed-view wiring is never run.
					m_LeftTreeSelection.Changed +=
						(rS1, eA1) =>
						{
							// The same set is assigned again on every selection change, so the
							// property view is handed its input afresh each time the selection
							// transaction reports a change.
							m_PropertyTreeView.DisplayedObjects = LeftTreeSelection;	
						};
					treeSplitter.MouseDoubleClick +=
						(sender, args) =>
						{
							// Hiding the left pane removes the tree from Panel1 and collapses the
							// splitter to zero; showing it restores the distance from the tree's
							// last width before the tree is added again. Swapping this order would
							// size the pane from a tree that is already inside it.
							if (treeSplitter.Panel1.Visible) { treeSplitter.Panel1.Controls.Clear(); treeSplitter.SplitterDistance = 0; treeSplitter.Panel1.Visible = false; }
							else
							{
								treeSplitter.SplitterDistance = m_LeftTreeView.Width;
								treeSplitter.Panel1.Controls.Add(m_LeftTreeView);
								treeSplitter.Panel1.Visible = true;
							}
						};
					// In this mode the left pane starts hidden and is brought back by a double
					// click on the splitter.
					treeSplitter.SplitterDistance = 0;
					treeSplitter.Panel1.Visible = false;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(usedTreeViewType), usedTreeViewType, null);
			}
		}
		#endregion public constructor PropertyTreeGrid(IProperty<T,IForest<IProperty<T,object>>> relevantPropertyProperty, bool foldPropertyTree, Functor<IForest<T>> leftTreeForestFunctor, Functor<T,IProperty<T,object>,string> infoBoxContentsFunctor, WrappablePropertyTreeViewType usedTreeViewType = WrappablePropertyTreeViewType.PropertTreeView)
		#endregion constructor

		#region public methods

		#region method FinishInitialization
		/// <summary>
		/// needs to be called after the adequate use of settingsblocks to ensure that all relevant settings are assigned to the final structures
		/// </summary>
		/// 
		public void FinishInitialization()
		{

			// The left forest is built from the functor only now, not in the constructor, so that
			// settings applied between construction and this call take effect. Calling this method
			// twice rebuilds the forest and attaches the hierarchy handler a second time.
			Forest = this.m_LeftTreeForestFunctor();

			// The handler is attached after the first forest is set, so that assignment does not
			// run the empty-hierarchy check.
			m_LeftTreeView.HierarchyChanged += TreeViewHierarchyChangedEventHandler;

			m_PropertyTreeView.FinishInitialization();

		}
		#endregion method FinishInitialization

		#region method EnsureUpToDate
		/// <summary>
		/// ensures that everything displayed is up to date
		/// </summary>
		public void EnsureUpToDate()
		{

			// The null checks allow this to be called even if construction stopped early, as when
			// an unsupported view type threw.
			if (m_LeftTreeView != null) { m_LeftTreeView.EnsureUpToDate(); }
			if (m_PropertyTreeView != null) { m_PropertyTreeView.EnsureUpToDate(); }
		}

		#endregion method EnsureUpToDate
		#endregion public methods

		#region property SplitterDistance
		/// <summary>
		/// Distance of splitter from outer border of this control.
		/// </summary>
		public int SplitterDistance
		{
			set
			{
				// The split container may reject a distance that falls outside its panel minimum
				// sizes.
				treeSplitter.SplitterDistance = value;
			}
			get
			{
				return treeSplitter.SplitterDistance;
			}
		}
		#endregion

		#region property RelativeSplitterDistance
		/// <summary>
		/// Position of splitter relative to available space from outer border of this control.
		/// </summary>
		public float RelativeSplitterDistance
		{
			set
			{
				treeSplitter.RelativeSplitterDistance = value;
			}
			get
			{
				return treeSplitter.RelativeSplitterDistance;
			}
		}
		#endregion

		#region property SplitterOrientation
		/// <summary>
		/// Indication which of the displays has little space.
		/// </summary>
		public Orientation SplitterOrientation
		{
			set
			{
				this.treeSplitter.Orientation = value;
			}
			get
			{
				return treeSplitter.Orientation;
			}
		}
		#endregion

		#region property HelpFunctor
		/// <summary>
		/// Rule how to respond to help requests of your controls
		/// </summary>
		public Functor<ViewControllerEventArgs, bool> HelpFunctor
		{
			set
			{
				m_LeftTreeView.HelpFunctor = value;
			}
			get
			{
				return m_LeftTreeView.HelpFunctor;
			}
		} // property HelpFunctor
		#endregion

		#region property RelevantPropertyProperty
		/// <summary>
		/// IType property that yields the set of relevant IProperties for a displayed element if ITypeConsistentPropertyForest is used for property tree that this Control provides access to.
		/// </summary>
		/// <seealso cref="PropertyTreeView&lt;T&gt;.RelevantPropertyProperty"/>
		public IProperty<T, IForest<IProperty<T, object>>> RelevantPropertyProperty
		{
			set
			{
				// If the property view is not a PropertyTreeView<T>, the value is silently
				// dropped. The property has no getter.
				var tmp = this.m_PropertyTreeView as PropertyTreeView<T>;
				if (tmp != null) { tmp.RelevantPropertyProperty = value; }
			}
		}
		/// <summary>
		/// Functor that provides IType properties on all displayed elements to tell for each displayed element which are its respective IProperties if ITypeConsistentPropertyForest is used for property tree that this Control provides access to.
		/// <para>
		/// This variant supplies a Functor T -> IProperty&lt;T,Forest&lt;IProperty&lt;T,object>>>
		/// in order to make it possible for the IType Properties to depend on the context of elements.
		/// </para>
		/// </summary>
		/// <param name="f">
		/// Functor assigning IProperties to elements.
		/// </param>
		/// <seealso cref="PropertyTreeView&lt;T&gt;.SetRelevantPropertyProperty(Functor&lt;T,IProperty&lt;T,Forest&lt;IProperty&lt;T,object>>>,Forest&lt;IProperty&lt;T,object>>>)"/>
		public void SetRelevantPropertyProperty(Functor<T, IForest<IProperty<T, object>>> f)
		{
			// As with RelevantPropertyProperty, the functor is ignored if the property view is of
			// another type.
			var tmp = this.m_PropertyTreeView as PropertyTreeView<T>;
			if (tmp != null) { tmp.SetRelevantPropertyProperty(f); }
		}
		#endregion

		#region property ColumnPropertyFunctor
		/// <summary>
		/// Functor assigning a property to each column containing elements within a column 
		/// and (inverse) a column name for each property that might be used within a column.
		/// </summary>
		public Functor<T, IProperty<T, object>, Functor<string, IProperty<T, object>>> ColumnPropertyFunctor
		{
			set
			{
				m_PropertyTreeView.ColumnPropertyFunctor = value;
			}
		} // property ColumnPropertyFunctor
		#endregion

		#region property TreeInitiallyExpandedFunctor
		/// <summary>
		/// functor providing information for PropertyTreeView for which elements in column hierachy current node should be initially expanded.
		/// </summary>
		public Functor<Pair<int, IProperty<T, object>>, bool> TreeInitiallyExpandedFunctor
		{
			set
			{
				m_PropertyTreeView.TreeInitiallyExpandedFunctor = value;
			}
		} // property TreeInitiallyExpandedFunctor
		#endregion

		#region property FoldProperties
		/// <summary>
		/// Indicates whether the property tree has been folded or not.
		/// </summary>
		public bool FoldProperties
		{
			set
			{
				m_PropertyTreeView.FoldProperties = value;
			}
			get
			{
				return m_PropertyTreeView.FoldProperties;
			}
		} // property FoldProperties
		#endregion

		#region property SizeOfControl
		/// <summary>
		/// Size requested for this control
		/// </summary>
		public SizeF SizeOfControl
		{
			set
			{
				this.m_SizeOfControl = value;
				// Setting the size resizes the control at once; the value is stored only so that
				// it can be applied.
				SetControlSizeValues();
			}
		} // property SizeOfControl
		#endregion

		#region property SizeOfPropertyTree
		/// <summary>
		/// Size requested for property tree that this control provides access to
		/// </summary>
		public SizeF SizeOfPropertyTree
		{
			set
			{
				m_PropertyTreeView.SizeOfControl = value;
			}
		} // property SizeOfPropertyTree
		#endregion

		#region property SizeOfInfoBox
		/// <summary>
		/// Size requested for infobox of property tree that this control provides access to
		/// </summary>
		public SizeF SizeOfInfoBox
		{
			set
			{
				m_PropertyTreeView.SizeOfInfoBox = value;
			}
		} // property SizeOfInfoBox
		#endregion

		#region property InfoBoxContentsFunctor
		/// <summary>
		/// functor providing information for PropertyTreeView(contents of info box)
		/// </summary>
		public Functor<T, IProperty<T, object>, string> InfoBoxContentsFunctor
		{
			get
			{
				return m_PropertyTreeView.InfoBoxContentsFunctor;
			}
		}
		#endregion

		#region property SeqForest
		/// <summary>
		/// Forest displayed in left TreeView
		/// </summary>
		/// <seealso cref="TreeView&lt;T&gt;.SeqForest"/>
		public void SetSeqForest(ISeqForest<T> seqForest)
		{
			m_LeftTreeView.SetSeqForest(seqForest);
		}

		/// <summary>
		/// Forest displayed in left TreeView
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.Forest"/>
		public IForest<T> Forest { set { m_LeftTreeView.Forest = value; } }

		/// <summary>
		///   Provides interface to transaction support to view.
		/// </summary>
		/// <param name="f">
		///   Functor providing interface to transaction support.
		///   The result of this Functor is supposed to be used in a using statement.
		/// </param>
		public void SetForestTransactionFunctor(Functor<TreeView<T>, IDisposable> f)
		{
			m_LeftTreeView.SetForestTransactionFunctor(f);
		}

		/// <summary>
		/// Functor providing information for lists (where will be appropriate entries?)
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.InitiallyExpanded"/>
		public Functor<Pair<int, T>, bool> InitiallyExpanded
		{
			set { m_LeftTreeView.InitiallyExpanded = value; }
			get { return m_LeftTreeView.InitiallyExpanded; }
		}

		/// <summary>
		/// Levelled version of Forest displayed in left TreeView
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.LevelledForest"/>
		public ILevelledForest<T> LevelledForest { set { m_LeftTreeView.LevelledForest = value; } get { return m_LeftTreeView.LevelledForest; } }

		/// <summary>
		///   Functor providing information for lists.
		/// </summary>
		/// <param name="f">
		///   Functor providing information for lists (where will be appropriate entries?).
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetInitiallyExpanded"/>
		public void SetInitiallyExpanded(Functor<T, bool> f)
		{
			m_LeftTreeView.SetInitiallyExpanded(f);
		}

		/// <summary>
		/// forest of columns to be displayed
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.Columns"/>
		public IForest<IColumn<T>> Columns { set { m_LeftTreeView.Columns = value; } get { return m_LeftTreeView.Columns; } }

		/// <summary>
		///   list of columns to be displayed
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetColumns"/>
		public void SetColumns(IEnumerable<IColumn<T>> columns) { m_LeftTreeView.SetColumns(columns); }

		/// <summary>
		///   Property providing icons for types of elements in first column.
		/// </summary>
		/// <param name="p">
		///   Property providing icons for types of elements as tree objects.
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetTypeIconProperty"/>
		public void SetTypeIconProperty(IProperty<T, object> p)
		{
			m_LeftTreeView.SetTypeIconProperty(p);
		}

		/// <summary>
		///   Property providing icons in first column depending on states of elements.
		/// </summary>
		/// <param name="p">
		///   Property providing icons for states of elements as tree objects.
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetStateIconProperty"/>
		public void SetStateIconProperty(IProperty<T, object> p)
		{
			m_LeftTreeView.SetStateIconProperty(p);
		}

		/// <summary>
		///   specification if additional column for indications of tree objects should be used
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.ShowIndicator"/>
		public bool ShowIndicator { set { m_LeftTreeView.ShowIndicator = value; } get { return m_LeftTreeView.ShowIndicator; } }

		/// <summary>
		///    specification if lines between objects of the same level are to be drawn
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.ShowVerticalLines"/>
		public bool ShowVerticalLines { set { m_LeftTreeView.ShowVerticalLines = value; } get { return m_LeftTreeView.ShowVerticalLines; } }

		/// <summary>
		///   specification if lines between objects of different level are to be drawn
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.ShowHorizontalLines"/>
		public bool ShowHorizontalLines { set { m_LeftTreeView.ShowHorizontalLines = value; } get { return m_LeftTreeView.ShowHorizontalLines; } }

		/// <summary>
		///   Functor providing icons in first column depending on states of elements (without transaction counting)
		/// </summary>
		/// <param name="f">
		///   Function providing icons for states of elements as tree objects.
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetStateIconSimple(Functor&lt;T, object&gt;)"/>
		public void SetStateIconSimple(Functor<T, object> f)
		{
			m_LeftTreeView.SetStateIconSimple(f);
		}

		/// <summary>
		///   Function providing icons in first column depending on states of elements (without transaction counting)
		/// </summary>
		/// <param name="f">
		///   Function providing icons for states of elements as tree objects.
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetStateIconSimple(IFunction&lt;T, object&gt;)"/>
		public void SetStateIconSimple(IFunction<T, object> f)
		{
			m_LeftTreeView.SetStateIconSimple(f);
		}

		/// <summary>
		///   property providing icons in first column depending on states of elements (without transaction counting)
		/// </summary>
		/// <param name="prop">
		///   property providing icons for states of elements as tree objects.
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetStateIconSimple(IProperty&lt;T, object&gt;)"/>
		public void SetStateIconSimple(IProperty<T, object> prop)
		{
			m_LeftTreeView.SetStateIconSimple(prop);
		}

		/// <summary>
		///   Functor providing icons for types of elements in first column (without transaction counting)
		/// </summary>
		/// <param name="f">
		///   Functor providing icons for types of elements as tree objects.
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetTypeIconSimple(Functor&lt;T, object&gt;)"/>
		public void SetTypeIconSimple(Functor<T, object> f)
		{
			m_LeftTreeView.SetTypeIconSimple(f);
		}

		/// <summary>
		///   Function providing icons for types of elements in first column (without transaction counting)
		/// </summary>
		/// <param name="f">
		///   Function providing icons for types of elements as tree objects.
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetTypeIconSimple(IFunction&lt;T, object&gt;)"/>
		public void SetTypeIconSimple(IFunction<T, object> f)
		{
			m_LeftTreeView.SetTypeIconSimple(f);
		}

		/// <summary>
		///   Property providing icons for types of elements in first column (without transaction counting)
		/// </summary>
		/// <param name="prop">
		///   Property providing icons for types of elements as tree objects.
		/// </param>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SetTypeIconSimple(IProperty&lt;T, object&gt;)"/>
		public void SetTypeIconSimple(IProperty<T, object> prop)
		{
			m_LeftTreeView.SetTypeIconSimple(prop);
		}

		/// <summary>
		///   Property providing icons in first column depending on states of elements.
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.StateIcon"/>
		public IProperty<Pair<int, T>, object> StateIcon { set { m_LeftTreeView.StateIcon = value; } get { return m_LeftTreeView.StateIcon; } }

		/// <summary>
		///   Property providing icons for types of elements in first column.
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.TypeIcon"/>
		public IProperty<Pair<int, T>, object> TypeIcon { set { m_LeftTreeView.TypeIcon = value; } get { return m_LeftTreeView.TypeIcon; } }

		/// <summary>
		///   ChangeSet that is changed in case of selection changes by the user
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SelectionChangeSet"/>
		public IChangeSet<T> SelectionChangeSet { set { m_LeftTreeView.SelectionChangeSet = value; } get { return m_LeftTreeView.SelectionChangeSet; } }

		/// <summary>
		///   ReadSet that leads to synchronization of display selection
		/// </summary>
		/// 
		/// <seealso cref="TreeView&lt;T&gt;.SelectionReadSet"/>
		public IReadSet<T> SelectionReadSet { set { m_LeftTreeView.SelectionReadSet = value; } get { return m_LeftTreeView.SelectionReadSet; } }

		#endregion accessor blocks
		#region private methods

		#region method SetControlSizeValues
		/// <summary>
		/// applies any changes to sizes to control members
		/// </summary>
		private void SetControlSizeValues()
		{
			// The float sizes are truncated toward zero, not rounded; for example, a width of
			// 299.9 becomes 299.
			this.Width = (int)this.m_SizeOfControl.Width;
			this.Height = (int)this.m_SizeOfControl.Height;
		}
		#endregion method SetControlSizeValues  
		#region event TreeViewHierarchyChangedEventHandler (when the inner treeview changes the IForest, m_OuterTreeView.Forest is updated within)
		/// <summary>
		/// Called when the inner TreeView changes its IForest
		/// </summary>
		/// <param name="t1">The inner TreeView</param>
		/// <param name="t2">The event arguments</param>
		private void TreeViewHierarchyChangedEventHandler(TreeView<T> t1, GenericEventArgs t2)
		{
			// The check runs inside a forest transaction so the top nodes cannot change while they
			// are being counted.
			using (m_LeftTreeView.GetForestTransaction())
			{
				// Only an empty hierarchy, one with no top nodes, clears the selection. A
				// non-empty change leaves selected elements alone, even ones that may no longer be
				// shown.
				if (CompareEnumerables.HasAtMostCountValues(m_LeftTreeView.LevelledForest.TopNodes, 0))
				{
					// Clear is wrapped in a transaction so that listeners such as the property
					// pane receive a single change for the whole clear.
					m_LeftTreeSelection.BeginTransaction(); m_LeftTreeSelection.Clear(); m_LeftTreeSelection.EndTransaction();
				} // hierarchy changed to empty
			}
		}
		#endregion event TreeViewHierarchyChangedEventHandler

		#endregion private methods
	} // class PropertyTreeGrid<T> : UserControl, IPropertyTreeGrid<T> 
} // end namespace torneTec.Common.PropertyTreeView
