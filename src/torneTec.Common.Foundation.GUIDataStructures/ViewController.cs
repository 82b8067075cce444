/*
 * Supplies functor-backed implementations of the view controller interfaces. SimpleSteerer answers
 * queries by asking its functors in order, and the event args class carries the native event args
 * and a steerer for lookups. BasicViewController turns raw mouse and drag events into hit tests,
 * then into selection, context menu, column filter and drag actions. It keeps the press position
 * and hit in fields from MouseDown through MouseMove to MouseUp, so drags and delayed selection
 * depend on those calls arriving in that order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.Foundation.GUIDataStructures
{
    /// <summary>A steerer whose queries go to functors in turn; the first non-null answer counts.</summary>
    public class SimpleSteerer : ISteerer
    {
        /// <summary>
        /// Kept in the order added; Query asks earlier functors first.
        /// </summary>
        readonly List<Functor<string, ICollection, object>> queryFunctors = new List<Functor<string, ICollection, object>>();

        public void AddQueryFunctor(Functor<string, ICollection, object> f)
        {
            queryFunctors.Add(f);
        }

        public object Query(string what, params object[] args)
        {
            foreach (var f in queryFunctors)
            {
                // Null args are passed as an empty array. Example: functors answering null, "x"
                // and "y" give "x", and the third is never asked.
                object r = f(what, args ?? new object[0]);
                if (r != null)
                {
                    return r;
                }
            }
            return null;
        }

        public void Trace(string what, params object[] args)
        {
            // The arguments follow the message, comma-separated; with no arguments, the message is
            // followed by a single space.
            System.Diagnostics.Trace.WriteLine(what + " " + string.Join(", ", args ?? new object[0]));
        }

        public void Error(string what, params object[] args)
        {
            System.Diagnostics.Trace.TraceError(what + " " + string.Join(", ", args ?? new object[0]));
        }
    }
}

namespace torneTec.Common.Foundation.GUIDataStructures.ViewController
{
    /// <summary>View controller event arguments set by the view.</summary>
    public class SimpleViewControllerEventArgs : ViewControllerEventArgs
    {
        EventArgs original;
        ISteerer info;

        public void SetOriginalEventArgs(EventArgs e) { original = e; }

        public void SetInfo(ISteerer steerer) { info = steerer; }

        public override EventArgs OriginalEventArgs { get { return original; } }

        public override ISteerer Info { get { return info; } }

        public override object GetInfo(string name)
        {
            // With no steerer set, the answer is null; the query is made with no extra arguments.
            return info?.Query(name);
        }
    }

    /// <summary>Key handling through functors; an unset functor does nothing.</summary>
    public class SimpleViewControllerKey : IViewControllerKey
    {
        public VoidFunctor<object, ViewControllerEventArgs> KeyDownFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> KeyUpFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> KeyPressFunctor { get; set; }

        public void KeyDown(object sender, ViewControllerEventArgs eA) { KeyDownFunctor?.Invoke(sender, eA); }
        public void KeyUp(object sender, ViewControllerEventArgs eA) { KeyUpFunctor?.Invoke(sender, eA); }
        public void KeyPress(object sender, ViewControllerEventArgs eA) { KeyPressFunctor?.Invoke(sender, eA); }
    }

    /// <summary>Drag and drop through functors; an unset functor does nothing.</summary>
    public class SimpleViewControllerDragDrop : IViewControllerDragDrop
    {
        public VoidFunctor<object, ViewControllerEventArgs> DragEnterFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> DragOverFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> DragLeaveFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> DragDropFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> QueryContinueDragFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> GiveFeedbackDragFunctor { get; set; }
        /// <summary>Starts a drag; called by the view when the mouse is dragged from the selection.</summary>
        public VoidFunctor<object, ViewControllerEventArgs> StartDragFunctor { get; set; }

        public void DragEnter(object sender, ViewControllerEventArgs eA) { DragEnterFunctor?.Invoke(sender, eA); }
        public void DragOver(object sender, ViewControllerEventArgs eA) { DragOverFunctor?.Invoke(sender, eA); }
        public void DragLeave(object sender, ViewControllerEventArgs eA) { DragLeaveFunctor?.Invoke(sender, eA); }
        public void DragDrop(object sender, ViewControllerEventArgs eA) { DragDropFunctor?.Invoke(sender, eA); }
        public void QueryContinueDrag(object sender, ViewControllerEventArgs eA) { QueryContinueDragFunctor?.Invoke(sender, eA); }
        public void GiveFeedbackDrag(object sender, ViewControllerEventArgs eA) { GiveFeedbackDragFunctor?.Invoke(sender, eA); }
        public void StartDrag(object sender, ViewControllerEventArgs eA) { StartDragFunctor?.Invoke(sender, eA); }
    }

    /// <summary>
    /// A view controller made of functors: hit tests decide what a mouse event means. A right
    /// button pressed on a value that is not selected raises BeforeContextMenu; released, it shows
    /// the context menu of the view's view controller (or this one's). A left button pressed in a
    /// column filter area specifies the filter; dragged from a selected value it starts a drag of
    /// the contents; released, the selection is adjusted unless it was applied at once. Drops ask
    /// the possible effects and drop.
    /// </summary>
    public class BasicViewController : IViewController, IViewControllerMouse, IViewControllerDragDrop
    {
        /// <summary>
        /// Set by a left press on a value and cleared by every mouse down, by the move that starts
        /// a drag and by mouse up; non-null means a press that may still become a drag or a delayed
        /// selection.
        /// </summary>
        Point? dragStart;
        /// <summary>
        /// The hit of that press, used for the drag because by then the pointer has moved off it.
        /// </summary>
        object dragHit;

        public Functor<object, Point, object> CalcHitInfoFunctor { get; set; }
        public Functor<object, object, bool> IsHitValueFunctor { get; set; }
        public Functor<object, object, Bool3> IsHitValueSelectedFunctor { get; set; }
        public Functor<object, ViewControllerEventArgs, object, bool> IsForceImmediateSelectionFunctor { get; set; }
        public Functor<object, object, bool> IsHitContextMenuAreaFunctor { get; set; }
        public Functor<object, object, bool> IsHitSpecifyColumnFilterAreaFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs, object> SpecifyColumnFilterFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs, object> AdjustSelectionFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs, object> AdjustSelectionDelayedFunctor { get; set; }
        public Functor<object, ViewControllerEventArgs, IDataObject> ContentsAsDataObjectFunctor { get; set; }
        public Functor<object, ViewControllerEventArgs, object, DragDropEffects> PossibleDragDropEffectsFunctor { get; set; }
        public Functor<object, ViewControllerEventArgs, object, IDataObject, DragDropEffects> PossibleDropEffectsFunctor { get; set; }
        public Functor<object, ViewControllerEventArgs, object, IDataObject, DragDropEffects> DropFunctor { get; set; }
        public Functor<object, ViewControllerEventArgs, ContextMenuStrip> ContextMenuFunctor { get; set; }
        public Functor<object, ViewControllerEventArgs, IToolTipInfo> ToolTipFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> ClickFunctor { get; set; }
        public VoidFunctor<object, ViewControllerEventArgs> DoubleClickFunctor { get; set; }

        public event VoidFunctor<object, ViewControllerEventArgs> BeforeContextMenu;

        object HitInfo(object sender, ViewControllerEventArgs eA)
        {
            Point? p = PointOf(sender, eA);
            // There is no hit when the event carries no position or no hit test functor is set;
            // MouseDown and the drop handlers then do nothing.
            return p == null || CalcHitInfoFunctor == null ? null : CalcHitInfoFunctor(sender, p.Value);
        }

        static Point? PointOf(object sender, ViewControllerEventArgs eA)
        {
            // Mouse event args already carry client coordinates. Drag event args carry screen
            // coordinates, which need the control to convert them, so a drag over a sender that is
            // not a Control gives no point.
            if (eA.OriginalEventArgs is MouseEventArgs m)
            {
                return m.Location;
            }
            if (eA.OriginalEventArgs is DragEventArgs d && sender is Control c)
            {
                return c.PointToClient(new Point(d.X, d.Y));
            }
            return null;
        }

        public virtual void MouseDown(object sender, ViewControllerEventArgs eA)
        {
            var m = eA.OriginalEventArgs as MouseEventArgs;
            object hit = HitInfo(sender, eA);
            // Cleared first, so a press that misses a value cannot leave an earlier drag start
            // behind.
            dragStart = null;
            if (m == null || hit == null)
            {
                return;
            }
            if (m.Button == MouseButtons.Right)
            {
                // A right press on a value whose selection state is anything but True raises
                // BeforeContextMenu before the menu opens on release.
                if (IsHitValueFunctor != null && IsHitValueFunctor(sender, hit)
                    && (IsHitValueSelectedFunctor == null || IsHitValueSelectedFunctor(sender, hit) != Bool3.True))
                {
                    BeforeContextMenu?.Invoke(sender, eA);
                }
                return;
            }
            if (m.Button != MouseButtons.Left)
            {
                return;
            }
            if (IsHitSpecifyColumnFilterAreaFunctor != null && IsHitSpecifyColumnFilterAreaFunctor(sender, hit))
            {
                SpecifyColumnFilterFunctor?.Invoke(sender, eA, hit);
                // The press is marked handled, and no drag start is recorded for it.
                eA.Handled = true;
                return;
            }
            if (IsHitValueFunctor != null && IsHitValueFunctor(sender, hit))
            {
                dragStart = m.Location;
                dragHit = hit;
                // With no functor set, the selection changes on press; a false answer defers it to
                // MouseUp through AdjustSelectionDelayedFunctor.
                if (IsForceImmediateSelectionFunctor == null || IsForceImmediateSelectionFunctor(sender, eA, hit))
                {
                    AdjustSelectionFunctor?.Invoke(sender, eA, hit);
                }
            }
        }

        public virtual void MouseMove(object sender, ViewControllerEventArgs eA)
        {
            var m = eA.OriginalEventArgs as MouseEventArgs;
            if (m == null || dragStart == null || (m.Button & MouseButtons.Left) == 0)
            {
                return;
            }
            Size d = SystemInformation.DragSize;
            // Moves inside the system drag rectangle do not start a drag. Example: with a drag
            // size of 4 by 4 and a press at (10,10), a move to (13,14) is ignored and a move to
            // (15,10) starts the drag.
            if (Math.Abs(m.X - dragStart.Value.X) <= d.Width && Math.Abs(m.Y - dragStart.Value.Y) <= d.Height)
            {
                return;
            }
            object hit = dragHit;
            // Cleared before the drag starts, so later moves in the same press start no second
            // drag and the following MouseUp skips the delayed selection.
            dragStart = null;
            StartDrag(sender, eA, hit);
        }

        /// <summary>Starts dragging the contents (the view's StartDrag functor, else the contents as data object).</summary>
        protected virtual void StartDrag(object sender, ViewControllerEventArgs eA, object hit)
        {
            var provider = sender as IViewControllerProvider;
            // A view that exposes a drag-drop controller with its own StartDragFunctor takes over,
            // and the contents functor is then not asked.
            if (provider?.ViewControllerDragDrop is SimpleViewControllerDragDrop sd && sd.StartDragFunctor != null)
            {
                sd.StartDrag(sender, eA);
                return;
            }
            IDataObject data = ContentsAsDataObjectFunctor?.Invoke(sender, eA);
            if (data == null || !(sender is Control c))
            {
                return;
            }
            // Without an effects functor, the drag offers Copy only.
            DragDropEffects effects = PossibleDragDropEffectsFunctor != null ? PossibleDragDropEffectsFunctor(sender, eA, data) : DragDropEffects.Copy;
            c.DoDragDrop(data, effects);
        }

        public virtual void MouseUp(object sender, ViewControllerEventArgs eA)
        {
            var m = eA.OriginalEventArgs as MouseEventArgs;
            // Captured before clearing, because every MouseUp ends the press, even one without
            // mouse args.
            bool wasPress = dragStart != null;
            dragStart = null;
            if (m == null)
            {
                return;
            }
            object hit = HitInfo(sender, eA);
            if (m.Button == MouseButtons.Right)
            {
                // The row menu opens on a value or in the context menu area; a column header has its own menu.
                if (hit != null && IsHitValueFunctor != null && IsHitContextMenuAreaFunctor != null
                    && !IsHitValueFunctor(sender, hit) && !IsHitContextMenuAreaFunctor(sender, hit))
                {
                    // Returns only when the hit and both functors are present and the hit is
                    // neither a value nor a menu area; otherwise the menu is shown.
                    return;
                }
                // The view's own controller builds the menu when the view provides one; otherwise
                // this controller's ContextMenuFunctor does.
                IViewController vc = (sender as IViewControllerProvider)?.ViewController ?? this;
                ContextMenuStrip cS = vc.ContextMenu(sender, eA);
                if (cS != null && sender is Control c)
                {
                    cS.Show(c, m.Location);
                }
                return;
            }
            // Only a left release after a press on a value gets the delayed adjustment, and only
            // when a set functor declined immediate selection; with no functor set, the selection
            // was already adjusted on press.
            if (m.Button == MouseButtons.Left && wasPress && hit != null
                && IsForceImmediateSelectionFunctor != null && !IsForceImmediateSelectionFunctor(sender, eA, hit))
            {
                AdjustSelectionDelayedFunctor?.Invoke(sender, eA, hit);
            }
        }

        public virtual void Click(object sender, ViewControllerEventArgs eA) { ClickFunctor?.Invoke(sender, eA); }

        public virtual void DoubleClick(object sender, ViewControllerEventArgs eA) { DoubleClickFunctor?.Invoke(sender, eA); }

        public virtual ContextMenuStrip ContextMenu(object sender, ViewControllerEventArgs eA)
        {
            return ContextMenuFunctor?.Invoke(sender, eA);
        }

        public virtual IToolTipInfo ToolTip(object sender, ViewControllerEventArgs eA)
        {
            return ToolTipFunctor?.Invoke(sender, eA);
        }

        /// <summary>
        /// Entering is handled as a move, so an effect is set at once.
        /// </summary>
        public virtual void DragEnter(object sender, ViewControllerEventArgs eA) { DragOver(sender, eA); }

        public virtual void DragOver(object sender, ViewControllerEventArgs eA)
        {
            if (!(eA.OriginalEventArgs is DragEventArgs d))
            {
                return;
            }
            object hit = HitInfo(sender, eA);
            // The offered effects are masked by what the source allows. Example: Copy|Move offered
            // with AllowedEffect Copy gives Copy; no hit or no functor gives None.
            d.Effect = PossibleDropEffectsFunctor != null && hit != null ? PossibleDropEffectsFunctor(sender, eA, hit, d.Data) & d.AllowedEffect : DragDropEffects.None;
        }

        public virtual void DragLeave(object sender, ViewControllerEventArgs eA) { }

        public virtual void DragDrop(object sender, ViewControllerEventArgs eA)
        {
            if (!(eA.OriginalEventArgs is DragEventArgs d))
            {
                return;
            }
            object hit = HitInfo(sender, eA);
            // The drop functor's result becomes the reported effect, without masking by
            // AllowedEffect.
            d.Effect = DropFunctor != null && hit != null ? DropFunctor(sender, eA, hit, d.Data) : DragDropEffects.None;
        }

        public virtual void QueryContinueDrag(object sender, ViewControllerEventArgs eA) { }

        public virtual void GiveFeedbackDrag(object sender, ViewControllerEventArgs eA) { }
    }
}
