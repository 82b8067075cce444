using System;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.GUIInterfaces
{
    /// <summary>
    /// The arguments a view hands to its view controllers: the original WinForms event arguments,
    /// information about the event by name (hit info, node, column, point, ...) and Handled.
    /// </summary>
    public abstract class ViewControllerEventArgs : EventArgs
    {
        public abstract EventArgs OriginalEventArgs { get; }

        /// <summary>The information of the event under a name; null: none.</summary>
        public abstract object GetInfo(string name);

        /// <summary>Answers queries about the event and the view: ("AtPoint", "Column"), ("Focus"), ("Selection"), ...</summary>
        public abstract ISteerer Info { get; }

        public bool Handled { get; set; }
    }

    /// <summary>Reacts to the events of a view.</summary>
    public interface IViewController
    {
        void Click(object sender, ViewControllerEventArgs eA);

        void DoubleClick(object sender, ViewControllerEventArgs eA);

        /// <summary>The context menu for the event; null: none.</summary>
        ContextMenuStrip ContextMenu(object sender, ViewControllerEventArgs eA);

        /// <summary>The tool tip for the event; null: none.</summary>
        IToolTipInfo ToolTip(object sender, ViewControllerEventArgs eA);

        /// <summary>Raised before the context menu is asked for.</summary>
        event VoidFunctor<object, ViewControllerEventArgs> BeforeContextMenu;
    }

    public interface IToolTipInfo
    {
        string Text { get; }
    }

    public interface IViewControllerMouse
    {
        void MouseDown(object sender, ViewControllerEventArgs eA);

        void MouseUp(object sender, ViewControllerEventArgs eA);

        void MouseMove(object sender, ViewControllerEventArgs eA);
    }

    public interface IViewControllerKey
    {
        void KeyDown(object sender, ViewControllerEventArgs eA);

        void KeyUp(object sender, ViewControllerEventArgs eA);

        void KeyPress(object sender, ViewControllerEventArgs eA);
    }

    public interface IViewControllerDragDrop
    {
        void DragEnter(object sender, ViewControllerEventArgs eA);

        void DragOver(object sender, ViewControllerEventArgs eA);

        void DragLeave(object sender, ViewControllerEventArgs eA);

        void DragDrop(object sender, ViewControllerEventArgs eA);

        void QueryContinueDrag(object sender, ViewControllerEventArgs eA);

        void GiveFeedbackDrag(object sender, ViewControllerEventArgs eA);
    }

    /// <summary>Gives the view controllers of a view.</summary>
    public interface IViewControllerProvider
    {
        IViewController ViewController { get; }

        IViewControllerMouse ViewControllerMouse { get; }

        IViewControllerKey ViewControllerKey { get; }

        IViewControllerDragDrop ViewControllerDragDrop { get; }
    }

    /// <summary>A view whose view controllers can be set.</summary>
    public interface IViewControllerVisualization
    {
        IViewController ViewController { get; set; }

        IViewControllerMouse ViewControllerMouse { get; set; }

        IViewControllerKey ViewControllerKey { get; set; }

        IViewControllerDragDrop ViewControllerDragDrop { get; set; }
    }
}
