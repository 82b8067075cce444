using System;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.PropertyTreeView.Interfaces
{
    /// <summary>
    /// The UserControl under every property tree view: the parts that do not depend on the type of the displayed objects.
    /// </summary>
    public abstract class GenericPropertyTreeViewBaseBase : UserControl
    {
        /// <summary>
        /// Creates the info box below the property tree: a read-only rich text box whose text is set with the
        /// method "SetUntypedText" (argument "Text") and whose link clicks go to the handler registered with the
        /// method "RegisterLinkClickedEventHandler" (argument "EventHandler"), both called through AdditionalControlData.
        /// </summary>
        public static Control CreateInfoBoxControl()
        {
            RichTextBox infoBox = new RichTextBox();
            infoBox.ReadOnly = true;
            infoBox.DetectUrls = true;
            infoBox.BorderStyle = BorderStyle.None;
            AdditionalControlData.AddMethod(infoBox, "SetUntypedText", (c, args) =>
            {
                c.Text = args.Apply("Text") as string ?? "";
                return null;
            });
            AdditionalControlData.AddMethod(infoBox, "RegisterLinkClickedEventHandler", (c, args) =>
            {
                ((RichTextBox)c).LinkClicked += (LinkClickedEventHandler)args.Apply("EventHandler");
                return null;
            });
            return infoBox;
        }

        /// <summary>A link clicked in the info box is opened as the shell opens it.</summary>
        protected void InfoBoxLinkClicked(object sender, LinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.LinkText);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, e.LinkText);
            }
        }
    }

    /// <summary>
    /// The base of the property tree views that show the properties of objects of type T.
    /// </summary>
    public abstract class GenericPropertyTreeViewBase<T> : GenericPropertyTreeViewBaseBase, IGenericPropertyTreeView<T>
    {
        public abstract void FinishInitialization();

        public abstract void EnsureUpToDate();

        public abstract Functor<T, IProperty<T, object>, Functor<String, IProperty<T, object>>> ColumnPropertyFunctor { set; }

        public abstract Functor<IProperty<IGenericObject, object>, string, IColumn<IGenericObject>> ColumnCreationFunctor { get; set; }

        public abstract Functor<Pair<int, IProperty<T, object>>, bool> TreeInitiallyExpandedFunctor { set; }

        public abstract IReadSet<T> DisplayedObjects { set; }

        public abstract bool FoldProperties { get; set; }

        public abstract SizeF SizeOfControl { set; }

        public abstract SizeF SizeOfInfoBox { set; }

        public abstract Functor<T, IProperty<T, object>, string> InfoBoxContentsFunctor { get; set; }

        public abstract IProperty<String, object> VisualizationModifierSettings { get; set; }

        public abstract Functor<String, String, bool> VisualizationModifierLesserComparer { get; set; }

        public abstract Functor<IProperty<String, object>, String, IControlSelector> VisualizationModifierRepresentation { get; set; }
    }
}
