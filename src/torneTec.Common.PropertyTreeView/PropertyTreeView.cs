using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using System.Drawing;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using System.Text;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.PropertyTreeView.Interfaces;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.TreeView;

namespace torneTec.Common.PropertyTreeView
{
    /// <summary>
    /// This class implements a PropertyTreeView. It displays the properties of the displayed objects in a tree
    /// with a name and a value column, together with a type box and an optional info box.
    /// </summary>
    /// <typeparam name="T">The type of the objects whose properties should be displayed</typeparam>
    public partial class PropertyTreeView<T> : GenericPropertyTreeViewBase<T>, IPropertyTreeView<T>, IGenericPropertyTreeView<T>, IViewControllerVisualization, IViewControllerProvider
    {
        /// <summary>
        /// Background colour of the category nodes in the general property tree view.
        /// </summary>
        public static Color DefaultCategoryBackColor { get { return defaultCategoryBackColor; } set { defaultCategoryBackColor = value; } }

        /// <summary>
        /// Font of the first column of a category node.
        /// </summary>
        public static Font DefaultCategoryFont { get { return defaultCategoryFont; } set { defaultCategoryFont = value; } }

        /// <summary>
        /// Posts the delegate to the UI thread with BeginInvoke and returns at once, so the caller
        /// never waits for it to run and never sees its exceptions.
        /// </summary>
        public void DoInvoke(Delegate f, params object[] args)
        {
            BeginInvoke(f, args);
        }

        /// <summary>
        /// Converts a functor that only takes the property into an info box contents functor
        /// that takes the current object and the current property.
        /// </summary>
        /// <param name="f">
        /// The functor takes the current property and gives the info string for this property.
		/// </param>
        public static Functor<T, IProperty<T, object>, string> GetInfoBoxContentsFunctor(Functor<IProperty<T, object>, string> f)
        {
            // A null property-only functor yields a null combined functor, so the info box stays
            // collapsed instead of calling into null.
            if (f == null)
            {
                return null;
            }
            // The object argument is dropped, so every object shows the same text for the same
            // property.
            return delegate(T obj1, IProperty<T, object> prop1)
            {
                return f(prop1);
            };
        }

        // We listen for changes of the property selection. Whenever the selection changes we update the type box and the info box.
		private void PropertySelectionChangedEventHandler(object sender, EventArgs eA)
		{
			// Selection change events may be raised off the UI thread; the type box and info box
			// are controls, so the work is marshalled back to the thread that owns them.
			if (InvokeRequired)
			{
				Functor<object> e = delegate
				{
					PropertySelectionChangedEventHandler(sender, eA);
					return null;
				};
				// The call is queued with BeginInvoke, so the boxes are updated later, after the
				// current handler has returned.
				DoInvoke(e);
			}
			else
			{
				UpdateTypeBox();
				UpdateTextInfoBox();
			}
		}


		/// <summary>
		/// List of selected property.
		/// </summary>
		public OneValueSet<IGenericObject> PropertySelection
        {
            get
            {
                return m_PropertySelection;
            }
            set
            {
                // The handler is moved from the old set to the new one, so a replaced set never
                // keeps updating this control.
                if (m_PropertySelection != null)
                {
                    m_PropertySelection.Changed -= PropertySelectionChangedEventHandler;
                }
				m_PropertySelection = value;
                if (m_PropertySelection != null)
                {
                    m_PropertySelection.Changed += PropertySelectionChangedEventHandler;
                    // Passing null for sender and args triggers an immediate refresh, so the boxes
                    // match the new set without waiting for its first change.
                    PropertySelectionChangedEventHandler(null, null);
                }
            }
        }

        /// <summary>
        /// The desired maximum number of displayed objects in the tree view. 
        /// This number may be enlarged by the tree view under certain circumstances.
        /// </summary>
        public int MaximumNumberOfDisplayedObjects
        {
            get { return m_MaxDisplayedObjects; }
            set { m_MaxDisplayedObjects = value; }
        }

		/// <summary>
		/// Returns the internal control.
		/// </summary>
		/// <returns></returns>
		public Control GetInternalControl()
		{
			return m_TreeView;
		}

        /// <summary>
        /// This method sets a forest transaction functor to the internal TreeView.
        /// </summary>
        /// <param name="f">The forest transaction functor.</param>
        public void SetForestTransactionFunctor(Functor<TreeViewBase, IDisposable> f)
        {
            m_TreeView.TreeView.SetForestTransactionFunctor(tV => f(tV));
        }

        /// <summary>
        /// A function to set the desired visualization for the internal treeView.
        /// </summary>
        /// <param name="style">Name of the style to be used; note that the names used internally by a particular treeView may differ from the style names of the class BasicTreeView.</param>
        public void SetTreeStyle(string style)
		{
            m_TreeView.TreeView.SetTreeStyle(style);
		}

        /// <summary>This method sets a new skin to the internal treeView and the respective underlying elements.
        /// If a null reference is handed over as argument the default skin specified by the treeView environment is used.
        /// </summary>
        /// <param name="skin">The name of the desired skin</param>
        public void SetTreeSkin(string skin)
		{
            m_TreeView.TreeView.SetTreeSkin(skin);
		}

        /// <summary>
        /// Bool that sets and enables the respective feature of the internal treeView.
        /// This feature uses a handler provided by the user to do certain settings each time a cell editor is opened for this particular
        /// ExtendedTreeView. This can be used to open immediately the editor if it is selected or do certain settings as for example the
        /// selection of the whole content within a textBox.
        /// </summary>
		public bool ImmediateEditor
		{
            get { return m_TreeView.TreeView.ImmediateEditor; }
            set { m_TreeView.TreeView.ImmediateEditor = value; }
		}

		/// <summary>
		/// Relative size of the property tree in the PropertyTreeView.
		/// </summary>
		public float RelativePropertyTreeSize
		{
            get { return textSplitter.RelativeSplitterDistance; }
            set { textSplitter.RelativeSplitterDistance = value; }
        }

		DecoratorForest<IGenericObject> m_DecoratorForest = new DecoratorForest<IGenericObject>(null);
        private List<PropertyBase<IGenericObject, object>> m_ColumnProperties = new List<PropertyBase<IGenericObject, object>>();
        /// <summary>
        /// Above this count the tree is replaced by an explanation text until the user clicks it;
        /// see GetGenericObjectForest.
        /// </summary>
        private int m_MaxDisplayedObjects = 100;

        /// <summary>
        /// Constructs a new object of the classe PropertyTreeView.
        /// </summary>
        /// <param name="relevantPropertyProperty">
        /// Property which value is the Forest of IProperty for displayed property of an object.
        /// </param>
        /// <param name="foldPropertyTree">If true the Property Tree is structured and not as flat as it was before.</param>
        /// <remarks>For a description of this class see the remark of the class <see cref="PropertyTreeView&lt;T&gt;"/>.</remarks>
        public PropertyTreeView(IProperty<T, IForest<IProperty<T, object>>> relevantPropertyProperty, bool foldPropertyTree)
		{
			AccessibleName = "PropertyTreeView";
			m_MaxDisplayedObjectsControl = new TextBox()
			{
				AccessibleName = "MaxDisplayedObjects",
				Multiline = true
			};
			// A click on the explanation text forces display of all objects, whatever the maximum.
			m_MaxDisplayedObjectsControl.MouseClick += delegate 
            {
                ResetForest(true);
            };

            m_TreeView = new ExtendedTreeView<IGenericObject>();
			m_TreeView.AccessibleName = "Grid";
            m_TreeView.TreeView.ImmediateEditor = true;

            // The selection is created before the tree is wired up below, because the same set
            // serves as both the tree's change set and its read set.
            m_PropertySelection = new OneValueSet<IGenericObject>();

            // Rows are matched by their "Name" value, so a row keeps its identity when the forest
            // is rebuilt with new wrapper objects.
            m_TreeView.ElementEqualityComparer = new MyEqualityComparer();

            // This is set before the columns are built, since CreatePropertyColumn reads
            // FoldProperties to decide whether each column is wrapped in a fold property.
            FoldProperties = foldPropertyTree;

            m_Columns = ColumnsForest();
            m_TreeView.ColumnAutoWidth = true;
            m_TreeView.ColumnMinWidth = 50;
            // Set after the columns exist; the column property functor on the next line must be
            // present before any forest is built from this property.
            RelevantPropertyProperty = relevantPropertyProperty;
            m_ColumnPropertyFunctor = GetColumnPropertyFunctor();
            m_TreeView.TreeView.SetExtendedRowAppearance(GetExtendedRowAppearanceProperty());

            m_TreeView.TreeView.ShowExplanationForNoElements(
                () => (Localization.Localize("No element selected", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay", null, "Text")) as string,
                () => (Localization.Localize("All elements filtered", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay", null, "Text")) as string);

            m_TypeTextBox = new TextBox();			
			m_TypeTextBox.AccessibleName = "TypeTextBox";
			m_TypeTextBox.Multiline = false;

            // The designer creates textSplitter and InfoBox here, so no code above this line may
            // touch them.
            InitializeComponent();
			InfoBox.AccessibleName = "InfoBox";

			m_MaxDisplayedObjectsControl.Dock = DockStyle.Fill;
			Controls.Add(m_MaxDisplayedObjectsControl);

            // The splitter's first panel is measured before the type box and the tree are placed
            // in it; both take their width and vertical positions from this size.
            Size size = (textSplitter as SplitContainer).Panel1.ClientSize;
			m_TypeTextBox.Dock = DockStyle.Bottom;
			(textSplitter as SplitContainer).Panel1.Controls.Add(m_TypeTextBox);
			m_TypeTextBox.Left = 0;
			m_TypeTextBox.Width = size.Width;
			m_TypeTextBox.Top = size.Height - m_TypeTextBox.Height;
			m_TypeTextBox.Enabled = true;
			m_TypeTextBox.ReadOnly = true;

			m_TreeView.Dock = DockStyle.Top;
			(textSplitter as SplitContainer).Panel1.Controls.Add(m_TreeView);
			m_TreeView.Left = 0;
			m_TreeView.Width = size.Width;
			m_TreeView.Top = 0;
			m_TreeView.Height = m_TypeTextBox.Top;
			// The tree is docked to the top and not filled, so its height has to follow the type
			// box by hand to keep it ending where the type box starts.
			m_TypeTextBox.LocationChanged += delegate
			{
				m_TreeView.Height = m_TypeTextBox.Top;
			};
			// Collapses the info panel when there is no contents functor, which is always the case
			// in this constructor until a functor is set.
			InitializeTextInfoBox();

			m_TreeView.Forest = m_DecoratorForest;
            m_TreeView.Columns = m_Columns;
            OneValueSet<IGenericObject> selection = PropertySelection;
            m_TreeView.SelectionChangeSet = selection;
            m_TreeView.SelectionReadSet = selection;

            DynamicEnvironment = "Default";

            
            // A null help ID functor installs one that returns an empty string, so the help ID
            // getter never calls a null functor.
            SetHelpIDFunctor(null);
        }

		public override void FinishInitialization()
		{
			ExtendedDictionary<string, object> ed = new ExtendedDictionary<string, object>();
			ed["EventHandler"] = new LinkClickedEventHandler(InfoBoxLinkClicked);
			// The link click handler is registered through a named method call, because InfoBox is
			// only known as a plain Control here.
			torneTec.Common.Foundation.GUIDataStructures.Misc.AdditionalControlData.CallMethod(InfoBox, "RegisterLinkClickedEventHandler", ed);
			
			m_TreeView.FinishInitialization();
		}

        /// <summary>
        /// Constructs a new object of the classe PropertyTreeView and
        /// provide a delegate function that can inform the InfoBox about its contents.
        /// The InfoBox displays information of the selected item which can extend over more than one line.
        /// </summary>
        /// <param name="relevantPropertyProperty">
        /// Property which value is the Forest of IProperty for displayed property of an object.
        /// </param>
        /// <param name="foldPropertyTree">If true the Property Tree is structured and not as flat as it was before.</param>
        /// <param name="infoBoxContentsFunctor">
        /// The functor takes the current property and 
        /// gives the string to be shown in the InfoBox for the respective property.
        /// </param>
        public PropertyTreeView(IProperty<T, IForest<IProperty<T, object>>> relevantPropertyProperty, bool foldPropertyTree, Functor<IProperty<T, object>, string> infoBoxContentsFunctor)
            : this(relevantPropertyProperty, foldPropertyTree, PropertyTreeView<T>.GetInfoBoxContentsFunctor(infoBoxContentsFunctor))
        {
        }

        /// <summary>
        /// Constructs a new object of the classe PropertyTreeView and
        /// provide a delegate function that can inform the InfoBox about its contents.
        /// The InfoBox displays information of the selected item which can extend over more than one line.
        /// </summary>
        /// <param name="relevantPropertyProperty">
        /// Property which value is the Forest of IProperty for displayed property of an object.
        /// </param>
        /// <param name="foldPropertyTree">If true the Property Tree is structured and not as flat as it was before.</param>
        /// <param name="infoBoxContentsFunctor">
        /// The functor takes the current object and the current property and 
        /// gives the string to be shown in the InfoBox for the respective property.
        /// </param>
        public PropertyTreeView(IProperty<T, IForest<IProperty<T, object>>> relevantPropertyProperty, bool foldPropertyTree, Functor<T, IProperty<T, object>, string> infoBoxContentsFunctor)
            : this(relevantPropertyProperty, foldPropertyTree)
        {
            // This setter also expands the info panel when the functor is not null.
            this.InfoBoxContentsFunctor = infoBoxContentsFunctor;
            // The base constructor has already replaced the selection and hooked its own handler,
            // so this second subscription makes every selection change run the handler twice.
            this.PropertySelection.Changed += PropertySelectionChangedEventHandler;
        }

        /// <summary>
        /// Property which value is the Forest of IProperties for all properties of an object.
        /// </summary>
        public IProperty<T, IForest<IProperty<T, object>>> RelevantPropertyProperty
        {
            set
            {
                if (m_RelevantPropertyProperty != null)
                {
                    m_RelevantPropertyProperty.Changed -= RelevantPropertyPropertyChangedEventHandler;
                }
                // Swaps the field while keeping reference counts, so the old property is released
                // and the new one is kept alive.
                torneTec.Common.Foundation.BasicDataStructures.Misc.DisposableBase.ReplaceAndReferenceCount(ref m_RelevantPropertyProperty, value);
                // The forest is not rebuilt here; only later changes of the property cause a
                // rebuild.
                if (m_RelevantPropertyProperty != null)
                {
                    m_RelevantPropertyProperty.Changed += RelevantPropertyPropertyChangedEventHandler;
                }
            }
        }

        /// <summary>
        /// Sett the <see cref="RelevantPropertyProperty"/> using the given functor.
        /// </summary>
        /// <param name="f">The functor.</param>
        public void SetRelevantPropertyProperty(Functor<T, IForest<IProperty<T, object>>> f)
        {
            // A null getter clears the relevant property, so no forest of properties is produced.
            if (f == null)
            {
                RelevantPropertyProperty = null;
                return;
            }
            SimpleProperty<T, IForest<IProperty<T, object>>> property = new SimpleProperty<T, IForest<IProperty<T, object>>>();
            property.SetGetterFunction(f);
            RelevantPropertyProperty = property;
        }

        /// <summary>
        /// Functor that gives for an object and one of its properties a functor yielding the property of each column by its name.
        /// </summary>
        public override Functor<T, IProperty<T, object>, Functor<String, IProperty<T, object>>> ColumnPropertyFunctor
        {
            set
            {
                m_ColumnPropertyFunctor = value;
            }
        }

        /// <summary>
        /// The column creation functor for all columns of the tree view.
        /// </summary>
        public override Functor<IProperty<IGenericObject, object>, string, IColumn<IGenericObject>> ColumnCreationFunctor
        {
            get
            {
                return m_ColumnCreationFunctor;
            }
            set
            {
                // The tree is repopulated before the columns are swapped, and the new columns are
                // built with the new creation functor.
                m_TreeView.TreeView.Repopulate();
                m_ColumnCreationFunctor = value;
                m_Columns = ColumnsForest();
                m_TreeView.Columns = m_Columns;
            }
        }

        /// <summary>
        /// A functor that determines whether a node should be displayed expanded initially.
        /// </summary>
        public override Functor<Pair<int, IProperty<T, object>>, bool> TreeInitiallyExpandedFunctor
        {
            set
            {
                m_TreeInitiallyExpandedFunctor = value;
                if (m_TreeInitiallyExpandedFunctor != null)
                {
                    m_TreeView.InitiallyExpanded =
                        delegate (Pair<int, IGenericObject> p)
                        {
                            if (p != null)
                            {
                                // The tree passes wrapper objects, so the original property is
                                // read from their "Property" value before the caller's functor is
                                // asked.
                                IProperty<T, object> propertyValue = p.Second.GetPropertyValue("Property") as IProperty<T, object>;
                                Pair<int, IProperty<T, object>> pair = new Pair<int, IProperty<T, object>>(p.First, propertyValue);
                                return m_TreeInitiallyExpandedFunctor(pair);
                            }
                            // A null pair is always shown collapsed.
                            return false;
                        };
                }
            }
        }


        private void DisplayedObjectsChangedEventHandler(object sender, ReadSetChangedEventArgs<T> e)
        {
            // Clear the property selection before the forest is reset.
            PropertySelection.BeginTransaction(false);
            PropertySelection.Clear();
            PropertySelection.EndTransaction();

            ResetForest(false);
        }


        public override IReadSet<T> DisplayedObjects
        {
            set
            {
                if (m_DisplayedObjects != null)
                {
                    m_DisplayedObjects.Changed -= DisplayedObjectsChangedEventHandler;
                }
                m_DisplayedObjects = value;
                if (m_DisplayedObjects != null)
                {
                    m_DisplayedObjects.Changed += DisplayedObjectsChangedEventHandler;
                }
                // The forest is rebuilt also for null, which shows an empty tree.
                ResetForest(false);
            }
        }


		/// <summary>
		/// Functor that determines whether an object is valid.
		/// </summary>
		public Functor<T, bool> ValueIsValidFunctor
        {
            get
            {
                return m_ValueIsValidFunctor;
            }
            set
            {
                m_ValueIsValidFunctor = value;
            }
        }

        /// <summary>
        /// If true, the Property Tree is structured and not as flat as it was before.
        /// </summary>
        /// <remarks>
        /// If this member is set to false, then no structure is used.
        /// And if this member is set to true, then either a structure appears or not 
        /// (e.g. if all values have no substructure).
        /// </remarks>
        public override bool FoldProperties
        {
            get
            {
                return m_FoldProperties;
            }
            set
            {
                m_FoldProperties = value;
            }
        }

        /// <summary>
        /// Defines wanted size of the PropertyTreeView.
        /// </summary>
        public override SizeF SizeOfControl
        {
            set
            {
                m_SizeOfControl = value;
                // The whole control is resized to this size, and the info box split is applied
                // again on top of it.
                SetControlSizeValues();
            }
        }

		/// <summary>
		/// Gets or sets the desired size of the InfoBox.
		/// </summary>
		public override SizeF SizeOfInfoBox
		{
			set
			{
				m_SizeOfInfoBox = value;
				SetControlSizeValues();
			}
        }

        /// <summary>
        /// Functor that will be hooked to the InfoBox event in order to show text for the propertiee of interest.
        /// </summary>
        public override Functor<T, IProperty<T, object>, string> InfoBoxContentsFunctor
        {
            get
            {
                return m_InfoBoxContentsFunctor;
            }
            set
            {
                m_InfoBoxContentsFunctor = value;
                InitializeTextInfoBox();
            }
        }

        /// <summary>
        /// Sets the functor that identifies the help ID. Should be called if requirement is different from standard.
        /// </summary>
        /// <param name="helpIDFunctor">Functor identifying the help ID.</param>
        public void SetHelpIDFunctor(Functor<T, IProperty<T, object>, string> helpIDFunctor)
        {
            if (helpIDFunctor == null)
            {
                // Falls back to an empty help ID so the column getters never call a null functor.
                helpIDFunctor = delegate (T obj1, IProperty<T, object> prop1) { return ""; };                
            }

            m_HelpIDFunctor = helpIDFunctor;
        }

        /// <summary>
        /// Sets a functor that is called on a help event. This should be used to show some choosable terms/info on help events.
        /// </summary>
        /// <param name="showHelpFunctor">Functor that is called on a help event.</param>
        public void SetHelpFunctor(VoidFunctor<String> showHelpFunctor)
        {
            if (showHelpFunctor == null)
            {
                m_TreeView.TreeView.HelpFunctor = null;
                return;
            }

            m_TreeView.TreeView.HelpFunctor =
                delegate(ViewControllerEventArgs eA)
                {
                    String helpID = null;
                    // The help ID is read from the first of the focused node's parents; with no
                    // result, null is passed on to the help functor.
                    IEnumerable<IGenericObject> result = (IEnumerable<IGenericObject>)eA.Info.Query("FocusedNodeParents");
                    if(result != null)
                    {
                        helpID = (result.AccessIndex(0).GetPropertyValue("HelpID")) as String;
                    }
                    showHelpFunctor(helpID);
                    // Returning true reports the help event as handled, even when the help ID is
                    // null.
                    return true;
                };            
        }

        /// <summary>
        /// Sets the functor that is called in the case of a help event on the type text box. This also sets the functor that is called
        /// on WndProc showing the iTypeHelp in this case.
        /// </summary>
        /// <param name="hF">The functor.</param>
        public void SetTypeTextBoxHelpFunctor(VoidFunctor hF)
        {
            helpEventHandler = delegate
            {
                hF?.Invoke();
            };



            // Each call adds another handler, and helpEventHandler keeps only the last one for
            // WndProc.
            m_TypeTextBox.HelpRequested += helpEventHandler;
        }

        protected override void WndProc(ref Message m)
        {
            // Help messages on the whole control are routed to the type box handler before normal
            // processing.
            if (HelpRequest.WndProcHandleHelpMessage(this, ref m, helpEventHandler))
            {
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Sets the functor that is called in the case of a help event on the info text box.
        /// </summary>
        /// <param name="hF">The functor.</param>
        public void SetInfoTextBoxHelpFunctor(VoidFunctor hF)
        {
            InfoBox.HelpRequested += delegate
            {
                hF?.Invoke();
            };
        }

        public string DynamicEnvironment
        {
            get
            {
                return m_DynamicEnvironment;
            }
            set
            {
                m_DynamicEnvironment = value;
            }
        }

        /// <summary>
        /// This method ensures that the displayed content is up to date.
        /// </summary>
        public override void EnsureUpToDate()
        {
            if (m_TreeView != null)
            {
                m_TreeView.TreeView.EnsureUpToDate();
            }
        }

        // IForest<IColumn> m_Columns relates for each column (column caption - cell value).
        private IForest<IColumn<IGenericObject>> ColumnsForest()
        {
            // Column properties are gathered again while the columns are rebuilt, so old ones are
            // cleared first so that ResetForest never resets stale properties.
            m_ColumnProperties.Clear();
            return new StoreTopNodesEnumerableForestBase<IColumn<IGenericObject>>(GenericObjectPropertyColumns());
        }


        /// <summary>
        /// returns an IEnumerable of the IColumn.
        /// </summary>
        private IEnumerable<IColumn<IGenericObject>> GenericObjectPropertyColumns()
        {
            List<IColumn<IGenericObject>> list = new List<IColumn<IGenericObject>>();
            IColumn<IGenericObject> column;
            column = CreatePropertyColumn("Name");
            list.Add(column);
            // The value column is kept in a field; the type box reads the type of the selected row
            // from it.
            m_CurrentValueColumn = CreatePropertyColumn("Value");

            list.Add(m_CurrentValueColumn);

            return list;
        }

        private IEnumerable<IGenericObject> UnfoldGenericObject(IGenericObject gO)
        {
            // Uses the "Unfold" children that the fold property needs to reach the per-object rows
            // merged under one folded row.
            return WrapTypelessEnumerable<IGenericObject>.Create((IEnumerable)gO.GetChildren("Unfold"));
        }

        public static IColumn<IGenericObject> ColumnCreationStandard(IProperty<IGenericObject, object> prop, string columnName)
        {
            PropertyColumn<IGenericObject> propColumn;
            propColumn = new PropertyColumn<IGenericObject>(prop);
            propColumn.Caption = columnName;
            return propColumn;
        }

        /// <summary>
        /// A standard functor to create a PropertyColumn
        /// </summary>
        /// <param name="additionalInfoFunctor">Functor giving for a column name the additional information functor of the column property.</param>
        /// <returns>Standard column creation functor.</returns>
        public static Functor<IProperty<IGenericObject, object>, string, IColumn<IGenericObject>> GetColumnCreationFunctor(Functor<String, Functor<String, object>> additionalInfoFunctor)
        {
            return delegate(IProperty<IGenericObject, object> prop, String columnName)
            {
                SimpleProperty<IGenericObject, object> simpleProperty = new SimpleProperty<IGenericObject, object>();
                simpleProperty.SetFunctionsFromProperty(prop);

                if (additionalInfoFunctor != null)
                {
                    simpleProperty.AdditionalInformationFunctor = additionalInfoFunctor(columnName);
                }

                PropertyColumn<IGenericObject> propColumn;
                propColumn = new PropertyColumn<IGenericObject>(simpleProperty);
                propColumn.SetLocalCaption(columnName);
                return propColumn;
            };
        }

		/// <summary>
		/// Summarises the values of a folded row. With one distinct text the text itself is shown;
		/// two texts come out like "a (3), b (1)"; three or more are shown as a count only.
		/// </summary>
		private object CombineAccumulatedValues(IFunction<TypedValue<object>, int> accumulated)
		{
			ExtendedDictionary<string, int> counts = 
                new ExtendedDictionary<string, int>(null, (string x) => 0, true, false);

			foreach (TypedValue<object> tV in accumulated.PreSet)
			{
				string s = tV.ToString();
				// A null text is counted as an empty string, so null and empty values fall into
				// the same bucket.
				if (s == null)
				{
					s = "";
				}
				// Values whose text matches are added together, even when their types differ.
				counts[s] += accumulated.Apply(tV);
			}
			// If there is only one value, there is nothing we have to do
			if (counts.Count == 1)
			{
				return counts.Keys.AccessIndex(0);
			}
			List<string> keyList = new List<string>();
            keyList.AddRange(counts.Keys);
			// Sorting keeps the order of the two-value summary fixed, whatever the order of the
			// objects.
			keyList.Sort();
            int keyCount = keyList.Count;
			switch (keyCount)
			{
				// Cannot be reached, because a single key already returned above.
				case 1:
					return Localization.Localize("1 Different Value", "PropertyTreeView.CombineAccumulatedValues", "PropertyTreeView", "Caption", keyList[0], counts[keyList[0]]);
				case 2:
                    // The function mapper converts a pair of a value string and its count into a string.

                    Functor<object, object> mapper = delegate (object obj)
					{
						Pair<string, int> keyCountPair = (Pair<string, int>)obj;
						StringBuilder result = new StringBuilder();
						result.Append(keyCountPair.First);
						result.Append(" (");
						result.Append(keyCountPair.Second);
						result.Append(")");
						return result.ToString();
					};
					// This maps the string s to a pair with the string and its count.
					Functor<string, Pair<string, int>> mapFromKeyToKeyCountPair = delegate(string s)
					{
						return FTuple.Get(s, counts[s]);
					};
                    // The pairs are joined into one string.
					return Localization.Localize("2 Different Values:", "PropertyTreeView.CombineAccumulatedValues", "PropertyTreeView", "Caption", CompareEnumerables.ToString((IEnumerable)CompareEnumerables.Map(keyList, mapFromKeyToKeyCountPair), mapper, ", "));
				default:
					return Localization.Localize("Many Different Values:", "PropertyTreeView.CombineAccumulatedValues", "PropertyTreeView", "Caption", keyCount);
			}
		}

		private IType CombineTypes(IReadSet<IType> types)
        {
			// A single type is used as it stands; more than one type needs the configured
			// combining functor, and without that functor the type is null.
			if (types.Count == 1)
			{
				return types.AccessIndex(0);
			}
			Functor<IReadSet<IType>, IType> combineITypesFunctorLambda = Settings.combineITypesFunctor;
			if (combineITypesFunctorLambda != null)
			{
				return combineITypesFunctorLambda(types);
			}
			return null;
		}


		private IType CombineTypeAccumulatedValues(IFunction<TypedValue<object>, int> accumulated)
		{
			IType iType = ITypeServicePoint.ITypeType;
			// Types are compared with the type system's own comparer when one is available, so
			// equal types merge into one entry.
			IEqualityComparer<object> equalityComparer = EqualityComparer<object>.Default;
			if (iType != null)
			{
				equalityComparer = iType.EqualityComparer;
			}
			SetSupportingNull<object> setSupportingNull = SetSupportingNull<object>.Create(equalityComparer);

			setSupportingNull.Add(CompareEnumerables.Map(accumulated.PreSet, delegate(TypedValue<object> tV)
			{
				return tV.Type;
			}));
			
			ExtensionSet<IType, object> types = new ExtensionSet<IType, object>(null, setSupportingNull, null, (out object obj, IType type) => { obj = type; return true; },
				(out IType type, object obj) => { type = (IType)obj; return true; });


			IType iType2 = CombineTypes(types);
			return MultiValueSingleType(iType2);
		}


		private IColumn<IGenericObject> CreatePropertyColumn(string columnName)
        {
            // Each column gets its own generic object property, and it is recorded so that
            // ResetForest can reset it.
            GenericObjectProperty<IGenericObject, object> columnProperty = new GenericObjectProperty<IGenericObject, object>(columnName, new List<IGenericObject>());
            m_ColumnProperties.Add(columnProperty);
            
            var prop = (IProperty<IGenericObject, object>)columnProperty;
			if (FoldProperties)
			{
                var unfold = new FoldProperty<IGenericObject, IGenericObject, object, object>(prop, UnfoldGenericObject);
                var tempF = (Functor<IFunction<TypedValue<object>, int>, IType>)CombineTypeAccumulatedValues;
                var tempF1 = (Functor<IFunction<TypedValue<object>, int>, object>)CombineAccumulatedValues;
                unfold.SetGatherAllAccumulatorFunctors(tempF, tempF1);
                
                // The cache compares by reference only, so the cached values of folded rows are
                // never shared between rows that merely have the same name.
                var cacheProperty = new CacheProperty<IGenericObject, object>(unfold, new MyEqualityComparerFolded());

                prop = cacheProperty;

                
                // Both the inner property and the cache are recorded; each one has event knowledge
                // that must be reset on every rebuild.
                m_ColumnProperties.Add(cacheProperty);
            }
			Functor<IProperty<IGenericObject, object>, string, IColumn<IGenericObject>> f = this.ColumnCreationFunctor;
            if (f != null)
            {
                return f(prop, columnName);
            }
            else
            {
                return ColumnCreationStandard(prop, columnName);
            }
        }

		private void UpdateTypeBox()
		{
			string s = null;
			// The type system is looked up once and then kept; until it exists the type box stays
			// empty.
			if (m_ITypeIType == null)
			{
				m_ITypeIType = ITypeServicePoint.ITypeType;
			}
			if (m_ITypeIType != null)
			{
                IGenericObject genericObject = null;
                // Only the first selected row is used; with an empty selection the text is null.
                foreach (IGenericObject gO in PropertySelection)
                {
                    genericObject = gO;
                    break;
                }
				s = GetTypeText(genericObject);
			}
			m_TypeTextBox.Text = s;
		}

		private void UpdateTextInfoBox()
		{
			if (m_InfoBoxContentsFunctor != null)
			{
                IGenericObject selObj = null;
                foreach (IGenericObject gO in PropertySelection)
                {
                    selObj = gO;
                    break;
                }
                string infoText = GetInfoText(selObj);
                ExtendedDictionary<string, object> ed = new ExtendedDictionary<string, object>();
                ed["Text"] = infoText;
                torneTec.Common.Foundation.GUIDataStructures.Misc.AdditionalControlData.CallMethod(InfoBox, "SetUntypedText", ed);
			}
        }

        private void InitializeTextInfoBox()
        {
			if (m_InfoBoxContentsFunctor != null)
			{
				(textSplitter as SplitContainer).Panel2Collapsed = false;
            }
            else
            {
				(textSplitter as SplitContainer).Panel2Collapsed = true;
            }
        }

        private void SetControlSizeValues()
        {
            SizeF desiredSizeOfControl = m_SizeOfControl;
            Width = (int)(desiredSizeOfControl.Width);
            Height = (int)(desiredSizeOfControl.Height);
            SizeF desiredSizeOfInfoBox = m_SizeOfInfoBox;
            // The splitter is moved only when the info box asks for at most half of the height;
            // for example a height of 300 and an info box of 100 give a splitter distance of 300 −
            // 100 − splitter width.
            if (desiredSizeOfInfoBox.Height <= this.Height * 0.5)
            {
                (this.textSplitter as SplitContainer).SplitterDistance = this.Height - (int)(desiredSizeOfInfoBox.Height) - (this.textSplitter as SplitContainer).SplitterWidth;
            }
        }

        private Functor<T, IProperty<T, object>, Functor<string, IProperty<T, object>>> GetColumnPropertyFunctor()
        {
            return delegate(T selObject, IProperty<T, object> objectProperty)
            {
                // The caption and the order number are read once, when the row is created, and are
                // not read again later.
                object name = objectProperty.AdditionalInformation("Caption"); 
                SimpleProperty<T, object> nameProperty = new SimpleProperty<T, object>();
                nameProperty.SetGetterFunction((T c) => Localization.LocalizeTypedDefault(name, "Property", "PropertyTreeView.NameColumn", DynamicEnvironment));

                SimpleProperty<T, object> textInfoProperty = new SimpleProperty<T, object>();
                // The info text getter calls the contents functor directly and would fail when no
                // functor is set, but it is only read by UpdateTextInfoBox, which checks for that.
                textInfoProperty.SetGetterFunction((T c) => m_InfoBoxContentsFunctor(selObject, objectProperty));

                SimpleProperty<T, object> helpIDProperty = new SimpleProperty<T, object>();
                helpIDProperty.SetGetterFunction((T c) => m_HelpIDFunctor(selObject, objectProperty));

				SimpleProperty<T, object> propertyProperty = new SimpleProperty<T, object>();
				propertyProperty.SetGetterFunction((T c) => objectProperty);

				object orderNumberObject = objectProperty.AdditionalInformation("OrderNumber");
				double orderNumber = 0;
				if (orderNumberObject != null)
				{
					// The order number must be boxed as a double; another numeric type fails the
					// cast here.
					orderNumber = (double)orderNumberObject;
				}
				SimpleProperty<T, object> orderNumberProperty = new SimpleProperty<T, object>();
                orderNumberProperty.SetGetterFunction((T c) => orderNumber);

                return
(propName) =>
{
    // Maps the names the tree asks for to row properties; unknown names give null.
    switch (propName)
    {
        case "Name":
            return nameProperty;
        case "Value":
            return objectProperty;
        case "InfoText":
            return textInfoProperty;
        case "HelpID":
            return helpIDProperty;
        case "Property":
			return propertyProperty;
		case "OrderNumber":
			return orderNumberProperty;
        default:
            return null;
    }
};
};
        }

        private class MyEqualityComparer : EqualityComparer<IGenericObject>
        {

            public override bool Equals(IGenericObject x, IGenericObject y)
            {
                // If one of them is null, they are equal only if both are null.
                if ((x == null) || (y == null))
                {
                    return (x == y);
                }

                if (x == y)
                {
                    return true;
                }

                object name = x.GetPropertyValue1("Name");
                object name2 = y.GetPropertyValue1("Name");

                // Rows are equal when their "Name" values are equal, so rows with the same name
                // from different objects are folded together.
                return Object.Equals(name, name2);
            }

            public override int GetHashCode(IGenericObject obj)
            {
                if (obj == null)
                {
                    return 0;
                }

                var genObj = obj as PropertyBasedGenericObject<T,object>;

                if(genObj == null)
                {
                    return obj.GetHashCode();
                }

                object result = genObj.GetPropertyValue1("Name");
                if (result == null)
                {
                    // Every row without a name gets the same hash code, consistent with Equals
                    // treating null names as equal.
                    return 123;
                }
                return result.GetHashCode();
            }
        }


        private class MyEqualityComparerFolded : EqualityComparer<IGenericObject>
        {
            public override bool Equals(IGenericObject x, IGenericObject y)
            {
                // If one of them is null, they are equal only if both are null.
                if ((x == null) || (y == null))
                {
                    return (x == y);
                }

                if (x == y)
                {
                    return true;
                }
                return false;
            }

            public override int GetHashCode(IGenericObject obj)
            {
                if (obj == null)
                {
                    return 0;
                }

                return obj.GetHashCode();
            }
        }
    }
}
