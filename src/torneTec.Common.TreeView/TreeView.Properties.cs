using System;
using System.Linq;
using DevExpress.Utils;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using System.Windows.Forms;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;
using System.Collections;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// generic implementation of the hierarchical tree view component
    /// </summary>
    /// <typeparam name="T">type of the nodes</typeparam>
    public partial class TreeView<T> : TreeViewBase, IHierarchyVisualization<T>, IColumnVisualization<T>, IIconHierarchyVisualization<T>, ISelectionVisualization<T>, ISelectionProvider<T>, IDrawDropOnDescriptionTarget<T>, IHelpFunctorSupporter, IDebug
    {
        #region some TreeNode related functions
        /// <summary>
        /// Set a property to show the type icon
        /// </summary>
        public IProperty<Pair<int, T>, object> TypeIcon
        {
            get { return m_TypeIcon; }
            set
            {
                // Property setters may be called from any thread; the tree list and its image
                // lists must only be touched on the UI thread, so the assignment is re-run there
                // through DoInvoke and the caller's thread does nothing more.
                if (InvokeRequired)
                {
                    DoInvoke(new Functor<object>(
                        () => { TypeIcon = value; return null; }));
                    return;
                }

                // The Changed handler is detached from the old property before the reference is
                // replaced, because after the swap the old instance is no longer reachable here
                // and would keep firing into this view.
                if (m_TypeIcon != null)
                {
                    m_TypeIcon.Changed -= IconChangedEventHandler;
                }
                // ReplaceAndReferenceCount releases the previous property and takes a reference on
                // the new one, so this view shares ownership with the caller; assigning the same
                // instance again must go through this call too, not a plain field write.
                DisposableBase.ReplaceAndReferenceCount(ref m_TypeIcon, value);

                // Without a type icon property the select image list is cleared so the tree list
                // reserves no icon space in front of the node text.
                if (m_TypeIcon == null)
                {
                    TreeList.SelectImageList = null;
                }
                else
                {
                    m_TypeIcon.Changed += IconChangedEventHandler;
                    // Type and state icons both use the same shared base image list, so an image
                    // added for one is visible to the other.
                    TreeList.SelectImageList = m_ImageList.BaseImageList;
                }

                // A full invalidate is needed because every visible row may now show a different
                // icon or none.
                StrongInvalidate();
            }
        }

        /// <summary>
        /// Set a type indicator property which depends on the tree node values (nodes of subtree appear with same value)
        /// </summary>
        /// <param name="p">property representing the type indicator</param>
        public void SetTypeIconProperty(IProperty<T, object> p)
        {
            SetTypeIconSimple(p);
        }

        /// <summary>
        /// Simplified interface for setting a type indicator property
        /// </summary>
        /// <param name="prop">property representing the type indicator, returning string for small images
        /// and FontIcon for font images</param>
        public void SetTypeIconSimple(IProperty<T, object> prop)
        {
            // The tree list asks for icons with a pair of an integer and the node value; this
            // adapter drops the integer by taking the second component, so the icon depends on the
            // node value only.
            ConcatFunctionProperty<Pair<int, T>, T, object> p = null;
            if (prop != null)
            {
                var f = new SimpleFunction<Pair<int, T>, T>
                    (Pair<int, T>.SecondComponent);
                // The freshly created function and property are handed down without their creation
                // reference, so that the next owner's reference-counted replace becomes the only
                // owner; decrementing without freeing keeps them alive until then.
                f.DecrementRefCounterNoFree();
                p = new ConcatFunctionProperty<Pair<int, T>, T, object>(prop, f);
                p.DecrementRefCounterNoFree();
            }
            // A null input reaches here as a null property and so removes the type icon.
            TypeIcon = p;
        }

        /// <summary>
        /// Simplified interface for setting a type indicator property
        /// </summary>
        /// <param name="f">property representing the type indicator, returning string for small images
        /// and FontIcon for font images</param>
        public void SetTypeIconSimple(IFunction<T, object> f)
        {
            SimpleProperty<T, object> p = null;
            if (f != null)
            {
                // The property is wrapped around the getter only; it has no setter, so the icon
                // value is read-only from the view's side.
                p = new SimpleProperty<T, object>();
                p.DecrementRefCounterNoFree();
                p.GetterFunction = f;
            }
            SetTypeIconSimple(p);
        }

        /// <summary>
        /// Simplified interface for setting a type indicator property
        /// </summary>
        /// <param name="f">function representing the type indicator, returning string for small images
        /// and FontIcon for font images</param>
        public void SetTypeIconSimple(Functor<T, object> f)
        {
            // A null functor passes through as null and clears the icon rather than wrapping a
            // null delegate.
            SetTypeIconSimple(f == null ? null : new SimpleFunction<T, object>(f));
        }

        /// <summary>
        /// Set a property to show the state icon
        /// </summary>
        public IProperty<Pair<int, T>, object> StateIcon
        {
            get { return m_StateIcon; }
            set
            {
                // Same UI-thread redirect as for TypeIcon; the rest of the setter runs only on the
                // UI thread.
                if (InvokeRequired)
                {
                    DoInvoke(new Functor<object>(
                        () => { StateIcon = value; return null; }));
                    return;
                }

                // Detach from the old state icon property before releasing it, for the same reason
                // as for TypeIcon.
                if (m_StateIcon != null)
                {
                    m_StateIcon.Changed -= IconChangedEventHandler;
                }
                DisposableBase.ReplaceAndReferenceCount(ref m_StateIcon, value);

                if (m_StateIcon == null)
                {
                    // Clearing the state image list removes the state icon column space from every
                    // row.
                    TreeList.StateImageList = null;
                }
                else
                {
                    m_StateIcon.Changed += IconChangedEventHandler;
                    TreeList.StateImageList = m_ImageList.BaseImageList;
                }

                StrongInvalidate();
            }
        }

        /// <summary>
        /// Set a state indicator property which depends on the tree node values (nodes of subtree appear with same value)
        /// </summary>
        /// <param name="p">property representing the state indicator</param>
        public void SetStateIconProperty(IProperty<T, object> p)
        {
            SetStateIconSimple(p);
        }

        /// <summary>
        /// Simplified interface for setting a state indicator property
        /// </summary>
        /// <param name="prop">property representing the state indicator, returning string for small images
        /// and FontIcon for font images</param>
        public void SetStateIconSimple(IProperty<T, object> prop)
        {
            ConcatFunctionProperty<Pair<int, T>, T, object> p = null;
            if (prop != null)
            {
                // As for type icons, the integer part of the pair is ignored and only the node
                // value decides the state icon.
                var f = new SimpleFunction<Pair<int, T>, T>
                    (Pair<int, T>.SecondComponent);
                // Released without freeing so the reference-counted replace in StateIcon becomes
                // the single owner.
                f.DecrementRefCounterNoFree();
                p = new ConcatFunctionProperty<Pair<int, T>, T, object>(prop, f);
                p.DecrementRefCounterNoFree();
            }
            StateIcon = p;
        }

        /// <summary>
        /// Simplified interface for setting a state indicator property
        /// </summary>
        /// <param name="f">property representing the state indicator, returning string for small images
        /// and FontIcon for font images</param>
        public void SetStateIconSimple(IFunction<T, object> f)
        {
            SimpleProperty<T, object> p = null;
            if (f != null)
            {
                p = new SimpleProperty<T, object>();
                p.DecrementRefCounterNoFree();
                p.GetterFunction = f;
            }
            SetStateIconSimple(p);
        }

        /// <summary>
        /// Simplified interface for setting a state icon property
        /// </summary>
        /// <param name="f">function representing the state indicator, returning string for small images
        /// and FontIcon for font images</param>
        public void SetStateIconSimple(Functor<T, object> f)
        {
            SetStateIconSimple(f == null ? null : new SimpleFunction<T, object>(f));
        }
        #endregion

        #region selection function set get
        /// <summary>
        /// Set a read set that represents the user selection in the tree view
        /// </summary>
        public IReadSet<T> SelectionReadSet
        {
            get { return m_SelectionReadSet; }
            set
            {
                // The selection read set is observed for changes so the view can follow selection
                // made by the application; the handler must move with the set or the old set keeps
                // driving this view.
                if (m_SelectionReadSet != null)
                {
                    m_SelectionReadSet.Changed -= ReadSelectionChangedEventHandler;
                }
                // Ownership is shared through reference counting; assigning null releases the
                // current set and stops following outside selection.
                DisposableBase.ReplaceAndReferenceCount(ref m_SelectionReadSet, value);
                if (m_SelectionReadSet != null)
                {
                    m_SelectionReadSet.Changed += ReadSelectionChangedEventHandler;
                }
            }
        }

        /// <summary>
        /// Set a set that is changed by the tree view in response to a change of the user selection
        /// </summary>
        public IChangeSet<T> SelectionChangeSet
        {
            get { return m_SelectionChangeSet; }
            set
            {
                // This set is only written by the view and not observed, so no event handler is
                // attached here.
                DisposableBase.ReplaceAndReferenceCount(ref m_SelectionChangeSet, value);
            }
        }
        #endregion

        #region main function set get

        /// <summary>
        /// Set a function to specify a context menu that will pop up when
        /// the user right-clicks on the header of the tree view.
        /// </summary>
        public Functor<object, ViewControllerEventArgs, ContextMenuStrip> HeaderMenuFunctor { get; set; }

        /// <summary>
        /// override property of IViewController analog to base class
        /// </summary>
        public override IViewController ViewController
        {
            get
            {
                return m_ViewController;
            }
            set
            {
                // The controllers are reference counted like the properties; assigning null
                // releases the current controller.
                DisposableBase.ReplaceAndReferenceCount(ref m_ViewController, value);
            }
        }

        /// <summary>
        /// override property of IViewControllerMouse analog to base class
        /// </summary>
        public override IViewControllerMouse ViewControllerMouse
        {
            get
            {
                return m_ViewControllerMouse;
            }
            set
            {
                DisposableBase.ReplaceAndReferenceCount(ref m_ViewControllerMouse, value);
            }
        }

        /// <summary>
        /// override property of IViewControllerKey analog to base class
        /// </summary>
        public override IViewControllerKey ViewControllerKey
        {
            get
            {
                return m_ViewControllerKey;
            }
            set
            {
                DisposableBase.ReplaceAndReferenceCount(ref m_ViewControllerKey, value);
            }
        }

        /// <summary>
        /// override property of IViewControllerDragDrop analog to base class
        /// </summary>
        public override IViewControllerDragDrop ViewControllerDragDrop
        {
            get
            {
                return m_ViewControllerDragDrop;
            }
            set
            {
                DisposableBase.ReplaceAndReferenceCount(ref m_ViewControllerDragDrop, value);
            }
        }
        #endregion

        #region filter function set get

        /// <summary>
        /// Set a property to specify which rows are currently displayed on the tree view based
        /// on the values of the tree nodes.
        /// </summary>
        /// <param name="filterProperty">property with written value true if the tree node should be shown and false if not</param>
        public void SetFilterProperty(IProperty<IEnumerable<T>, bool> filterProperty)
        {
            // The old filter is read before the replace because the field is overwritten by it and
            // the handler must be detached from the instance actually registered.
            var oldFilterProperty = this.filterProperty;
            if (oldFilterProperty != null)
            {
                oldFilterProperty.Changed -= FilterPropertyEventHandler;
            }
            DisposableBase.ReplaceAndReferenceCount(ref this.filterProperty, filterProperty);
            // The handler is attached to the argument, which after the replace is the same
            // instance as the field.
            if (filterProperty != null)
            {
                filterProperty.Changed += FilterPropertyEventHandler;
            }
            var treeList = TreeList;
            // TreeList may still be null during construction or teardown; the filter is then
            // applied later when the flag below is seen as stale.
            if (treeList != null)
            {
                // An expanded node that the old filter left without children gets them now.
                BuildChildrenOfExpanded(treeList.Nodes);
                treeList.FilterNodes();
            }
            // The flag is cleared after filtering, so the filter is treated as stale and
            // re-evaluated even after FilterNodes has run.
            isFilterUpToDate = false;
        }

        void BuildChildrenOfExpanded(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes)
        {
            foreach (TreeNode n in nodes.Cast<TreeNode>().ToList())
            {
                if (n.Expanded)
                    n.BeforeExpandEventHandler(this, n, null);
                BuildChildrenOfExpanded(n.Nodes);
            }
        }

        /// <summary>
        /// simplified interface to set a filter property
        /// </summary>
        /// <param name="filterProperty">property with function value true if tree node (or sole element of a multi
        /// selection) should be shown</param>
        public void SetFilterProperty(IProperty<T, bool> filterProperty)
        {
            // The single-node filter is lifted to a sequence filter; per the summary, a multi
            // selection with one element is judged by that element.
            var p = SeqProperty.CreateFromSimpleProperty<T, bool>(filterProperty);
            SetFilterProperty(p);
        }

        /// <summary>
        /// Get the filter property used to determine which rows are displayed.
        /// </summary>
        /// <returns>the property used for determination</returns>
        public IProperty<IEnumerable<T>, bool> GetFilterProperty()
        {
            return filterProperty;
        }

        /// <summary>
        /// property which yields an image for a column which is displayed in the tear-off filter window
        /// that opens on click (only in client mode)
        /// </summary>
        public IProperty<IColumn<T>, Image> ColumnFilterImageProperty
        {
            get { return columnFilterImageProperty; }
            // The field is a plain reference, not reference counted, and a change repaints the
            // whole view so filter images update.
            set { columnFilterImageProperty = value; StrongInvalidate(); }
        }

        /// <summary>
        /// Sets the property which yields an image for a column which is displayed in the tear-off filter window
        /// that opens on click (only in client mode)
        /// </summary>
        /// <param name="f">function yielding an image</param>
        public void SetColumnFilterImageProperty(IFunction<IColumn<T>, Image> f)
        {
            IProperty<IColumn<T>, Image> p = null;
            if (f != null)
            {
                // PropertyCreator wraps the function in a property; a null function gives a null
                // property and removes the filter image.
                p = PropertyCreator.GenericProperty<IColumn<T>, Image>(f);
            }
            ColumnFilterImageProperty = p;
        }

        /// <summary>
        /// Sets the property which yields an image for a column which is displayed in the tear-off filter window
        /// that opens on click (only in client mode)
        /// </summary>
        /// <param name="f">function yielding an image</param>
        public void SetColumnFilterImageProperty(Functor<IColumn<T>, Image> f)
        {
            IProperty<IColumn<T>, Image> p = null;
            if (f != null)
            {
                p = PropertyCreator.GenericProperty<IColumn<T>, Image>(f);
            }
            ColumnFilterImageProperty = p;
        }
        #endregion

        #region cell editable function set get
        /// <summary>
        /// Set a property which specifies if the cell editor (usually an edit box behind the cell) of a cell on
        /// move by cursor keys will become visible immediately without additional mouse click or keyboard input.
        /// </summary>
        public bool AllowCellMoveOnEdit
        {
            get { return TreeList.OptionsNavigation.MoveOnEdit; }
            set { TreeList.OptionsNavigation.MoveOnEdit = value; }
        }

        /// <summary>
        /// Set a property which specifies if a cell can be accessed by Tab key.
        /// </summary>
        public bool AllowMoveByTab
        {
            get { return TreeList.OptionsNavigation.UseTabKey; }
            set { TreeList.OptionsNavigation.UseTabKey = value; }
        }

        /// <summary>
        /// Open a cell editor directly after focusing the cell by mouse click or keyboard navigation
        /// </summary>
        public bool ImmediateEditor
        {
            get { return TreeList.OptionsBehavior.ImmediateEditor; }
            set { TreeList.OptionsBehavior.ImmediateEditor = value; }
        }

        /// <summary>
        /// Open a cell editor directly after mouse button is released (normally opens on mouse button down)
        /// </summary>
        public bool ShowEditorOnMouseUp
        {
            get { return TreeList.OptionsBehavior.ShowEditorOnMouseUp; }
            set { TreeList.OptionsBehavior.ShowEditorOnMouseUp = value; }
        }

        /// <summary>
        /// Hide the cell editor on double click on a writable cell.
        /// </summary>
        public bool EnableDoubleClickOnWritableCell
        {
            get { return enableDoubleClickOnWritableCell; }
            set { enableDoubleClickOnWritableCell = value; }
        }
        #endregion

        #region repository item function set get

        /// <summary>
        /// Sets a function f which returns for each type an item which specifies its cell editor.
        /// The item is an instance of class DevExpress.XtraEditors.Repository.RepositoryItem
        /// but shared for each node of the type. It specifies which cell editor should
        /// be opened for a writable cell (standard editors are text box, check box, combo box).
        /// f will be called for each ordered type, the value given to this set method is null, if the function is
        /// not defined, or the function returns null.
        /// </summary>
        [Obsolete("Use SetRepositoryItemFunctor1() instead")]
        public override Functor<IType, DevExpress.XtraEditors.Repository.RepositoryItem> RepositoryItem
        {
            // Reading this property always throws; the functor stored by the setter is reachable
            // only through GetRepositoryItemFunctor1.
            get { throw new Exception("Getting RepositoryItem is no longer supported"); }
            set
            {
                Functor<Pair<IType, bool>, DevExpress.XtraEditors.Repository.RepositoryItem>
                    p = null;
                if (value != null)
                {
                    // The legacy functor sees only the type; the bool half of the pair is ignored,
                    // so both values of it get the same editor item.
                    p = (Pair<IType, bool> pair) => { return value(pair.First); };
                }
                SetRepositoryItemFunctor(p);
            }
        }

        /// <summary>
        /// Sets a function f which returns for each type an item which specifies its cell editor.
        /// The item is an instance of class DevExpress.XtraEditors.Repository.RepositoryItem
        /// but shared for each node of the type. It specifies which cell editor should
        /// be opened for a writable cell (standard editors are text box, check box, combo box).
        /// f will be called for each ordered type, the value given to this function when setting is
        /// null, if the functor is not defined, or the function returns null.
        /// </summary>
        public override void SetRepositoryItemFunctor(Functor<Pair<IType, bool>, DevExpress.XtraEditors.Repository.RepositoryItem> f)
        {
            // The functor is reference counted like the other settings; null removes the editor
            // lookup.
            DisposableBase.ReplaceAndReferenceCount(ref m_RepositoryItemFunctor, f);
        }

        /// <summary>
        /// Sets a function f which returns for each type an item which specifies its cell editor.
        /// The item is an instance of class DevExpress.XtraEditors.Repository.RepositoryItem
        /// but shared for each node of the type. It specifies which cell editor should
        /// be opened for a writable cell (standard editors are text box, check box, combo box).
        /// f will be called for each ordered type, the value given to this function when setting is
        /// null, if the functor is not defined, or the function returns null.
        /// </summary>
        [Obsolete("Use SetRepositoryItemFunctor1() instead")]
        public void SetRepositoryItemFunctor(Functor<IType, object> f)
        {
            // The object result is cast with as, so a value that is not a repository item becomes
            // null and means no editor for that type.
            RepositoryItem = (IType type)
                => f(type) as DevExpress.XtraEditors.Repository.RepositoryItem;
        }

        public Functor<Pair<IType, bool>, object> GetRepositoryItemFunctor1()
        {
            // The current functor is captured now, so a later SetRepositoryItemFunctor does not
            // change what the returned delegate calls; if no functor is set, calling the result
            // throws.
            var f = m_RepositoryItemFunctor;
            return (Pair<IType, bool> p) => { return f(p); };
        }
        #endregion

        #region function set get (setter, no change)
        /// <summary>
        /// Register a function with as return value a function to deal with appearance of each row.
        /// First parameter of the results is the tree node of the tree view row, second is a bool
        /// which indicates if the row is selected and the item is focused. If the return value is null,
        /// the appearance is ignored. Otherwise the returning function will be called with the appearance
        /// object.
        /// </summary>
        public IProperty<Pair<int, T>, VoidFunctor<IAppearance>> RowAppearance
        {
            get { return m_RowAppearance; }
            set
            {
                // Detaching before the replace keeps a released appearance property from
                // repainting this view.
                if (m_RowAppearance != null)
                {
                    m_RowAppearance.Changed -= RowAppearanceChangedEventHandler;
                }
                DisposableBase.ReplaceAndReferenceCount(ref m_RowAppearance, value);
                if (m_RowAppearance != null)
                {
                    m_RowAppearance.Changed += RowAppearanceChangedEventHandler;
                }
                // Row appearance affects every visible row, so the whole view is repainted.
                StrongInvalidate();
            }
        }

        /// <summary>
        /// Set a property which returns for each node a functor f which is called before the tree view will
        /// display a cell in the row of that node. The functor f has as argument an IAppearance object which
        /// can be used to change the appearance of the cell
        /// </summary>
        public void SetExtendedRowAppearance(IProperty<IEnumerable<T>, VoidFunctor<IAppearance, T, IColumn<T>, bool>> extendedRowAppearance)
        {
            // This field is a plain assignment without reference counting or change subscription,
            // so changes inside the property do not trigger a repaint.
            this.extendedRowAppearance = extendedRowAppearance;
        }
        #endregion

        #region other properties

        /// <summary>
        /// Sets a property which specifies if all nodes can span multiple lines or if all of them shall have
        /// the same height
        /// </summary>
        public bool AutoNodeHeight
        {
            get { return TreeList.OptionsBehavior.AutoNodeHeight; }
            set { TreeList.OptionsBehavior.AutoNodeHeight = value; StrongInvalidate(); }
        }

        /// <summary>
        /// Set the height of a tree node
        /// </summary>
        public int RowHeight
        {
            get { return TreeList.RowHeight; }
            // Changing the row height alters the layout of all rows, so the view is fully
            // repainted.
            set { TreeList.RowHeight = value; StrongInvalidate(); }
        }
        #endregion

        #region IDrawDropOnDescriptionTarget implementation
        /// <summary>
        /// Overload IDrawDropOnDescriptionTarget.DrawDropOnDescription
        /// </summary>
        public IDropOnDescription<T> DrawDropOnDescription
        {
            get { return m_DrawDropOnDescription; }
            // Only the tree list is repainted here, without the stronger invalidate used for icon
            // and appearance changes.
            set { m_DrawDropOnDescription = value; TreeList.Invalidate(); }
        }
        #endregion

        /// <summary>
        /// Overload IVisualization.CurrentTreeNodesForest
        /// </summary>
        public override IForest<R> CurrentTreeNodesForest<R>()
        {
            return new CurrentTreeNodesForest<T, R>(this);
        }

        /// <summary>
        /// Overload IVisualization.CompleteTreeNodesForest
        /// </summary>
        public override IForest<R> CompleteTreeNodesForest<R>()
        {
            return new CompleteTreeNodesForest<T, R>(this);
        }

        /// <summary>
        /// Overload IVisualization.ParentTreeNode
        /// </summary>
        public override R ParentTreeNode<R>(R r)
        {
            // Anything that is not a TreeNode, including null, gives the default of R rather than
            // throwing.
            var node = r as TreeNode;
            if (node == null)
            {
                return default(R);
            }
            // The cast through object lets a TreeNode parent be returned as R; it throws if R
            // cannot hold a TreeNode.
            return (R)(object)node.ParentNode;
        }

        /// <summary>
        /// Overload IVisualization.ParentTreeNode
        /// </summary>
        public override IEnumerable<R> ParentTreeNode<R>(IEnumerable<R> eN)
        {
            foreach (var n in eN)
            {
                // The result is lazy and keeps one entry per input, with the default of R for
                // inputs that are not tree nodes.
                yield return ParentTreeNode<R>(n);
            }
        }

        /// <summary>
        /// Overload IVisualization.RepresentedValue
        /// </summary>
        public T RepresentedValue<R>(R r)
        {
            var node = r as TreeNode;
            if (node == null)
            {
                // Non-node inputs map to the default of T, which may be indistinguishable from a
                // real node value equal to that default.
                return default(T);
            }
            return node.Value;
        }

        /// <summary>
        /// Overload IVisualization.RepresentedValue
        /// </summary>
        public IEnumerable<T> RepresentedValue<R>(IEnumerable<R> eN)
        {
            foreach (var n in eN)
            {
                yield return RepresentedValue<R>(n);
            }
        }

        /// <summary>
        /// Overload IVisualization.RepresentingTreeNodes
        /// </summary>
        public IEnumerable<R> RepresentingTreeNodes<R>(T t)
        {
            // One value can be shown by several nodes, so the reverse lookup yields a sequence,
            // which is re-typed to R.
            return WrapTypelessEnumerable<R>.Create((IEnumerable)NodeObjectMap.Reverse(t));
        }

        /// <summary>
        /// Overload IVisualization.RepresentingTreeNodes
        /// </summary>
        public IEnumerable<IEnumerable<R>> RepresentingTreeNodes<R>(IEnumerable<T> eN)
        {
            foreach (var n in eN)
            {
                yield return RepresentingTreeNodes<R>(n);
            }
        }

        /// <summary>
        /// Overload IVisualization.GetTreeNodeExpandedProperty
        /// </summary>
        public override IProperty<R, bool> GetTreeNodeExpandedProperty<R>()
        {
            var p = new SimpleProperty<R, bool>();
            // The getter reports false for anything that is not a tree node, so such inputs look
            // collapsed.
            p.SetGetterFunction(delegate(R r)
            {
                var n = r as TreeNode;
                if (n == null)
                {
                    return false;
                }
                return n.Expanded;
            });
            p.SetSetterFunction(delegate(Pair<R, bool> pp)
            {
                var n = pp.First as TreeNode;
                if (n == null)
                {
                    // Setting expansion on something that is not a tree node does nothing and
                    // reports failure by returning false.
                    return false;
                }
                n.Expanded = pp.Second;
                return true;
            });
            return p;
        }

        /// <summary>
        /// Overload IVisualization.GetTreeNodeVisibleProperty
        /// </summary>
        public IProperty<R, bool> GetTreeNodeVisibleProperty<R>()
        {
            // Visibility is read-only here; only a getter is set.
            var p = new SimpleProperty<R, bool>();
            p.SetGetterFunction(delegate(R r)
            {
                var n = r as TreeNode;
                if (n == null)
                {
                    return false;
                }
                return n.Visible;
            });
            return p;
        }

        /// <summary>
        /// Register a function to report internal exceptions
        /// </summary>
        public override Functor<string, Exception, bool> ReportExceptionFunctor
        {
            get { return m_ReportExceptionFunctor; }
            set { m_ReportExceptionFunctor = value; }
        }

        /// <summary>
        /// Sets a property which specifies if an indicator column with a pitural image shall exist which presents focused nodes.
        /// </summary>
        public bool ShowIndicator
        {
            get { return TreeList.OptionsView.ShowIndicator; }
            set { TreeList.OptionsView.ShowIndicator = value; }
        }

        /// <summary>
        /// Set a property which specifies if vertical lines between the columns shall be drawn (without scroll)
        /// </summary>
        public bool ShowVerticalLines
        {
            get { return TreeList.OptionsView.ShowVertLines; }
            set { TreeList.OptionsView.ShowVertLines = value; }
        }

        /// <summary>
        /// Set a property which specifies if horizontal lines between the nodes shall be drawn
        /// </summary>
        public bool ShowHorizontalLines
        {
            get { return TreeList.OptionsView.ShowHorzLines; }
            set { TreeList.OptionsView.ShowHorzLines = value; }
        }

        #region IHelpFunctorSupporter members
        /// <summary>
        /// Help functor which will called if user requests help to display, first argument is the Control which has the focus.
        /// If it is a cell editor, the parent control will come.
        /// Second argument are event args, which allow to determine if the mouse was used to request help and where in this case.
        /// This property may be null, in this case help will no be automatically forwarded, but still the request can be disabled,
        /// by setting DoDefault in the event args to false. This allows the user to forward the event to his won help function, e.g.
        /// for context sensitive help.
        /// </summary>
        public Functor<ViewControllerEventArgs, bool> HelpFunctor
        {
            get { return helpFunctor; }
            set { helpFunctor = value; }
        }

        /// <summary>
        /// Sets the help functor as described in property HelpFunctor.
        /// <param name="handler">specifies the handler to be called provides the help, outer function is called
        /// with as first argument as control which currently has the focus, second argument are the event args
        /// as described above, if the return value is false it will be interpreted as if help should not be
        /// handled, e.g. default processing comes.</param>
        /// </summary>
        public void Register(Functor<Control, ViewControllerEventArgs, bool> handler)
        {
            Functor<ViewControllerEventArgs, bool> h = null;
            if (handler != null)
            {
                // The control argument is always this view, not the focused child control, and a
                // null handler clears the help functor.
                h = (ViewControllerEventArgs eA) => { return handler(this, eA); };
            }
            HelpFunctor = h;
        }
        #endregion

        #region IDebug implementation
        /// <summary>
        /// Get the implementation of the base control
        /// </summary>
        public override object TreeViewImplementation
        {
            // Exposes the underlying DevExpress tree list for debugging; changes made through it
            // bypass this wrapper's bookkeeping.
            get { return TreeList; }
        }
        #endregion
    }
}
