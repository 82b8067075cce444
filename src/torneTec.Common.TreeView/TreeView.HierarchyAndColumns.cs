using System;
using System.ComponentModel.Design;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIDataStructures.Images;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.GraphAlgorithms;
using torneTec.Common.Foundation.BasicDataStructures;

using DevExpress.LookAndFeel;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Columns;

namespace torneTec.Common.TreeView
{
    using torneTec.Common.Foundation.FundamentalTypes;
    using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
    using torneTec.Common.Foundation.GUIInterfaces;

    /// <summary>
    /// Generic implementation of the tree view using DevExpress
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public partial class TreeView<T> : TreeViewBase, IHierarchyVisualization<T>, IColumnVisualization<T>, IIconHierarchyVisualization<T>, ISelectionVisualization<T>,
        ISelectionProvider<T>, IDrawDropOnDescriptionTarget<T>, IHelpFunctorSupporter, IDebug
    {
        #region ITreeView<T> Members

        public override void CloseAndOpenEditor()
        {
            CloseEditor();

            // Raise the reopen flag so handlers that run while the editor is shown again can tell
            // it apart from a fresh edit; the finally clears it even if ShowEditor throws.
            reopeningEditor = true;

            try
            {
                TreeList.ShowEditor();
            }
            finally
            {
                reopeningEditor = false;
            }
        }

        public override void CloseEditor()
        {
            // Called off the UI thread, this re-enters itself through DoInvoke on the control's
            // thread and returns, so TreeList is only touched on the UI thread.
            if (InvokeRequired)
            {
                Functor<object> f = () => { CloseEditor(); return null; };
                DoInvoke(f);
                return;
            }

            TreeList.CloseEditor();
        }

        public void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                // Maps the DevExpress column back to the IColumn<T> that was tagged onto it in
                // AddColumn.
                IColumn<T> column = GetColumnImplementation(e.Column);

                // Every node in this control is expected to be a TreeNode carrying the row
                // element; any other node type fails this cast and goes to the catch below.
                T t = ((TreeNode)e.Node).Value;

                object o = e.Value;
                // Unwraps a TypedValue coming from the editor, so the column receives the plain
                // value.
                o = TypedValue.ExtractValue(o);

                // SetValue returning false is reported as an assertion, together with the view,
                // row, value and column as context.
                Assertion.Verify("TreeView", column.SetValue(t, o), "Value could not be set", 
                    FTuple.GetArg("TreeView",this),
                    FTuple.GetArg("Row", t),
                    FTuple.GetArg("Value", o),
                    FTuple.GetArg("Column",column));
            }
            catch (Exception exception)
            {
                // The exception is only rethrown when ReportException asks for it; otherwise it is
                // swallowed here so the grid keeps running after a failed write-back.
                if (ReportException("CellValueChangedEventHandler", exception))
                    throw exception;
            }
        }

        void CustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // A null repository item leaves the cell with the column's default editor.
            e.RepositoryItem = null;
        }

        void EditorLosesFocusEventHandler(object sender, EventArgs e)
        {

        }

        #endregion
        #region Hierarchy

        public bool ShowRoot
        {
            get { return TreeList.OptionsView.ShowRoot; }
            set { TreeList.OptionsView.ShowRoot = value; }
        }

        /// <summary>
        /// Defines the content of the control. Each element can have any number of children. The tree must not be modfied.
        /// This method will populate the control. The function is not thread safe.
        /// </summary>
        /// <param name="forest">Content of the tree. Can be <code>null</code> if the control should be emptied</param>
        /// <! -- not thread safe just because checking if the tree contents have changed would be quite expensive -->
        public void SetSeqForest(ISeqForest<T> forest)
        {
            // A plain sequence forest replaces any levelled forest, so the stale levelled view is
            // dropped first. The LevelledForest and Forest setters keep theirs.
            m_LevelledForest = null;
            SetSeqForestInternal(forest);
        }

        void SetSeqForestInternal(ISeqForest<T> forest)
        {
            // Passing the instance already shown does nothing, not even a repopulate. To refresh
            // the same forest, call Repopulate.
            if (m_SeqForest == forest)
                return;

            // Detach from the old forest before ReplaceAndReferenceCount swaps it out, so a
            // released forest no longer calls back into this view.
            if (m_SeqForest != null)
                m_SeqForest.Changed -= SeqForestChangedEventHandler;

            DisposableBase.ReplaceAndReferenceCount(ref m_SeqForest, forest);

            if (m_SeqForest != null)
                m_SeqForest.Changed += SeqForestChangedEventHandler;

            // Repopulate before invalidating the selection, so the selection is recomputed against
            // the new nodes.
            Repopulate();

            InvalidateTreeSelection();
        }


        /// <summary>
        /// Defines the content of the control. Each element can have any number of children. The tree must not be modfied.
        /// This function is not thread safe.
        /// </summary>
        /// <param name="forest">Content of the tree. Can be <code>null</code> if the control should be emptied</param>
        /// <! -- not thread safe just because checking if the tree contents have changed would be quite expensive -->
        public ISeqForest<T> SeqForest
        {
            get
            {
                // Both fields are read once into locals, so a concurrent change cannot pair the
                // filter with a different forest within one call.
                ISeqForest<T> internalValue = m_SeqForest;
                IProperty<IEnumerable<T>, bool> filter = filterProperty;

                // Without a filter or without a forest, the stored forest is returned as is.
                if (filter == null || internalValue == null)
                    return internalValue;

                // Each get builds a new filtered wrapper, so two reads are not reference-equal.
                // Use OriginalSeqForest when identity matters.
                ISeqForest<T> result = SeqForestCreator.CreateFiltered(internalValue, filter);

                return result;
            }
        }

        /// <summary>
        /// Call to find out which tree was used, independent from an external filter property.
        /// </summary>
        public ISeqForest<T> OriginalSeqForest
        {
            get { return m_SeqForest; }
        }

        /// <summary>
        /// May be used to change the tree forest type of the TreeView to a levelled forest. This function may throw an exception if the ISeqForest<T> isn't a levelled forest!
        /// </summary>
        public ILevelledForest<T> LevelledForest
        {
            get
            {
                return m_LevelledForest;
            }

            set
            {
                // The levelled forest is stored before the sequence forest is derived from it, and
                // unlike SetSeqForest it is not cleared afterwards.
                DisposableBase.ReplaceAndReferenceCount(ref m_LevelledForest, value);

                ISeqForest<T> newForest = null;
                
                if (value != null)
                {
                    // A null value gives a null sequence forest, which empties the control.
                    newForest = SeqForestCreator.CreateForILevelledForest(value);
                }

                SetSeqForestInternal(newForest);
            }
        }

        public IForest<T> Forest
        {
            set
            {
                ISeqForest<T> newForest = null;
                ILevelledForest<T> newLevelledForest = null;
                
                if( value != null )
                {
                    // Both views are built from the same IForest, so the levelled forest and the
                    // sequence forest always describe the same tree.
                    newForest = SeqForestCreator.CreateForIForest(value);
                    newLevelledForest = new ForestLevelledForest<T>(value);
                }

                DisposableBase.ReplaceAndReferenceCount(ref m_LevelledForest, newLevelledForest);
                SetSeqForestInternal(newForest);
            }
        }


        public void SetForestTransactionFunctor(Functor<TreeView<T>, IDisposable> f)
        {
            DisposableBase.ReplaceAndReferenceCount(ref m_ForestTransactionFunctor, f);
        }

        public IDisposable GetForestTransaction()
        {
            Functor<TreeView<T>, IDisposable> localFunctor = m_ForestTransactionFunctor;

            // With no functor set, or when the functor returns null, a no-op DisposableBase is
            // returned. Callers can then always dispose the result.
            if( localFunctor == null)
            {
                return new DisposableBase();
            }

            IDisposable d = localFunctor.Invoke(this);

            if(d == null)
            {
                d = new DisposableBase();
            }

            return d;
        }

        public IEqualityComparer<T> ElementEqualityComparer
        {
            get 
            {
                IEqualityComparer<T> localValue = m_ElementEqualityComparer;

                if(localValue != null)
                    return localValue;

                // Falls back to the default comparer for T when none has been set.
                return EqualityComparer<T>.Default; 
            }

            set 
            {
                m_ElementEqualityComparer = value; 
            }
        }


        /// <summary>
        /// This function lets the ITreeView<T> completely refresh itself. Depending on the setting of the forest given to the control
        /// it may try  to keep the expand/shrink node state through a Repopulate operation.
        /// </summary>
        public void Repopulate()
        {
            Repopulate1();
        }


        /// <summary>
        /// This function lets the client determine the 'expand' state of a node. The functor instance gets a pair of int,T as an input. 
        /// The int value is the depth in the tree, first level 0, and T defines the value of the "current node". Function return main.FALSE 
        /// if the node should be shrinked, other wise return main.TRUE to have it expanded initially.
        /// This function is guranteed to be called before the level is presented/"realized". Note that the function is only used initially 
        /// (if not otherwise specified). If you call Repopulate afterwards any existing expand/collapse information may be used to 
        /// update the presentation.
        /// </summary>
        public Functor<Pair<int, T>, bool> InitiallyExpanded
        {
            get { return m_InitiallyExpanded; }
            set { DisposableBase.ReplaceAndReferenceCount(ref m_InitiallyExpanded, value); }
        }

        public void SetInitiallyExpanded(Functor<T, bool> f)
        {
            // Adapts a per-element predicate to the (depth, element) signature by ignoring the
            // depth: for (2, x) only f(x) is evaluated.
            var concat = new ConcatFunctors<Pair<int, T>, T, bool>(f, Pair<int, T>.SecondComponent);
            this.InitiallyExpanded = concat.Apply;
        }

        public void AdjustExpansionState(Functor<IEnumerable<int>, Bool3> isExpandedFunctor)
        {
            // A null functor leaves the current expansion state untouched.
            if (isExpandedFunctor == null)
                return;

            DoAdjustExpansionState(isExpandedFunctor);
        }


        /// <summary>
        /// This function lets the client react on changes of the 'expand' state of a node. The functor instance gets a T as input that defines
        /// which node has gotten expanded/shrinked. If null is passed as an argument do nothing (but don't erase the stored value)
        /// If IsThreadSave returns false this function shouldn't call the Behaviour or modify the Behaviour during
        /// a call to this function (may immediately return without doing anything in that case).
        /// </summary>
        public VoidFunctor<object> NodeExpandStateChangedFunctor
        {
            get { return nodeExpandedChangedFunctor; }
            set { nodeExpandedChangedFunctor = value; }
        }


        /// <summary>
        /// This functor lets the client define equivalence classes for tree nodes. All nodes t for which the functor returns an equal
        /// not-null value t being the same equivalence class representative are displayed as having the same node element.
        /// Defaults to null (and causes no exchange).
        /// </summary>
        public Functor<T,T> HierarchyElementConverterFunctor
        {
            get { return m_HierarchyElementConverterFunctor; }
            set { m_HierarchyElementConverterFunctor = value; }
        }

        public T ConvertHierarchyElement(T t)
        {
            Functor<T,T> localFunctor = HierarchyElementConverterFunctor;

            // Without a converter every element stands for itself.
            if( localFunctor == null )
                return t;

            return localFunctor(t);
        }

        #endregion
        #region Icon hierarchy

        public void SetImageList(ExtendedImageList eIL)
        {
            m_ImageList = eIL;       
        }

        #endregion
        #region Column

        public IEnumerable<IColumn<T>> GetVisibleColumns()
        {
            List<IColumn<T>> result = new List<IColumn<T>>();

            // Only visible columns are returned, in the order TreeList.VisibleColumns yields them.
            foreach(TreeListColumn c in TreeList.VisibleColumns)
            {
                IColumn<T> currentColumn = GetColumnImplementation(c);
                result.Add(currentColumn);
            }
            return result;
        }

        /// <summary>
        /// Collects the changes of the columns to send them to the underlying control.
        /// </summary>
        void ReportColumnsChanged(object sender, ForestChangedEventArgs<IColumn<T>> eA)
        {
            // Read into a local so a concurrent Columns set cannot null it between the check and
            // the call.
            var localFunctor = m_ColumnsChangedReportFunctor;

            if (localFunctor != null)
                localFunctor.Apply((IForest<IColumn<T>>)sender, eA);
        }

        /// <summary>
        /// Defines which columns are visible.
        /// The function is not thread safe. It can throw a torneTec.Foundation.Logging.GenericInternalException if the given given size doesn't suit the general needs (not thread save).
        /// If the given number of columns doesn't suit the needs of a TreeView<T> it may throw a torneTec.Foundation.Logging.GenericInternalException too.
        /// </summary>
        /// <param name="forest">
        /// The tree of columns to use. May be null to erase any columns
        /// </param>
        public IForest<IColumn<T>> Columns
        {
            get { return m_Columns; }
            set
            {
                lock (LockObject)
                {
                    // Detach from the old column forest and the old reporter before replacing
                    // them, so no change events arrive while the columns are rebuilt.
                    if (this.m_Columns != null)
                        this.m_Columns.Changed -= ColumnsChangedEventHandler;

                    if (this.m_ColumnsChangedReportFunctor != null)
                        ((BasicForest<IColumn<T>>)currentColumnsForest).Changed -= ReportColumnsChanged;

                    DisposableBase.ReplaceAndReferenceCount(ref m_Columns, value);
                    // The new value doubles as the change reporter only if it implements the
                    // reporter interface; otherwise this is null and nothing is reported.
                    m_ColumnsChangedReportFunctor = value as IVoidFunctor<IForest<IColumn<T>>, ForestChangedEventArgs<IColumn<T>>>;

                    if (this.m_Columns != null)
                        this.m_Columns.Changed += ColumnsChangedEventHandler;

                    //this updates the control itself
                    this.ColumnsChangedEventHandler(null, null);

                    //this updates the overall column sequence forest
                    currentColumnsForest.Decorated = GetRealCurrentColumnsForest();

                    // The reporter is attached last, so the rebuild above is not reported back to
                    // it.
                    if (this.m_ColumnsChangedReportFunctor != null)
                        ((BasicForest<IColumn<T>>)currentColumnsForest).Changed += ReportColumnsChanged;
                }
            }
        }

        int GetColumnOrder(TreeListColumn column1, TreeListColumn column2)
        {
            // VisibleIndex is -1 for hidden columns. The two branches below handle both indices
            // set and both -1.
            int di1 = column1.VisibleIndex;
            int di2 = column2.VisibleIndex;

            //if both have a col index then colums have explicit position.
            if (di1 >= 0 && di2 >= 0)
            {
                return Comparer<int>.Default.Compare(di1, di2);
            }



            //neither has a col index. sort by caption
            if (di1 == -1 && di2 == -1)
            {
                return Comparer<string>.Default.Compare(column1.Caption, column2.Caption);
            }

            //only one has an index. sort the one with the col. index first
            // signum (di2-di1)  switches side of -1 and +1

            return -Comparer<int>.Default.Compare(di1, di2);
        }


        IEnumerable<IColumn<T>> GetColumnSequence()
        {
            // Sorting a copy leaves TreeList.Columns in its own order.
            List<TreeListColumn> collectedColumns = new List<TreeListColumn>(TreeList.Columns);

            collectedColumns.Sort(GetColumnOrder);

            // Deferred: the mapping to IColumn<T> runs each time the sequence is enumerated.
            var result = from column in collectedColumns select GetColumnImplementation(column);

            return result;
        }

        IForest<IColumn<T>> GetRealCurrentColumnsForest()
        {
            FunctorBasedForest<IColumn<T>> result = new FunctorBasedForest<IColumn<T>>(GetColumnSequence);

            EventHandler eventHandler = delegate(object sender, EventArgs eA)
            {
                ColumnPosition();
            };

            ColumnChangedEventHandler columnChangedEventHandler = delegate
            {
                // A change to any column is reported with null arguments.
                ReportColumnsChanged(null, null); //this isn't called for each event, just one event is fired, so we have to check additional information later.
            };

            // The TreeList events are only subscribed while the forest has listeners, and are
            // removed when the last one disconnects.
            result.ChangedWrapper.SetConnectFunctors(
                delegate(object o)
                {
                    //connecting
                    TreeList.ColumnPositionChanged += eventHandler;
                    TreeList.ColumnChanged += columnChangedEventHandler;
                },
                delegate(object o)
                {
                    //disconnecting
                    TreeList.ColumnPositionChanged -= eventHandler;
                    TreeList.ColumnChanged -= columnChangedEventHandler;
                }
                );
        
            return result;
        }



        /// <summary>
        /// Call this function to get the the overall columns sequence forest. This may differ from
        /// IColumnVisualisation(T).Columns if other IColumn<T> are enambled/disabled by the user or some other TreeView<T> 
        /// (a tree grid considered a single TreeView<T>) functionality like a search.
        /// </summary>
        public IForest<IColumn<T>> CurrentColumns
        {
            get { return this.currentColumnsForest; }
        }

        
        /// <summary>
        /// Call this function to remove all columns
        /// The function is not thread safe. It can throw a torneTec.Foundation.Logging.GenericInternalException if the given given size doesn't suit the general needs (not thread save).
        /// If the given number of columns doesn't suit the needs of a TreeView<T> it may throw a torneTec.Foundation.Logging.GenericInternalException too.
        /// </summary>
        public void ClearColumns()
        {
            // BeginUpdate/EndUpdate batch the removals into one layout pass.
            TreeList.BeginUpdate();

            foreach (IColumn<T> c in m_ColumnList)
            {
                c.Changed -= ColumnContentsChangedEventHandler;
                // Releases the reference that AddColumn took on each column and removes its change
                // handler.
                DisposableBase.DecrementRefCounter(c);
            }

            this.m_ColumnList.Clear();
            TreeList.Columns.Clear();

            m_CacheCounters.Clear();
            m_MaxAbsoluteColumnIndex = 0;
            // The cache counter moves on, so cached entries from the cleared columns no longer
            // match the current generation.
            m_CurrentCacheCounter++;

            TreeList.EndUpdate();

            StrongInvalidate();
        }

        /// <summary>
        /// Adds a column to the layouts and connects a eventhandler.
        /// </summary>
        /// <param name="col"></param>
        public void AddColumn(IColumn<T> col)
        {
            if (InvokeRequired)
            {
                Functor<object> f = () => { AddColumn(col); return null; };
                DoInvoke(f);
                return;
            }


            // Marks an add in progress until ResetCurrentColumnOperation near the end of this
            // method.
            SetCurrentColumnOperation(ColumnOperations.Add);

            //the owner must be set before the width is set to avoid necessary calls to stand application element
            m_ColumnList.Add(col); 
            DisposableBase.IncrementRefCounter(col);

            TreeListColumn c = TreeList.Columns.Add();

            // Stamps the new column's absolute index with the current cache generation and tracks
            // the highest index used.
            m_CacheCounters[c.AbsoluteIndex] = m_CurrentCacheCounter;
            m_MaxAbsoluteColumnIndex = Math.Max(m_MaxAbsoluteColumnIndex, c.AbsoluteIndex);

            SetTagColumn(c, col);

            c.OptionsFilter.AllowFilter = false;

            bool visible = true;
            col.AdditionaInformationTyped("Visible", ref visible);

            // After Add, Count already includes the new column, so a visible column is placed
            // after all existing ones.
            if (visible)
                c.VisibleIndex = TreeList.Columns.Count;

            string nameF = col.Caption;
            if (nameF != null)
            {
                c.Caption = nameF;
            }

            // Computed after VisibleIndex is set, because the standard width depends on it; the
            // current width is passed as fallback.
            c.Width = GetStandardColumnWidth(c.VisibleIndex, col, c.Width);

            int i = 0;

            if (col.AdditionaInformationTyped("MinWidth", ref i))
            {
                c.MinWidth = i;
            }

            c.OptionsColumn.AllowEdit = col.ColumnIsEditable;

            string sF = null;

            // "left" and "right" are matched case-insensitively; any other value leaves Fixed
            // unchanged.
            if (col.AdditionaInformationTyped("Fixed", ref sF))
            {
                if (sF.ToLower() == "left")
                    c.Fixed = FixedStyle.Left;
                else if (sF.ToLower() == "right")
                    c.Fixed = FixedStyle.Right;
            }

            // b is reused for each flag below; each option is only changed when its key is
            // present.
            bool b = true;

            if (col.AdditionaInformationTyped("AllowFocus", ref b))
            {
                c.OptionsColumn.AllowFocus = b;
            }
            if (col.AdditionaInformationTyped("AllowMove", ref b))
            {
                c.OptionsColumn.AllowMove = b;
            }
            if (col.AdditionaInformationTyped("AllowMoveToCustomizationForm", ref b))
            {
                c.OptionsColumn.AllowMoveToCustomizationForm = b;
            }
            if (col.AdditionaInformationTyped("AllowSize", ref b))
            {
                c.OptionsColumn.AllowSize = b;
            }
            if (col.AdditionaInformationTyped("AllowSort", ref b))
            {
                c.OptionsColumn.AllowSort = b;
            }
            if (col.AdditionaInformationTyped("FixedWidth", ref b))
            {
                c.OptionsColumn.FixedWidth = b;
            }
            if (col.AdditionaInformationTyped("ShowInCustomizationForm", ref b))
            {
                c.OptionsColumn.ShowInCustomizationForm = b;
            }

            string sM = null;

            if (col.AdditionaInformationTyped("SortMode", ref sM))
            {
                // A missing value and "Default" both mean the default sort mode; any unknown name
                // throws.
                switch (sM)
                {
                    case null:
                    case "Default":
                        c.SortMode = DevExpress.XtraGrid.ColumnSortMode.Default;
                        break;
                    case "DisplayText":
                        c.SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
                        break;
                    case "Value":
                        c.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
                        break;
                    default:
                        throw new NotSupportedException("SortMode '" + sM + "' not supported");
                }

            }

            Functor<object, object, int> comparer = null;

            if (col.AdditionaInformationTyped("Comparer", ref comparer))
            {
                // The comparer is stored on the column tag for later custom sorting.
                SetTagComparer(c, comparer);
            }

            // Subscribed after setup, so the settings above raise no content-change events.
            col.Changed += ColumnContentsChangedEventHandler;

            ResetCurrentColumnOperation();

            StrongInvalidate();
        }

        /// <summary>
        /// The function is not thread safe. It can throw a torneTec.Foundation.Logging.GenericInternalException if the given given size doesn't suit the general needs.
        /// </summary>
        /// <param name="prop"></param>
        public void AddColumn(IProperty<T, object> prop)
        {
            PropertyColumn<T> col = new PropertyColumn<T>(prop);
            // Gives up this method's reference without freeing, so the reference taken in
            // AddColumn owns the column.
            col.DecrementRefCounterNoFree();
            AddColumn(col);
        }

        /// <summary>
        /// The function is not thread safe. It can throw a torneTec.Foundation.Logging.GenericInternalException if the given given size doesn't suit the general needs.
        /// </summary>
        /// <param name="prop"></param>
        public void AddColumn(IFunction<T, object> col, string caption)
        {
            SimpleProperty<T, object> prop = new SimpleProperty<T, object>();
            // Same ownership handover as above: the property stays alive through the column that
            // wraps it.
            prop.DecrementRefCounterNoFree();
            prop.GetterFunction = col;

            ExtendedDictionary<string, object> ed = new ExtendedDictionary<string, object>();
            // The caption reaches the column through additional information under the key
            // "Caption".
            ed["Caption"] = caption;
            prop.AdditionalInformationFunctor = ed.Apply; 

            AddColumn(prop);
        }


        /// <summary>
        /// The function is not thread safe. It can throw a torneTec.Foundation.Logging.GenericInternalException if the given given size doesn't suit the general needs (not thread save).
        /// If the given number of columns doesn't suit the needs of a TreeView<T> it may throw a torneTec.Foundation.Logging.GenericInternalException too.
        /// </summary>
        /// <param name="prop"></param>
        public void AddColumn(Functor<T, object> col, string caption)
        {
            SimpleFunction<T, object> prop = new SimpleFunction<T, object>(col);
            // Same handover for the wrapped functor.
            prop.DecrementRefCounterNoFree();

            AddColumn(prop, caption);
        }


        /// <summary>
        /// If the tree was already pouplated it has to be repopulated to make sure cells show their values.
        /// </summary>
        /// <param name="cE">
        /// An enumerator of columns used for the nodes of one level.
        /// </param>
        public void AddColumns(IEnumerator<IColumn<T>> cE)
        {
            // A null enumerator adds nothing, and is checked before marshalling to the UI thread.
            if (cE == null)
                return;

            if (InvokeRequired)
            {
                Functor<object> f = () => { AddColumns(cE); return null; };
                DoInvoke(f);

                return;
            }

            // One update batch around all additions, so the layout is recalculated once.
            TreeList.BeginUpdate();

            if (cE != null)
            {
                bool b = cE.MoveNext();
                while (b)
                {
                    AddColumn(cE.Current);
                    b = cE.MoveNext();
                }
            }



            TreeList.EndUpdate();
        }

        /// <summary>
        /// If the tree was already pouplated it has to be repopulated to make sure cells show their values.
        /// </summary>
        /// <param name="cE">
        /// An enumerable of columns used for the nodes of one level.
        /// </param>
        public void AddColumns(IEnumerable<IColumn<T>> cE)
        {
            if (cE == null)
                return;

            AddColumns(cE.GetEnumerator());
        }


        /// <summary>
        /// Clears all columns and sets up the new ones. This function calls ClearColumns and AddColumns so read their documentation for more information.
        /// The function is not thread safe. It can throw a torneTec.Foundation.Logging.GenericInternalException if the given given size doesn't suit the general needs (not thread save).
        /// If the given number of columns doesn't suit the needs of a TreeView<T> it may throw a torneTec.Foundation.Logging.GenericInternalException too.
        /// You have to repopulate the tree control.
        /// </summary>
        /// <param name="cE">Enumerator of columns used for the nodes of one level.</param>
        public void SetColumns(IEnumerator<IColumn<T>> cE)
        {
            if (InvokeRequired)
            {
                Functor<object> f = () => { SetColumns(cE); return null; };
                DoInvoke(f);

                return;
            }

            TreeList.BeginUpdate();

            // Clears and adds inside one update batch. The rows still need Repopulate to show
            // values in the new columns.
            ClearColumns();
            AddColumns(cE);

            // A lone column is made immovable, because there is nothing to reorder it against.
            if (ColumnCount == 1)
            {
                foreach(TreeListColumn c in TreeList.Columns)
                {
                    c.OptionsColumn.AllowMove = false;
                }
            }

            TreeList.EndUpdate();
        }

        /// <summary>
        /// Clears all columns and sets up the new ones. This function calls ClearColumns and AddColumns so read their documentation for more information.
        /// The function is not thread safe. It can throw a torneTec.Foundation.Logging.GenericInternalException if the given given size doesn't suit the general needs (not thread save).
        /// If the given number of columns doesn't suit the needs of a TreeView<T> it may throw a torneTec.Foundation.Logging.GenericInternalException too.
        /// You have to repopulate the tree control.
        /// </summary>
        /// <param name="cE">An enumerable of columns used for the nodes of one level.</param>
        public void SetColumns(IEnumerable<IColumn<T>> cE)
        {
            SetColumns(cE.GetEnumerator());
        }


        /// <summary>
        /// This function returns the number of columns that are used in this TreeView<T>. This function is guranteed to be thread safe.
        /// </summary>
        public int ColumnCount
        {
            // Reads TreeList.Columns.Count directly, without marshalling to the UI thread.
            get { return TreeList.Columns.Count; }
        }

        public bool ColumnAutoWidth
        {
            get { return TreeList.OptionsView.AutoWidth; }
            set { TreeList.OptionsView.AutoWidth = value; }
        }

        public int ColumnMinWidth
        {
            get { return TreeList.MinWidth; }
            set { TreeList.MinWidth = value; }
        }
        #endregion
    }
}
