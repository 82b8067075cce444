/*
 * Holds the state of one property tree view: the inner tree and text controls, the column forest,
 * and the functors that turn each displayed object's relevant properties into generic-object rows.
 * The constructor and the setters fill these fields, and the forest-building methods read them.
 * The two static defaults are shared by every instance.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using torneTec.Common.TreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.PropertyTreeView.Interfaces;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;

namespace torneTec.Common.PropertyTreeView
{
    /// <summary>Properties shown in grid, determined by <see cref="RelevantPropertyProperty"/>.</summary>
    public partial class PropertyTreeView<T> : GenericPropertyTreeViewBase<T>
    {
        private ExtendedTreeView<IGenericObject> m_TreeView;
        private TextBox m_TypeTextBox;
        private IType m_ITypeIType;
        /// <summary>
        /// Text control shown in place of the split container when more displayed objects than the
        /// maximum are selected; a click on it rebuilds the forest with display forced.
        /// </summary>
        private Control m_MaxDisplayedObjectsControl;
        private IForest<IColumn<IGenericObject>> m_Columns;
        /// <summary>
        /// The "Value" column, replaced whenever the columns forest is rebuilt; the type box reads
        /// the selected row's type from it.
        /// </summary>
        private IColumn<IGenericObject> m_CurrentValueColumn;
        private Functor<T, bool> m_ValueIsValidFunctor;
        private Functor<T, IProperty<T, object>, string> m_InfoBoxContentsFunctor;
        private IProperty<T, IForest<IProperty<T, object>>> m_RelevantPropertyProperty;
        private Functor<T, IProperty<T, object>, Functor<string, IProperty<T, object>>> m_ColumnPropertyFunctor;
        private Functor<IProperty<IGenericObject, object>, string, IColumn<IGenericObject>> m_ColumnCreationFunctor;
        private Functor<Pair<int, IProperty<T, object>>, bool> m_TreeInitiallyExpandedFunctor;
        private IReadSet<T> m_DisplayedObjects;
        private bool m_FoldProperties;
        private SizeF m_SizeOfControl;
        private SizeF m_SizeOfInfoBox;
        private OneValueSet<IGenericObject> m_PropertySelection;

        /// <summary>Name of the dynamic localization environment. Default would be "Default".</summary>
        private string m_DynamicEnvironment;

        private static Color defaultCategoryBackColor = Color.WhiteSmoke;
        /// <summary>
        /// Null until the first category row is drawn, then a bold copy of that row's font, cached
        /// for all instances.
        /// </summary>
        private static Font defaultCategoryFont = null;

        /// <summary>Functor that gives the help ID from the current object and the properties.</summary>
        private Functor<T, IProperty<T, object>, string> m_HelpIDFunctor;

        HelpEventHandler helpEventHandler;

    }
}
