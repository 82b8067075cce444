using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.PropertyTreeView.Interfaces
{
    /// <summary>
    /// A control that shows the properties of the displayed objects of type T (PropertyTreeView, PropertyMixedTreeView).
    /// </summary>
    public interface IGenericPropertyTreeView<T>
    {
        void FinishInitialization();

        void EnsureUpToDate();

        IReadSet<T> DisplayedObjects { set; }

        bool FoldProperties { get; set; }

        Functor<T, IProperty<T, object>, string> InfoBoxContentsFunctor { get; set; }

        IProperty<String, object> VisualizationModifierSettings { get; set; }
    }

    /// <summary>
    /// The name/value property tree of the displayed objects.
    /// </summary>
    public interface IPropertyTreeView<T> : IGenericPropertyTreeView<T>
    {
        int MaximumNumberOfDisplayedObjects { get; set; }
    }

    /// <summary>
    /// Entities and their properties in one tree.
    /// </summary>
    public interface IPropertyMixedTreeView<T> : IGenericPropertyTreeView<T>
    {
    }

    /// <summary>
    /// An element tree beside the property tree of its selection.
    /// </summary>
    public interface IPropertyTreeGrid<T>
    {
        IGenericPropertyTreeView<T> PropertyTreeView { get; }

        void FinishInitialization();

        event VoidFunctor<Control, GenericEventArgs> Changed;
    }
}
