using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.GUIInterfaces
{
    /// <summary>A view that shows a forest.</summary>
    public interface IHierarchyVisualization<T>
    {
    }

    /// <summary>A view that shows columns.</summary>
    public interface IColumnVisualization<T>
    {
    }

    /// <summary>A view that shows type and state icons of its nodes.</summary>
    public interface IIconHierarchyVisualization<T>
    {
    }

    /// <summary>A view that shows a selection set.</summary>
    public interface ISelectionVisualization<T>
    {
    }

    /// <summary>A view whose selection can be read.</summary>
    public interface ISelectionProvider<T>
    {
    }

    /// <summary>A view that draws where a dragged object would be dropped.</summary>
    public interface IDrawDropOnDescriptionTarget<T>
    {
        /// <summary>The drop to draw; null: none.</summary>
        IDropOnDescription<T> DrawDropOnDescription { get; set; }
    }

    /// <summary>Where a drop lands: on a value, before or after it, with additional values by name.</summary>
    public interface IDropOnDescription<T>
    {
        /// <summary>Whether the drop lands on a value: the value, and whether left of it and above it (Unknown: on it).</summary>
        bool HasDropOn(ref T value, ref Bool3 hasLeft, ref Bool3 hasUp);

        /// <summary>Whether the drop lands on a value, and the value.</summary>
        bool HasDropOn(ref T value);

        /// <summary>An additional value of the drop by name, if it is there and of type R.</summary>
        bool HasAdditionalValue<R>(string name, ref R value);
    }

    /// <summary>A control whose help request (F1) goes to a functor.</summary>
    public interface IHelpFunctorSupporter
    {
    }

    /// <summary>A control that can be chosen for a setting, with its size and menu entries.</summary>
    public interface IControlSelector
    {
        /// <summary>The size the control for the setting wants within maxSize.</summary>
        SizeF SizeOfPreferredControl(string key, IProperty<string, object> settings, SizeF maxSize);

        /// <summary>The control for the setting; null: the setting goes into a menu.</summary>
        Control CreatePreferredControl(string key, IProperty<string, object> settings, SizeF size);

        /// <summary>The number of menu entries for the setting.</summary>
        int NumberOfMenuItems(string key, IProperty<string, object> settings);

        /// <summary>Adds the menu entries of the setting to the menu (a ToolStrip or DX menu); checked marks the current value.</summary>
        void AddMenuItem(object menu, bool showChecked, string key, IProperty<string, object> settings);
    }
}

namespace torneTec.Common.Foundation.GUIInterfaces
{
    /// <summary>A dialog: its body control, applying what the user entered, applicability and help.</summary>
    public interface IDialogSpecification
    {
        string HelpTopic { get; }

        string HelpContext { get; }

        System.Windows.Forms.Control CreateBody(BasicDataStructureInterfaces.IFunction<string, object> defaultContents);

        /// <summary>Applies the body's contents; a failure keeps the dialog open.</summary>
        BasicDataStructureInterfaces.IProblemDesc Apply(System.Windows.Forms.Control body);

        void RegisterForApplicabilityChanged(System.Windows.Forms.Control body, BasicDataStructureInterfaces.VoidFunctor<bool> applicable);

        void UnregisterForApplicabilityChanged(System.Windows.Forms.Control body, BasicDataStructureInterfaces.VoidFunctor<bool> applicable);
    }
}
