using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;


namespace torneTec.Common.TreeView
{
    /// <summary> TreeView base class. </summary>
    public abstract
        class TreeViewBase
        : System.Windows.Forms.UserControl
        , IViewControllerVisualization
        , IViewControllerProvider
        , IBasicTreeInfo
    {
        /// <summary>
        /// Gets the view controller of this BaseView.
        /// </summary>
        public abstract IViewController ViewController
        { get; set; }

        /// <summary>
        /// Gets the view controller of this BaseView.
        /// </summary>
        public abstract IViewControllerMouse ViewControllerMouse
        { get; set; }

        /// <summary>
        /// Gets the view controller of this BaseView.
        /// </summary>
        public abstract IViewControllerKey ViewControllerKey
        { get; set; }

        /// <summary>
        /// Gets the view controller of this BaseView.
        /// </summary>
        public abstract IViewControllerDragDrop ViewControllerDragDrop
        { get; set; }

        /// <summary> Close and open the editor. </summary>
        public abstract void CloseAndOpenEditor();

        /// <summary> Close the editor. </summary>
        public abstract void CloseEditor();

        /// <summary>
        /// <para>Functor that can be set by the user to overwrite the values
        /// of the repository items of <see cref="TreeList"/>.</para>
        ///
        /// <para>In particular this is used for the combo boxes.</para>
        /// </summary>
        [Obsolete("Use SetRepositoryItemFunctor() instead.")]
        public abstract Functor<IType, RepositoryItem> RepositoryItem
        { get; set; }

        /// <summary>
        /// <para>Functor that can be set by the user to overwrite the values
        /// of the repository items of <see cref="TreeList"/>.</para>
        ///
        /// <para>In particular this is used for the combo boxes.</para>
        /// </summary>
        public abstract void SetRepositoryItemFunctor(Functor<Pair<IType, bool>, RepositoryItem> f);

        /// <summary>
        /// Forest of the current tree nodes. Calling this method is delegated
        /// to the <see cref="ITreeListViewImplementation.TreeNodesForest{R}"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <returns>Forest of the current tree nodes.</returns>
        public abstract IForest<R> CurrentTreeNodesForest<R>();

        /// <summary>
        /// Forest of the complete set of tree nodes. Calling this method is
        /// delegated to the
        /// <see cref="ITreeListViewImplementation.TreeNodesForest{R}"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <returns>Forest of the complete set of tree nodes.</returns>
        public abstract IForest<R> CompleteTreeNodesForest<R>();

        /// <summary>
        /// Returns the parent tree node of the specific tree node. Calling this
        /// method is delegated to the
        /// <see cref="ITreeListViewImplementation.ParentTreeNode{R}(R)"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <param name="r">Tree node.</param>
        /// <returns>Parent tree node of the specific tree node.</returns>
        public abstract R ParentTreeNode<R>(R r);

        /// <summary>
        /// Returns the parent tree nodes of the specific tree nodes. Calling
        /// this method is delegated to the
        /// <see cref="ITreeListViewImplementation.ParentTreeNode{R}(IEnumerable{R})"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <param name="eN">Enumeration of tree nodes.</param>
        /// <returns>Parent tree nodes of the specific tree nodes.</returns>
        public abstract IEnumerable<R> ParentTreeNode<R>(IEnumerable<R> eN);

        /// <summary>
        /// Returns the represented physical property for the
        /// <see cref="TreeNode.IsExpanded"/> of the specified tree nodes.
        /// Calling this method is delegated to the
        /// <see cref="ITreeListViewImplementation.GetTreeNodeExpandedProperty{R}"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <returns>
        /// Physical property of the specified tree nodes for the
        /// <see cref="TreeNode.IsExpanded"/>.
        /// </returns>
        public abstract IProperty<R, bool> GetTreeNodeExpandedProperty<R>();

        /// <summary> For setting the function called on error </summary>
        public abstract Functor<string, Exception, bool/*CONTINUE = true*/> ReportExceptionFunctor
        {
            get;
            set;
        }

        /// <summary> Query the 'IsSelected' implementation. </summary>
        /// <param name="tLN">Tree-list node.</param>
        /// <returns>'IsSelected' status of the tree-list node.</returns>
        public abstract bool IsSelected(TreeListNode tLN);

        /// <summary>
        /// Selects the cell at the specific point.
        /// </summary>
        /// <param name="pt">Client point.</param>
        /// <param name="force">Perform select even when cell selected changed events must be blocked.</param>
        public abstract void SelectAtPoint(Point pt, bool force);

        /// <summary> TreeView-implementation object. </summary>
        public abstract object TreeViewImplementation
        { get; }

        /// <summary> Get/Set the TreeView-implementation caches. </summary>
        public abstract TreeViewImplementationCaches TreeViewImplementationCaches
        { get; set; }

        /// <summary> Resets the TreeView-implementation object. </summary>
        /// <remarks> Needed when the columns of the node changes. </remarks>
        public abstract void ResetTreeViewImplementation();

        /// <summary> Strong invalidate. </summary>
        public abstract void StrongInvalidate();

        /// <summary> ClearAll. </summary>
        public abstract void ClearAll();

        /// <summary> Completely refreshes the tree view. </summary>
        public abstract void RefreshCompletely();

        /// <summary> Sorts the tree node. </summary>
        public abstract void ApplyOriginalOrder();

        /// <summary> IsSortedByColumn. </summary>
        public abstract bool IsSortedByColumn();

        /// <summary>
        /// Set current focus to the specific tree node. Calling this method is
        /// delegated to the
        /// <see cref="ITreeListViewImplementation.SetFocusedNode{R}"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <param name="r">
        /// Tree node where the current focus should set to.
        /// </param>
        /// <returns>State if function is successful called.</returns>
        public abstract bool SetFocusedNode<R>(R r);

        /// <summary>
        /// Gets the current focused tree node. Calling this method is delegated
        /// to the <see cref="ITreeListViewImplementation.FocusedNode{R}"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <returns>Current focused tree node.</returns>
        public abstract R GetFocusedNode<R>();

        /// <summary>
        /// Gets the tree node at the specified point. Calling this method is
        /// delegated to the
        /// <see cref="ITreeListViewImplementation.NodeAtPoint{R}"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <param name="pt">The position of the point in client coordinates.</param>
        /// <returns>Tree node at the specified point.</returns>
        public abstract R GetNodeAtPoint<R>(Point pt);

        /// <summary> Instructs the tree list to scroll the specified node into view. </summary>
        /// <param name="node">The node to display.</param>
        /// <returns>The value indicating the row's position.</returns>
        public abstract int MakeNodeVisible<R>(R node);

        /// <summary> set to FALSE for not closing editor when not editable </summary>
        public static bool CancelEditorIfNotEditable
        {
            get { return cancelEditorIfNotEditable; }
            set { cancelEditorIfNotEditable = value; }
        }

        /// <summary>
        /// Defaults to true, so the editor is cancelled when the cell is not editable unless this
        /// is changed.
        /// </summary>
        private static bool cancelEditorIfNotEditable = true;

        /// <summary> functor that is called after construction and init </summary>
        public static VoidFunctor<TreeViewBase> PostInitTreeViewFunctor
        {
            get { return s_PostInitTreeViewFunctor; }
            set { s_PostInitTreeViewFunctor = value; }
        }

        private static VoidFunctor<TreeViewBase> s_PostInitTreeViewFunctor;

        /// <summary> Calculates the standard column width </summary>
        /// <param name="i">column</param>
        /// <param name="col">ColumnBase</param>
        /// <param name="orgWidth">width</param>
        /// <returns>column width</returns>
        public static int StandardColumnWidth(
            int i, IColumnBase col, int orgWidth)
        {
            // A negative column width means unset and falls back to orgWidth. For example, Width
            // -1 with orgWidth 80 gives 80, while Width 0 gives 0.
            var w = col.Width;
            if (w >= 0) return w;
            return orgWidth;
        }

        /// <summary> Set the functor for calculating the standard column width </summary>
        /// <param name="f">functor</param>
        public static void SetStandardColumnWidthFunctor(
            Functor<int, IColumnBase, int, int> f)
        {
            // Passing null restores StandardColumnWidth rather than leaving a null functor, so
            // GetStandardColumnWidth can always invoke it.
            if (f == null)
            {
                standardColumnWidthFunctor =
                    new Functor<int, IColumnBase, int, int>(
                        StandardColumnWidth);
            }
            else
            {
                standardColumnWidthFunctor = f;
            }
        }

        private static Functor<int, IColumnBase, int, int>
            standardColumnWidthFunctor =
                new Functor<int, IColumnBase, int, int>(StandardColumnWidth);

        /// <summary>
        /// Use the functor for calculating the standard column width
        /// </summary>
        /// <param name="i">column</param>
        /// <param name="col">ColumnBase</param>
        /// <param name="orgWidth">width</param>
        /// <returns>column width</returns>
        public static int GetStandardColumnWidth(
            int i, IColumnBase col, int orgWidth)
        {
            return standardColumnWidthFunctor.Invoke(i, col, orgWidth);
        }

        /// <summary>
        /// Limit for element number for ComboBox
        /// </summary>
        public static int LimitForElementNumberForComboBox
        {
            get
            {
                return s_LimitForElementNumberForComboBox;
            }
            set
            {
                s_LimitForElementNumberForComboBox = value;
            }
        }

        /// <summary>
        /// Defaults to 200 elements.
        /// </summary>
        private static int s_LimitForElementNumberForComboBox = 200;


        /// <summary>
        /// Add a RepositoryItem to the standard map
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="readOnly">read-only/not</param>
        /// <param name="repositoryItem">RepositoryItem</param>
        public static void AddRepositoryItemToStandardMap1(
            IType type, bool readOnly, object repositoryItem)
        {
            // A null item is ignored. A non-null object that is not a RepositoryItem throws
            // InvalidCastException from the cast.
            if (repositoryItem == null) return;
            RepositoryItem r = (RepositoryItem)repositoryItem;
            HacksForDevExpress.AddRepositoryItemToStandardMap(
                new Pair<IType, bool>(type, readOnly), r);
        }


        /// <summary>
        /// Collection of functors that can be used for calculating the default
        /// RepositoryItem.
        /// </summary>
        internal static List<
            Functor<Pair<IType, bool>, object>
            > CalculateDefaultRepositoryItemFunctors =
            new List<Functor<Pair<IType, bool>, object>>();

        /// <summary>
        /// This method can be used to find the standard repository item which is
        /// determined by the type.
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>The standard repository item</returns>
        [Obsolete("Use TreeViewImplementationCaches.GetStandardRepositoryItem instead.")]
        public static object CalculateDefaultRepositoryItemObject(
            Pair<IType, bool> type)
        {
            return HacksForDevExpress.TreeViewImplementationCaches.CalculateDefaultRepositoryItem(type);
        }

        /// <summary>
        /// This method can be used to find the standard repository item which is
        /// determined by the type.
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="readOnly">read-only/not</param>
        /// <returns>The standard repository item</returns>
        [Obsolete("Use TreeViewImplementationCaches.GetStandardRepositoryItem instead.")]
        public static object CalculateDefaultRepositoryItemObject(
            IType type, bool readOnly)
        {
            return HacksForDevExpress.TreeViewImplementationCaches.CalculateDefaultRepositoryItem(type, readOnly);
        }

        /// <summary>
        /// This method can be used to find the standard repository item which is
        /// determined by the type.
        /// </summary>
        /// <param name="p">type</param>
        /// <returns>The standard repository item</returns>
        [Obsolete("Use TreeViewImplementationCaches.GetStandardRepositoryItem instead.")]
        public static RepositoryItem CalculateDefaultRepositoryItem(
            Pair<IType, bool> p)
        {
            return HacksForDevExpress.TreeViewImplementationCaches.CalculateDefaultRepositoryItem(p);
        }

        /// <summary>
        /// Use an additional functor for calculating the default
        /// RepositoryItem.
        /// </summary>
        /// <param name="f">functor</param>
        public static void AddCalculateDefaultRepositoryItemFunctor(
            Functor<Pair<IType, bool>, object> f)
        {
            // Null functors are skipped so the list never holds null entries.
            if (f != null)
                CalculateDefaultRepositoryItemFunctors.Add(f);
        }

        /// <summary>
        /// Functor that redirects the argument to another IType for calculating
        /// the default RepositoryItem in
        /// CalculateDefaultRepositoryItem(Pair ...)
        /// </summary>
        public static Functor<IType, IType>
            RedirectCalculateDefaultRepositoryItemFunctor
        {
            get { return redirectCalculateDefaultRepositoryItemFunctor; }
            set { redirectCalculateDefaultRepositoryItemFunctor = value; }
        }

        private static Functor<IType, IType>
            redirectCalculateDefaultRepositoryItemFunctor;

        /// <summary>
        /// Uses a fixed en-US number format, so the result does not depend on the current thread
        /// culture.
        /// </summary>
        private static double AsDouble(decimal d)
        {
            IConvertible c1 = (IConvertible)d;
            double c = c1.ToDouble(System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat);
            return c;
        }

        /// <summary>
        /// Narrows through double; values near the decimal limits lose precision and become
        /// approximate floats, which is enough for the range guard above.
        /// </summary>
        private static float AsFloat(decimal d)
        {
            var c = AsDouble(d);
            var c2 = (float)c;
            return c2;
        }

        /// <summary>
        /// Converts a cell value to decimal, or null when the value is null, out of decimal range,
        /// not convertible or fails to parse. It never throws for bad input.
        /// </summary>
        internal static decimal? ConvertToDecimal(object v)
        {
            if (v == null) return null;
            // Only exact double and float are range-checked up front; other IConvertible types
            // rely on the catch below to map a failed or overflowing conversion to null.
            if ((v.GetType() == typeof(double)))
            {
                var v1a = ((double)v);
                // Decimal bounds converted to double are about ±7.9e28; anything at or beyond them
                // would make ToDecimal overflow, so it returns null here instead of throwing. The
                // MinValue and MaxValue sentinels are caught explicitly as well.
                if ((v1a == double.MinValue) || (v1a == double.MaxValue) || (v1a <= AsDouble(decimal.MinValue)) || (v1a >= AsDouble(decimal.MaxValue)))
                {
                    return null;
                }
            }
            else
            {
                if ((v.GetType() == typeof(float)))
                {
                    var v1b = ((float)v);
                    // Same guard for float: a float at or past the decimal range, or a float
                    // sentinel, yields null rather than an overflow.
                    if ((v1b == float.MinValue) || (v1b == float.MaxValue) || (v1b <= AsFloat(decimal.MinValue)) || (v1b >= AsFloat(decimal.MaxValue)))
                    {
                        return null;
                    }
                }
            }

            // A non-IConvertible value, such as an arbitrary object, cannot be converted and
            // yields null.
            if (!(v is IConvertible v1))
            {
                return null;
            }

            // Strings are parsed with the en-US number format, so "1.5" gives 1.5m while "1,5" is
            // read with ',' as a group separator, not a decimal point. Any exception, including
            // format or overflow, results in null.
            try
            {
                return v1.ToDecimal(System.Globalization.CultureInfo.GetCultureInfo("en-US").NumberFormat);
            }
            catch (Exception e)
            {
                DebugHelper.Use(e);
                return null;
            }
        }

        /// <summary>
        /// This method can be used to find the standard repository item which is
        /// determined by the type.
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="readOnly">read-only/not</param>
        /// <returns>The standard repository item</returns>
        [Obsolete("Use TreeViewImplementationCaches.GetStandardRepositoryItem instead.")]
        public static RepositoryItem CalculateDefaultRepositoryItem(
            IType type, bool readOnly)
        {
            return HacksForDevExpress.TreeViewImplementationCaches.CalculateDefaultRepositoryItem(type, readOnly);
        }

        /// <summary>
        /// Functor called when the editors controls in the tree view ant its
        /// trees should be disabled because a command is in execution.
        /// </summary>
        public static Functor<Control, IDisposable>
            GetBusyDisplayFunctor
        {
            get
            {
                return getBusyDisplayFunctor;
            }
            set
            {
                getBusyDisplayFunctor = value;
            }
        }

        private static Functor<Control, IDisposable> getBusyDisplayFunctor;

        /// <summary>
        /// Generic functor called when the editors controls in the tree view are visible.
        /// </summary>
        public static Functor<Control, bool> IsControlVisibleFunctor
        {
            set { isControlVisibleFunctor = value; }
        }

        /// <summary> Functor called when this dControl instance is visible. </summary>
        public Functor<Control, bool> IsControlVisibleInstanceFunctor { get; set; }
        /// <summary> Returns true if this control is visible or not yet shown. </summary>
        public bool IsControlVisible()
        {
            // Both the static and the instance functor must agree; either one returning false
            // makes the control count as not visible. With neither set, the result is true.
            var f = isControlVisibleFunctor;
            if (f != null && !f(this)) return false;
            f = this.IsControlVisibleInstanceFunctor;
            if (f != null && !f(this)) return false;
            return true;
        }

        private static Functor<Control, bool> isControlVisibleFunctor;

        /// <summary> Method to set the desired LookAndFeel to a lookAndFeel object </summary>
        /// <param name="styleName"></param>
        /// <param name="lookAndFeel"></param>
        public static void SetUserLookAndFeel(string styleName, UserLookAndFeel lookAndFeel)
        {
            // transform to lower case
            if (styleName == null) return;
            // Matching is case-insensitive, so "XP" and "xp" behave the same. A null style name
            // leaves the look-and-feel unchanged.
            string s = styleName.ToLower();

            // set the correct flags for UseWindowsXPTheme depending on the selected LookAndFeel style
            bool b = lookAndFeel.UseWindowsXPTheme;

            // Names not listed keep the current UseWindowsXPTheme flag.
            switch (s)
            {
                case "default":
                case "xp":
                    b = true;
                    break;
                case "noxp":
                case "flat":
                case "ultraflat":
                case "style3d":
                case "office2003":
                    b = false;
                    break;
            }

            var style = lookAndFeel.Style;
            // "xp" and "noxp" only toggle the theme flag and are not LookAndFeelStyle names, so
            // they skip the parse. Any other unknown name is ignored by the empty catch and keeps
            // the current style.
            if (s != "xp" && s != "noxp")
            {
                try
                {
                    style = (LookAndFeelStyle)Enum.Parse(typeof(LookAndFeelStyle), styleName, true);
                }
                catch
                {
                }
            }

            // The style is assigned before UseWindowsXPTheme, so the theme flag is the last one
            // applied.
            lookAndFeel.Style = style;
            lookAndFeel.UseWindowsXPTheme = b;
        }

        /// <summary>
        /// Lock object.
        /// </summary>
        protected object LockObject
        {
            get { return this.lockObject; }
        }

        /// <summary>
        /// One lock per instance, created with the control and exposed to subclasses.
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Functor that will be called when the TreeView will show an
        /// editor.
        /// </summary>
        public static Functor<Control, bool> DefaultHasEditLicenceFunctor
        {
            get
            {
                // This getter always throws; the value can only be set. Setting null clears the
                // default check, so every TreeView then permits editing unless an instance check
                // is set.
                throw new NotSupportedException("Method not supported anymore");
            }
            set
            {
                IHasEditLicense lf = null;
                if (value != null)
                {
                    lf = new HasEditLicenseSimple(value);
                }
                SetDefaultHasEditLicenseFunctor(lf);
            }
        }

        /// <summary>
        /// Regards to <see cref="SetHasEditLicenseFunctor"/>,
        /// instead valid for every TreeView
        /// </summary>
        /// <param name="licenseFunctor">Functor, when it is null every TreeView permits editing. </param>
        public static void SetDefaultHasEditLicenseFunctor(IHasEditLicense licenseFunctor)
        {
            defaultHasEditLicenceFunctor = licenseFunctor;
        }

        private static IHasEditLicense defaultHasEditLicenceFunctor;

        /// <summary>
        /// Functor that will be called when the TreeView will show an
        /// editor.
        /// </summary>
        public Functor<Control, bool> HasEditLicenceFunctor
        {
            get
            {
                // This getter always throws. Setting null removes the instance check, so the
                // static default applies again.
                throw new NotSupportedException("Method not supported anymore");
            }
            set
            {
                IHasEditLicense lf = null;
                if (value != null)
                {
                    lf = new HasEditLicenseSimple(value);
                }
                SetHasEditLicenseFunctor(lf);
            }
        }

        /// <summary>
        /// Attach a functor which is valid for this TreeView-instance; for all instances see <see cref="SetDefaultHasEditLicenseFunctor"/>.
        /// FALSE means editing is not allowed. Exceptions are forwarded.
        /// When it is not set, editing is possible.
        /// </summary>
        /// <param name="licenseFunctor">Functor, when it is null the default functor is used. </param>
        public void SetHasEditLicenseFunctor(IHasEditLicense licenseFunctor)
        {
            hasEditLicenceFunctor = licenseFunctor;
        }

        private IHasEditLicense hasEditLicenceFunctor;

        /// <summary>
        /// This method is called when trying to show an editor to check if
        /// editing is permitted.
        /// </summary>
        /// <param name="seq">Tree nodes to edit</param>
        /// <param name="column">Column to edit</param>
        /// <returns>True if editing is permitted</returns>
        public bool HasEditLicence<T>(
            IEnumerable<T> seq, IColumn<T> column)
        {
            // The per-instance license check takes precedence over the static default. When
            // neither is set, editing is permitted.
            var h = hasEditLicenceFunctor;
            if (h != null)
            {
                // The cast assumes this instance is a TreeView<T> for the same T as the column;
                // any other runtime type throws InvalidCastException.
                return h.HasEditLicense<T>((TreeView<T>)(object)this, seq, column);
            }
            h = defaultHasEditLicenceFunctor;
            if (h != null)
            {
                return h.HasEditLicense<T>((TreeView<T>)(object)this, seq, column);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Default value for <see cref="TreeList.AllowCellMoveOnEdit"/>.
        ///
        /// This setting can be overwritten by a concrete TreeList instance.
        /// </summary>
        public static Bool3 AllowCellMoveOnEditDefault
        {
            get { return allowCellMoveOnEditDefault; }
            set { allowCellMoveOnEditDefault = value; }
        }

        /// <summary>
        /// Unknown means no default is forced, and each TreeList keeps its own setting.
        /// </summary>
        private static Bool3
            allowCellMoveOnEditDefault = Bool3.Unknown;

        /// <summary>
        /// Default value for <see cref="TreeList.AllowMoveByTab"/>.
        ///
        /// This setting can be owerwritten by a concrete TreeList instance.
        /// </summary>
        public static Bool3 AllowMoveByTabDefault
        {
            get { return allowMoveByTabDefault; }
            set { allowMoveByTabDefault = value; }
        }

        /// <summary>
        /// Unknown means no default is forced, as for AllowCellMoveOnEditDefault.
        /// </summary>
        private static Bool3
            allowMoveByTabDefault = Bool3.Unknown;


        /// <summary>
        /// Set functor with a different signature than the one in IBasicTreeInfo
        /// </summary>
        /// <param name="f">functor</param>
        public virtual void SetRepositoryItemFunctor1(
            Functor<Pair<IType, bool>, object> f)
        {
            // The cast happens on each call of F, so a functor returning a non-RepositoryItem only
            // fails when that item is requested, not here.
            Functor<Pair<IType, bool>, RepositoryItem> F =
                new Functor<Pair<IType, bool>, RepositoryItem>(
                    (p) => (RepositoryItem)f(p));
            SetRepositoryItemFunctor(F);
        }

        /// <summary>
        /// The level of the given tree node.
        /// Calling this method is delegated to the
        /// <see cref="ITreeListViewImplementation.TreeNodeLevel{R}"/>.
        /// </summary>
        /// <typeparam name="R">Type of the tree nodes.</typeparam>
        /// <param name="node">Tree node.</param>
        /// <returns>Level.</returns>
        public virtual int TreeNodeLevel<R>(R node)
        {
            TreeList1 t = (TreeList1)TreeViewImplementation;
            // Nodes that are not a TreeListNode, including null, report level -1.
            TreeListNode tN = node as TreeListNode;
            if (tN == null)
            {
                return -1;
            }
            return tN.Level;
        }

        private IType emptyIType = null;

        /// <summary>
        /// Return the empty type.
        /// </summary>
        /// <returns>The empty type.</returns>
        protected IType GetEmptyIType()
        {
            // The lookup is cached after its first non-null result. A null result is looked up
            // again on every call.
            if (emptyIType != null) return emptyIType;
            emptyIType = ITypeServicePoint.TypeForName("empty");
            return emptyIType;
        }

        /// <summary>
        /// Requests help for the tree view element under the center of the
        /// bounds.
        /// </summary>
        public void RequestHelp()
        {
            TreeList1 t = (TreeList1)TreeViewImplementation;
            // An empty Point is passed, so the position is (0,0).
            t.RequestHelp(new Point());
        }

        /// <summary>
        /// If <see cref="DoNotCacheNodeValues"/>is set to false, then
        /// the TreeView will set the functors FNodeValue and
        /// FTreeViewCellValue of the created columns such that they
        /// will cache the values of cells of that column.
        ///
        /// If <see cref="DoNotCacheNodeValues"/> is set to true, then
        /// those functors will be unset such that the cell values of
        /// that column will not be cached.
        /// </summary>
        public bool DoNotCacheNodeValues { get; set; }

        /// <summary>
        /// Determines the visibility of the horizontal scroll bar.
        /// </summary>
        public virtual string HorzScrollVisibility
        {
            get
            {
                TreeList1 t = (TreeList1)TreeViewImplementation;
                return t.HorzScrollVisibility.ToString();
            }
            set
            {
                TreeList1 t = (TreeList1)TreeViewImplementation;
                // Parsing is case-insensitive. An unknown name throws ArgumentException from
                // Enum.Parse.
                t.HorzScrollVisibility = (ScrollVisibility)Enum.Parse(typeof(ScrollVisibility), value, true);
            }
        }

        /// <summary>
        /// Determines the visibility of the vertical scroll bar.
        /// </summary>
        public virtual string VertScrollVisibility
        {
            get
            {
                TreeList1 t = (TreeList1)TreeViewImplementation;
                return t.VertScrollVisibility.ToString();
            }
            set
            {
                TreeList1 t = (TreeList1)TreeViewImplementation;
                // Same rule as the horizontal scroll bar: case-insensitive, and an unknown name
                // throws.
                t.VertScrollVisibility = (ScrollVisibility)Enum.Parse(typeof(ScrollVisibility), value, true);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shortcut menus should
        /// be displayed for the column headers.
        /// </summary>
        public virtual bool EnableColumnMenu
        {
            get
            {
                TreeList1 t = (TreeList1)TreeViewImplementation;
                return t.OptionsMenu.EnableColumnMenu;
            }
            set
            {
                TreeList1 t = (TreeList1)TreeViewImplementation;
                t.OptionsMenu.EnableColumnMenu = value;
            }
        }

        /// <summary>
        /// Shows the editor.
        /// </summary>
        public virtual void ShowEditor()
        {
            TreeList1 t = (TreeList1)TreeViewImplementation;
            t.ShowEditor();
        }

        /// <summary>
        /// Fires before the currently selected cell (node) editor appears.
        /// </summary>
        public event CancelEventHandler ShowingEditor;

        /// <summary>
        /// call cell editor event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected void RaiseShowingEditor(
            object sender, CancelEventArgs args)
        {
            ShowingEditor?.Invoke(sender, args);
        }


        /// <summary>
        /// The width of each child tree level.
        /// </summary>
        public virtual int TreeLevelWidth
        {
            get
            {
                TreeList1 t = (TreeList1)TreeViewImplementation;
                return t.TreeLevelWidth;
            }
            set
            {
                TreeList1 t = (TreeList1)TreeViewImplementation;
                t.TreeLevelWidth = value;
            }
        }

        /// <summary>
        /// Set selection of a tree node
        /// </summary>
        /// <param name="visibleNodeIndex">visibleNodeIndex</param>
        /// <param name="hasFocus">has focus/not</param>
        /// <returns>new focused/not focused cell bounds</returns>
        public virtual Rectangle SetFocusedRowActive(int visibleNodeIndex, bool hasFocus)
        {
            var t = (TreeList1)TreeViewImplementation;
            return t.ViewInfo.SetFocusedRowActive(visibleNodeIndex, hasFocus);
        }

        /// <summary> Functor for getBusyDisplay. </summary>
        /// <returns>
        /// Disposable which invokes code which disables all editors
        /// when disposing.
        /// </returns>
        public IDisposable GetBusyDisplay()
        {
            // A custom busy display replaces the wait cursor entirely. Without one, the wait
            // cursor is shown until the returned object is disposed.
            var f = GetBusyDisplayFunctor;
            if (f != null)
            {
                return f(this);
            }
            else
            {
                var d = new DisposableBase();
                // The cursor in effect before the call is captured here and restored on dispose,
                // so nested busy scopes unwind correctly when they are disposed in reverse order.
                var oldCursor = System.Windows.Forms.Cursor.Current;
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                d.DisposeEvent +=
                    (b, c) =>
                    {
                        System.Windows.Forms.Cursor.Current = oldCursor;
                    };
                return d;
            }
        }

        /// <summary> ToString </summary>
        /// <returns>ToString - information</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("TreeView(");
            sb.Append(Name);
            sb.Append(")");
            return sb.ToString();
        }


        /// <summary> Checks certain values </summary>
        public interface IHasEditLicense
        {
            /// <summary> Checks all values </summary>
            /// <typeparam name="T">T</typeparam>
            /// <param name="treeView">treeView</param>
            /// <param name="seq">seq</param>
            /// <param name="column">column</param>
            /// <returns>true/false</returns>
            bool HasEditLicense<T>(TreeView<T> treeView, IEnumerable<T> seq, IColumn<T> column);
        }

        /// <summary> Simple editor license </summary>
        public class HasEditLicenseSimple : IHasEditLicense
        {
            private Functor<Control, bool> licenseFunctor;

            /// <summary> Constructor </summary>
            /// <param name="simpleLicenseFunctor">license functor</param>
            public HasEditLicenseSimple(Functor<Control, bool> simpleLicenseFunctor)
                : base()
            {
                this.licenseFunctor = simpleLicenseFunctor;
            }

            /// <summary> HasEditLicense: Checks all values </summary>
            /// <typeparam name="T">T</typeparam>
            /// <param name="treeView">treeView</param>
            /// <param name="seq">seq</param>
            /// <param name="column">column</param>
            /// <returns>true/false</returns>
            public bool HasEditLicense<T>(TreeView<T> treeView, IEnumerable<T> seq, IColumn<T> column)
            {
                // The tree view is passed as the Control; the nodes and the column are not taken
                // into account by this simple check.
                return licenseFunctor(treeView);
            }
        }
    }
}
