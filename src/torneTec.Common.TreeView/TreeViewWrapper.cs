using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.GUIDataStructures.GUISimpleInterpreter;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;


using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;

namespace torneTec.Common.TreeView
{
  /// <summary>
  /// This wrapper for a simple interpreter can be used to register simple interpreter functors for a simple
  /// interpreter using a typed wrapper for the implementation functor of the simple interpreter functor.
  /// This typed wrapper adds a type check that prevents the invokation of the typed simple interpreter functor
  /// with a sender object of an invalid type.
  /// </summary>
  public sealed class SimpleInterpreterCommandsTypedWrapper
  {
    /// <summary>
    /// Creates a new typed wrapper for a simple interpreter where the specified functor
    /// is used to modify the names of the commands of the interpreter.
    /// </summary>
    /// <param name="simpleInterpreter">A simple interpreter to which the commands are registered.</param>
    /// <param name="combinedNameModificationFunctor">Functor that combines a name space with a command name.</param>
    public SimpleInterpreterCommandsTypedWrapper(SimpleInterpreter simpleInterpreter,
      Functor<String, String> combinedNameModificationFunctor)
    {
      this.simpleInterpreter = simpleInterpreter;
      this.combinedNameModificationFunctor = combinedNameModificationFunctor;
    }

    /// <summary>
    /// Registers the functor in a way that the functor can be reused if typed simple
    /// interpreter functor registrations are overridden.
    /// </summary>
    /// <param name="nameModificationFunctor">The name modification functor that is used in a context where is shall be combined with another 
    /// name modification functor which adds a name space {by combining both functors).</param>
    /// <param name="simpleInterpreterCommands">The simple interpreter commands for which the function pointers shall be overridden.</param>
    /// <typeparam name="T">The type of the sender object.</typeparam>
    public void OverrideSimpleInterpreterFunctorRegistration<T>(Functor<String, String> nameModificationFunctor,
      SimpleInterpreterGUICommandsBase<T> simpleInterpreterCommands)
      where T : class
    {
      // The sender check doubles as the type check: GetSender yields null when the node's sender
      // is not a T, so this typed command is skipped for it.
      Functor<SimpleInterpreter, XmlNode, Boolean> checkTypeFunctor =
        (sI, node) => { return simpleInterpreterCommands.GetSender(sI, node) != null; };

      // Each command name is registered twice: once under the combined name that routes by sender
      // type, and once under this registration's own modified name, where it is called directly
      // without the type check.
      simpleInterpreterCommands.RegisterInterpreterFunctorXmlNodeFunctor = (name, f) =>
      {
        RegisterCombinedCommand(name, f, checkTypeFunctor);
        simpleInterpreter.AddFullInterpreterFunctor(nameModificationFunctor.Invoke(name), f);
      };

      simpleInterpreterCommands.RegisterInterpreterFunctorDocumentedCommandFunctor = (name, cmd) =>
      {
        RegisterCombinedCommand(name, cmd.GetFullCommandFunctor(), checkTypeFunctor);
        simpleInterpreter.AddInterpreterFunctor(nameModificationFunctor.Invoke(name), cmd);
      };
    }

    /// <summary>
    /// Registers a combined simple interpreter command (which is typed itself),
    /// allowing to register an untyped combined simple interpreter command which routes to the matching
    /// typed command
    /// </summary>
    /// <param name="name">The name of the command.</param>
    /// <param name="typedImplementationFunctor">The typed implementation functor.</param>
    /// <param name="checkTypeFunctor">The check type functor.</param>
    private void RegisterCombinedCommand(string name,
      Functor<SimpleInterpreter, XmlNode, Object> typedImplementationFunctor,
      Functor<SimpleInterpreter, XmlNode, Boolean> checkTypeFunctor)
    {
      // Every combined name maps to a list of (type check, implementation) pairs gathered from all
      // typed registrations that share that command name.
      ICollection<Tuple<Functor<SimpleInterpreter, XmlNode, Boolean>, Functor<SimpleInterpreter, XmlNode, Object>>> typedCommands;

      var isNew = false;
      if (!combinedCommands.TryGetValue(name, out typedCommands))
      {
        isNew = true;
        typedCommands = new Collection<Tuple<Functor<SimpleInterpreter, XmlNode, Boolean>, Functor<SimpleInterpreter, XmlNode, Object>>>();
        combinedCommands.Add(name, typedCommands);
      }

      var t = new Tuple<Functor<SimpleInterpreter, XmlNode, Boolean>, Functor<SimpleInterpreter, XmlNode, Object>>(checkTypeFunctor, typedImplementationFunctor);

      typedCommands.Add(t);
      // Only the first registration of a name installs the routing functor; later ones just extend
      // the list, which the closure below reads live, so they take part without registering again.
      if (!isNew)
      {
        return;
      }

      Functor<SimpleInterpreter, XmlNode, Object> f =
        (sI, node) =>
        {
          // The first pair whose type check accepts the sender wins, in registration order; later
          // matches are never invoked.
          foreach (var x in typedCommands.Where(c => c.Item1.Invoke(sI, node)))
          {
            return x.Item2.Invoke(sI, node);
          }
          // When no registered type matches the sender, the combined command returns null instead
          // of throwing.
          return null;
        };

      simpleInterpreter.AddFullInterpreterFunctor(combinedNameModificationFunctor.Invoke(name), f);
    }

    private readonly SimpleInterpreter simpleInterpreter;
    private readonly Functor<String, String> combinedNameModificationFunctor;

    /// <summary>
    /// Keyed by the unmodified command name, so registrations from different name modification
    /// functors land in the same list.
    /// </summary>
    private readonly IDictionary<String, ICollection<Tuple<Functor<SimpleInterpreter, XmlNode, Boolean>, Functor<SimpleInterpreter, XmlNode, Object>>>> combinedCommands =
      new Dictionary<String, ICollection<Tuple<Functor<SimpleInterpreter, XmlNode, Boolean>, Functor<SimpleInterpreter, XmlNode, Object>>>>();

  }


  /// <summary>
  /// An improved version of TreeList.
  /// In mouse down handler the "IsInMouseDown" state can be asked.
  /// In mouse up handler the "IsInMouseUp" state can be asked
  /// and the last mouse up and mouse down can be recognized.
  /// In the double click hander the "IsInDoubleClick" state
  /// can be asked.
  /// </summary>
  internal class TreeList1 : DevExpress.XtraTreeList.TreeList, IDebug
  {
    #region Double click recognition

    private bool isInDoubleClick;
    private int doubleClickMouseDownCounter;
    private int doubleClickMouseUpCounter;
    private int doubleClickCounter;

    /// <summary>
    /// Checks if within the mouse up event handler the mouse up part of a double click
    /// is currently handled.
    /// To detect a double click the double click event handler can be used because it
    /// is called after the mouse down event handler is called.
    /// </summary>
    public bool IsInMouseUpOfDoubleClick
    {
      get
      {
        // Holds only for the first mouse up after a double click: the double click stored the up
        // counter from before its own release, so that release makes the live counter exactly one
        // higher.
        return IsInMouseUp && mouseUpCounter == doubleClickMouseUpCounter + 1;
      }
    }

    /// <summary>
    /// True if within a double click event handler.
    /// It's no matter if the mouse down event happens to exist before or after
    /// because the mouse down event handler must be called before the double click event
    /// handler is called.
    /// </summary>
    public bool IsInDoubleClick
    {
      get
      {
        return isInDoubleClick;
      }
    }

    public int DoubleClickMouseDownCounter { get { return doubleClickMouseDownCounter; } }
    public int DoubleClickMouseUpCounter { get { return doubleClickMouseUpCounter; } }

    public int DoubleClickCounter { get { return doubleClickCounter; } }

    #endregion

    #region CellHadFocusOnMouseDown

    private bool cellHadFocusOnMouseDown;

    public bool CellHadFocusOnMouseDown { get { return cellHadFocusOnMouseDown; } }

    #endregion

    #region MouseUp

    int mouseUpCounter;

    /// <summary>
    /// True if within a mouse up event handler.
    /// </summary>
    public bool IsInMouseUp;

    public int MouseUpCounter { get { return mouseUpCounter; } }

    #endregion

    #region MouseDown

    int mouseDownCounter;

    public bool IsInMouseDown;

    public int MouseDownCounter { get { return mouseDownCounter; } }

    #endregion IsInMouseUp

    #region IsInKeyDown, IsInKeyUp, IsInKeyPress

    bool isInKeyDown;

    public bool IsInKeyDown
    {
      get
      {
        return isInKeyDown;
      }
    }

    bool isInKeyUp;

    public bool IsInKeyUp
    {
      get
      {
        return isInKeyUp;
      }
    }

    bool isInKeyPress;

    public bool IsInKeyPress
    {
      get
      {
        return isInKeyPress;
      }
    }

    bool isInEditorKeyDown;

    public bool IsInEditorKeyDown
    {
      get
      {
        return isInEditorKeyDown;
      }
    }

    bool isInEditorKeyUp;

    public bool IsInEditorKeyUp
    {
      get
      {
        return isInEditorKeyUp;
      }
    }

    #endregion

    public TreeList1()
    {
      OptionsBehavior.EnableFiltering = true;
      OptionsFilter.AllowColumnMRUFilterList = false;
      OptionsFilter.AllowFilterEditor = false;
      OptionsFilter.AllowMRUFilterList = false;
      OptionsFilter.FilterMode = FilterMode.Default;
      OptionsFilter.ShowAllValuesInCheckedFilterPopup = false;
      OptionsFilter.ShowAllValuesInFilterPopup = false;
      OptionsFind.AllowFindPanel = false;
    }

    public void ExpandToLast(TreeListNodes nodes)
    {
      base.ExpandToLast(nodes);
    }

    public VoidFunctor<TreeList1, PaintEventArgs> OnPaintFunctor;
    public VoidFunctor<TreeList1, PaintEventArgs> DrawOverlaysFunctor;
      
    /// <summary>
    /// Counts consecutive failed paints; it is reset only after a paint completes without an
    /// exception.
    /// </summary>
    int paintTries = 0;
    bool isInOnPaint = false;

    protected override void OnPaint(PaintEventArgs e)
    {
      // Guards against reentrant painting, for example when a paint callback triggers another
      // paint on the same control.
      if (isInOnPaint) return;
      try
      {
        isInOnPaint = true;

        var tv = this.Parent as TreeViewBase;
        // Returning here still runs the finally block but skips the reset of paintTries, so a
        // hidden parent leaves the failure count as it is.
        if (tv != null && !tv.IsControlVisible()) return;
        {
          var f = OnPaintFunctor;
          if (f != null) f(this, e);
        }

        base.OnPaint(e);

        var g = DrawOverlaysFunctor;
        if (g != null) g(this, e);
      }
      catch (Exception ex)
      {
        DebugHelper.Use(ex);
        ++paintTries;
        // Only the first failure in a row schedules a repaint; a second failure in a row stops
        // invalidating, so a paint that always throws cannot loop forever.
        if (paintTries < 2) this.Invalidate();
        return;
      }
      finally
      {
        isInOnPaint = false;
      }

      // All right: Paint successful
      paintTries = 0;
    }

    protected override void OnDoubleClick(EventArgs e)
    {
      ++doubleClickCounter;
      // The counters are snapshotted before the base call so handlers of the following mouse up
      // can match it to this double click.
      doubleClickMouseDownCounter = mouseDownCounter;
      doubleClickMouseUpCounter = mouseUpCounter;
      isInDoubleClick = true;
      try
      {
        base.OnDoubleClick(e);
      }
      finally
      {
        isInDoubleClick = false;
      }
    }

    /// <summary>
    /// Handles several events in order to provide some state info for the situation.
    /// </summary>
    /// <param name="e">See parent.</param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      ++mouseUpCounter;
      IsInMouseUp = true;
      try
      {
        base.OnMouseUp(e);
      }
      finally
      {
        IsInMouseUp = false;
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      ++mouseDownCounter;

      var info = CalcHitInfo(e.Location);

      TreeListNode focusedNode = null;

      if (info.HitInfoType == HitInfoType.Cell)
      {
        focusedNode = info.Node;
        // Read before the base handler runs, because the base mouse down handling may move focus
        // to the clicked node.
        cellHadFocusOnMouseDown = info.Node.Focused;
      }
      else
      {
        cellHadFocusOnMouseDown = false;
      }

      IsInMouseDown = true;

      try
      {
        // A right click only takes focus and leaves the selection anchor alone, so a context menu
        // does not disturb a multi-selection.
        if (e.Button == MouseButtons.Right)
        {
          Focus();
        }
        else
        {
          // Setting the anchor to the clicked cell makes the next Shift range start there; with
          // Shift held the existing anchor is kept so the range can grow.
          if ((focusedNode != null) && !IsShift) SelectionRange.AnchorNode = focusedNode;
        }

        base.OnMouseDown(e);
      }
      finally
      {
        IsInMouseDown = false;
      }
    }

    /// <summary>
    ///     Raises the <see cref="E:System.Windows.Forms.Control.KeyDown" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs" /> that contains the event data.</param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
      isInKeyDown = true;

      try
      {
        base.OnKeyDown(e);
      }
      finally
      {
        isInKeyDown = false;
      }
    }
    
    /// <summary>
    ///     Raises the <see cref="E:System.Windows.Forms.Control.KeyUp" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs" /> that contains the event data.</param>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      isInKeyUp = true;

      try
      {
        base.OnKeyUp(e);
      }
      finally
      {
        isInKeyUp = false;
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.KeyPress" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyPressEventArgs" /> that contains the event data.</param>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      isInKeyPress = true;

      try
      {
        base.OnKeyPress(e);
      }
      finally
      {
        isInKeyPress = false;
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.KeyDown" /> event of a editor currently
    /// edit the focused node.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs" /> that contains the event data.</param>
    protected override void RaiseEditorKeyDown(KeyEventArgs e)
    {
      isInEditorKeyDown = true;

      try
      {
        base.RaiseEditorKeyDown(e);
      }
      finally
      {
        isInEditorKeyDown = false;
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.KeyUp" /> event of a editor currently
    /// edit the focused node.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs" /> that contains the event data.</param>
    protected override void RaiseEditorKeyUp(KeyEventArgs e)
    {
      isInEditorKeyUp = true;

      try
      {
        base.RaiseEditorKeyUp(e);
      }
      finally
      {
        isInEditorKeyUp = false;
      }
    }

    /// <summary>
    /// These re-expose the protected modifier state publicly so code outside the class, such as the
    /// pressed state below, can read it.
    /// </summary>
    public new bool IsShift
    {
      get
      {
        return base.IsShift;
      }
    }

    public new bool IsControl
    {
      get
      {
        return base.IsControl;
      }
    }

    public new bool IsAlt
    {
      get
      {
        return base.IsAlt;
      }
    }

    public void RequestHelp(Point mousePos)
    {
      this.OnHelpRequested(new HelpEventArgs(mousePos));
    }

    private HelpEventHandler helpRequestHandler;

    public void SetHelpEventHandler(HelpEventHandler handler)
    {
      helpRequestHandler = handler;
      if (handler != null)
      {
        // Register method with control
        HelpRequest.RegisterHelpRequestEventHandler(this, handler);
      }
    }

    protected override TreeListHandler CreateHandler()
    {
      return new TreeListHandler1(this);
    }

    protected override void WndProc(ref Message m)
    {
      // Help messages are consumed here and do not reach the base window procedure when the helper
      // reports them handled.
      if (HelpRequest.WndProcHandleHelpMessage(this, ref m, helpRequestHandler)) return;
      base.WndProc(ref m);
    }

    protected override void Dispose(bool disposing)
    {
      // Clearing the callbacks drops references to their owners so they cannot be invoked during
      // or after disposal.
      OnPaintFunctor = null;
      DrawOverlaysFunctor = null;
      base.Dispose(disposing);
    }

    #region IDebug Members

    public object DebugId { get { return GetHashCode(); } }

    public object DebugTag { get; set; }

    public override string ToString()
    {
      var sb = new StringBuilder();
      sb.Append("TreeList1(");
      this.AppendDebugInfo(sb, true);
      sb.Append(")");
      return sb.ToString();
    }

    #endregion
  }

  public class TreeListHandler1 : TreeListHandler
  {
    public TreeListHandler1(DevExpress.XtraTreeList.TreeList treeList) : base(treeList) { }
    
    protected override TreeListControlState CreateState(TreeListState state)
    {
      // Only the node pressed state is replaced, to delay selection changes; every other state
      // keeps the default behaviour.
      if (state == TreeListState.NodePressed)
      {
        return new NodePressedState1(this);
      }
      return base.CreateState(state);
    }

    public class NodePressedState1 : NodePressedState
    {
      public NodePressedState1(TreeListHandler handler) : base(handler) { }

      internal TreeList1 TreeList
      {
        get
        {
          return (TreeList1)base.TreeList;
        }
      }
     
      public override void Init()
      {
        // The previous value is restored instead of reset to false, so a nested Init does not
        // clear the flag of an outer one.
        var lastInInit = isInInit;
        isInInit = true;
        try
        {
          base.Init();
        }
        finally
        {
          isInInit = lastInInit;
        }
      }

      public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
      {
        base.MouseDown(e, ht);
      }

      public override void MouseUp(MouseEventArgs e, TreeListHitTest ht)
      {
        // Applies the selection change held back at press time; only a left release completes it,
        // and only once, since the flag is cleared right after.
        if ((e.Button == MouseButtons.Left) && selectionWasDelayed)
        {
          TreeList.BeginSelection();
          // A plain click narrows the selection to the released node; with Control held the others
          // stay selected and the node is toggled.
          if (clearSelection) TreeList.Selection.Clear();
          TreeListNode node = ht.Node;
          if (node != null) node.Selected = !node.Selected;
          TreeList.EndSelection();
        }
        selectionWasDelayed = false;
        base.MouseUp(e, ht);
      }

      protected override void SetSelection(TreeListNode from, TreeListNode to, bool merge)
      {
        base.SetSelection(from, to, merge);
      }
      
      protected override void ChangeSelection(RowInfo pressRowInfo)
      {
        selectionWasDelayed = false;
        // Pressing an already selected node during Init only moves focus, so the existing
        // multi-selection survives long enough to start a drag; the change is made on mouse up if
        // no drag took over.
        if (isInInit && pressRowInfo.Selected && !TreeList.IsShift)
        {
          // d.v. Drag & Drop should work
          selectionWasDelayed = true;
          // Control is sampled at press time so the later release applies the modifier state of
          // the press.
          clearSelection = !TreeList.IsControl;
          TreeList.FocusedNode = pressRowInfo.Node;
        }
        else
        {
          base.ChangeSelection(pressRowInfo);
        }
      }

      public override void GotFocus()
      {
        base.GotFocus();
      }

      public override void LostCapture()
      {
        base.LostCapture();
      }

      bool isInInit;
      bool selectionWasDelayed;
      bool clearSelection;
     }
  }
}
