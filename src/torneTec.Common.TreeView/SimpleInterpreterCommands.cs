/*
 * Exposes a generic TreeView<T> to the simple interpreter: AddCommands registers every command
 * builder below under a name that can be renamed by a caller-supplied functor. When a command is
 * interpreted from an XML node, it asks the base class for the sender TreeView, the target menu,
 * the event arguments and the dynamic environment. It reads its XML attributes first and then lets
 * child nodes with a matching role override them. It then either adds menu items to the TreeView
 * or returns a functor or view controller that runs later, during mouse, key or drag-drop
 * handling. Values read while interpreting are captured in closures, so they are fixed when the
 * command runs, not when a menu item is chosen.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.GUISimpleInterpreter;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// Package class making the *TreeView* available in the simple interpreter framework
    /// </summary>
    /// <typeparam name="T">Type of the hierarchical elements</typeparam>
    public sealed class SimpleInterpreterCommands<T> : SimpleInterpreterGUICommandsBase<TreeView<T>>
    {
        /// <summary>
        /// Constructor for the package class making the *TreeView* available in the simple interpreter framework
        /// </summary>
        /// <param name="sI">SImple interpreter instance</param>
        public SimpleInterpreterCommands(SimpleInterpreter sI) : base("TreeView.SimpleInterpreterCommands", sI)
        {

        }

        /// <summary>
        /// Get Column referred to be the node provided
        /// 
        /// - `<Interpret role = "Column" commandIndex="AtPoint" commandCaller="TreeView.InterpretColumnAt" />‍`
        /// </summary>
        /// <param name="sI">Simple interpreter instance</param>
        /// <param name="node">Node (and role and context) relevant for method</param>
        /// <returns>Column or null</returns>
        public IColumn<T> GetColumn(SimpleInterpreter sI, XmlNode node)
        {
            // The event arguments come from the node's context. The column is whatever the event
            // info reports for the "Column" aspect at the current mouse point.
            ViewControllerEventArgs eA = GetEventArgs(sI, node);
            // This is a hard cast. A null result passes through as a null column, but a value of
            // another type raises InvalidCastException.
            return (IColumn<T>)eA.Info.Query("AtPoint", "Column");
        }

        /// <summary>
        /// Register commands in simple interpreter using method to transform simple command names
        /// into simple command names to be registered.
        /// Consecutive calls to AddCommands with different nameTransformationFunctors will add the commands to the
        /// simple interpreter multiple times. Such an addition should be avoided (due to space constraints).
        ///  In such cases call `SimpleInterpreterGUICommandsBase.ClearAllCommands <see cref="SimpleInterpreterGUICommandsBase{Object}.ClearAllCommands"/>
        ///  first before adding new commands with AddCommands.
        /// </summary>
        /// <param name="nameTransformationFunctor">Functor used to transform the commands' standard names<example><code>
        /// nameTransformationFunctor.Invoke(“Shape2DTriangle”)
        /// </code></example></param>
        public void AddCommands()
        {
            // Passing null makes the overload below use an identity transformation, so every
            // command is registered under its standard name.
            AddCommands(null);
        }

        /// <summary>
        /// <inheritdoc cref="AddCommands" path="//summary"/>
        /// Some simple interpreter documention will be added automatically as attributes, provide a functor returning the string `AdditionalSimpleInterpreterFunctionalityAnnouncement<see cref="MenuItemHost.AdditionalSimpleInterpreterFunctionalityAnnouncement"/>`
        /// to get even better tool tips.
        /// </summary>
        ///<inheritdoc cref="AddCommands" path="//param"/>
        public void AddCommands(Functor<string, string> nameTransformationFunctor)
        {
            // A null functor is replaced by the identity. For example, "TreeViewRefresh" is then
            // registered as "TreeViewRefresh", while a functor prefixing "My" would register
            // "MyTreeViewRefresh".
            if (nameTransformationFunctor == null)
            {
                nameTransformationFunctor = (name) => { return name;  };
            }

            // Two registration styles are mixed here. Documented commands are built by the Get...
            // and DocumentedCommand... methods and carry their own arguments, roles, return type
            // and index. The methods registered with RegisterInterpreterFunctorXmlNodeFunctor are
            // the ones annotated with SICmd attributes.
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewRelevantNodeFunctor"),
                                                                   DocumentedCommandRelevantNodeFunctor());
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewDropOnDescriptionFunctor"),
                                                                   DocumentedCommandDropOnDescriptionFunctor());
            RegisterInterpreterFunctorXmlNodeFunctor(nameTransformationFunctor("TreeViewChangeColumnFilters"),
                                                     InterpretChangeColumnFilters);
            RegisterInterpreterFunctorXmlNodeFunctor(nameTransformationFunctor("TreeViewRefresh"), InterpretRefresh);
            RegisterInterpreterFunctorXmlNodeFunctor(nameTransformationFunctor("TreeViewExpandCollapse"),
                                                     InterpretExpandCollapse);
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewPerformExpand"),
                                                                   GetPerformExpandDocumentedCommand());
            RegisterInterpreterFunctorXmlNodeFunctor(nameTransformationFunctor("TreeViewShowSelected"),
                                                     InterpretShowSelected);
            // This command is registered through AddCommand with a plain string as its second
            // argument instead of a delegate or a documented command.
            AddCommand(nameTransformationFunctor("TreeViewCopyToColumn"), "AddCopyToColumnToMenu");
            RegisterInterpreterFunctorXmlNodeFunctor(nameTransformationFunctor("TreeViewFillDown"), InterpretFillDown);
            RegisterInterpreterFunctorXmlNodeFunctor(nameTransformationFunctor("TreeViewApplyOriginalOrder"),
                                                     InterpretApplyOriginalOrder);
            RegisterInterpreterFunctorXmlNodeFunctor(nameTransformationFunctor("TreeViewDrawDropOnDescriptionSetter"),
                                                     InterpretGetDrawDropOnDescriptionSetter);
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewAddUseHierarchyMenuItem"),
                                                                   GetAddUseHierarchyMenuItemDocumentedCommand());
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewAddExportToXmlMenuItem"),
                                                                   GetAddExportToXmlMenuItemDocumentedCommand());
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewAddExportToCSVMenuItem"),
                                                                   GetAddExportToCSVMenuItemDocumentedCommand());

            // Each builder call creates a new DocumentedCommand instance, so a second call to
            // AddCommands registers new instances rather than reusing the earlier ones.
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewConfigure"),
                                                                   GetConfigureTreeViewDocumentedCommand());
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewAddPrintMenu"),
                                                                   GetAddPrintMenuDocumentedCommand());

            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewCreateDefaultViewController"),
                                                                   GetDefaultViewControllerDocumentedCommand());

            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewAddSortMenuItems"),
                                                                   GetAddSortMenuItemsDocumentedCommand());
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewAddBestFitMenuItems"),
                                                                   GetAddBestFitMenuItemsDocumentedCommand());
            RegisterInterpreterFunctorDocumentedCommandFunctor(nameTransformationFunctor("TreeViewAddColumnChooserMenuItem"),
                                                                   GetAddColumnChooserMenuItemDocumentedCommand());
        }

        /// <summary>
        /// Return documented command to get functor defining what value to associate to mouse position
        /// 
        /// - `<Interpret functorOrFunction="RelevantNodeFunctor" commandCaller="Checkbox.DocumentedCommandRelevantNodeFunctor" />‍`
        /// </summary>
        /// <returns>Documented command</returns>
        public DocumentedCommand DocumentedCommandRelevantNodeFunctor()
        {
            // The metadata set here (return type and index "TreeView"/"Drop") only describes the
            // command. The work is done by the functor set below.
            DocumentedCommand dC = new DocumentedCommand("Return functor that calculates the value the mouse is over");
            dC.SetReturn<Functor<object, ViewControllerEventArgs, T>>("Functor calculating the value at the mouse position");
            dC.AddIndex("TreeView", "Drop");
            // The full command functor ignores the node and its children. It only builds the value
            // functor.
            dC.SetFullCommandFunctor((sI, node) =>
            {
                // The returned functor is evaluated per event, not when the command is
                // interpreted, so it always reflects the current mouse position.
                Functor<object, ViewControllerEventArgs, T> res = (object sender, ViewControllerEventArgs eA) =>
                {
                    object val = eA.Info.Query("AtPoint");
                    // This is a hard cast. If the value at the point is not a T, the functor
                    // throws InvalidCastException when it runs. A null value only passes if T is a
                    // reference or nullable type.
                    return (T)val;
                };
                return res;
            });
            return dC;
        }

        /// <summary>
        /// Return documented command to get functor calculating the IDropOnDescription
        /// 
        /// - `<Call commandCaller="TreeView.InterpretGetDropOnDescription" commandIndex="setDrawDropOnDescription" setDrawDropOnDescription="True" />‍`
        /// - `<Call commandCaller="TreeView.InterpretGetDropOnDescription" commandIndex="resetDrawDropOnDescription" resetDrawDropOnDescription="True" />‍`
        /// </summary>
        /// <returns>Documented command</returns>
        public DocumentedCommand DocumentedCommandDropOnDescriptionFunctor()
        {
            DocumentedCommand dC = new DocumentedCommand("Return functor that calculates IDropOnDescription");
            // Both flags can be given as attributes or as child nodes with the same role name.
            // Child nodes are read after the attributes.
            dC.AddArgument<bool>("setDrawDropOnDescription", "Set the determined IDropOnDescription instance to DrawDropOnDescription of the sender interpreted as TreeView");
            dC.AddArgument<bool>("resetDrawDropOnDescription", "Set DrawDropOnDescription of the sender interpreted as TreeView to null");
            dC.SetReturn<Functor<object, ViewControllerEventArgs, IDropOnDescription<T>>>("Functor calculating the IDropOnDescription for the mouse position");
            dC.AddIndex("IDrawDropOnDescriptionTarget", "Drop");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                // The attribute values are defaults only. For example,
                // setDrawDropOnDescription="True" combined with a child of that role evaluating to
                // false yields false.
                bool setDrawOnDescription = sI.GetBoolAttribute(node, "setDrawDropOnDescription", false);
                bool resetDrawOnDescription = sI.GetBoolAttribute(node, "resetDrawDropOnDescription", false);
                foreach (XmlNode argNode in node.ChildNodes)
                {
                    // Every child is interpreted before its role is checked, so children with
                    // other roles are still evaluated but their values are ignored.
                    var arg = sI.Interpret(argNode);
                    string role = sI.GetRoleAttribute(argNode);
                    switch (role)
                    {
                        case "setDrawDropOnDescription":
                            setDrawOnDescription = sI.ConvertToBool(arg);
                            break;
                        case "resetDrawDropOnDescription":
                            resetDrawOnDescription = sI.ConvertToBool(arg);
                            break;
                    }
                }
                // Both flags are captured here. Changing the node later has no effect on a functor
                // that was already returned.
                Functor<object, ViewControllerEventArgs, IDropOnDescription<T>> res = (object sender, ViewControllerEventArgs eA) =>
                {
                    // The description is queried under the "DropOnDescription" aspect at the mouse
                    // point. The `as` cast turns a missing or differently typed value into null
                    // instead of throwing.
                    object val = eA.Info.Query("AtPoint", "DropOnDescription");
                    IDropOnDescription<T> dropOnDesc = val as IDropOnDescription<T>;
                    // If both flags are true, set wins and reset is never applied, because it is
                    // only checked in the else branch.
                    if (setDrawOnDescription)
                    {
                        // Only senders implementing IDrawDropOnDescriptionTarget<T> are updated.
                        // Any other sender is left unchanged, and the description is still
                        // returned.
                        IDrawDropOnDescriptionTarget<T> drawTV = sender as IDrawDropOnDescriptionTarget<T>;
                        if (drawTV != null)
                        {
                            // When no description was found at the point, this assignment writes
                            // null, which clears any previously drawn description.
                            drawTV.DrawDropOnDescription = dropOnDesc;
                        }
                    }
                    else if (resetDrawOnDescription)
                    {
                        IDrawDropOnDescriptionTarget<T> drawTV = sender as IDrawDropOnDescriptionTarget<T>;
                        if (drawTV != null)
                        {
                            drawTV.DrawDropOnDescription = null;
                        }
                    }
                    // The description is returned whichever flag is set, so callers can use it
                    // even when nothing is drawn.
                    return dropOnDesc;
                };
                return res;
            });
            return dC;
        }
        
        /// <summary>
        /// Construct documented command to add sort menu items that work on a selected column
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetAddSortMenuItemsDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Add sort menu items");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                // Without a TreeView sender the command returns null and adds nothing. The same
                // guard opens every menu-building command in this class.
                TreeView<T> tV = GetSender(sI, node);
                if (tV == null)
                {
                    return null;
                }
                // The column resolved at the mouse point is passed to AddSortMenuItems, which
                // decides how a null column is handled.
                IColumn<T> col = GetColumn(sI, node);
                object menu = GetMenu(sI, node);
                tV.AddSortMenuItems(menu, GetDynEnv(sI, node), col);
                // The menu is returned so that menu-building commands can be chained on the same
                // target.
                return menu;
            });
            return dC;
        }

        /// <summary>
        /// Construct documented command to add menu items that work on all or a selected column
        /// to best fit such that all cells are visible
        /// (among "Fit to widest column", "Fit to widest cell", "Fit all columns to widest column",
        /// "Fit all columns to widest cell", "Fit all columns to widest column or cell")
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetAddBestFitMenuItemsDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Add menu items for best fit of columns");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                TreeView<T> tV = GetSender(sI, node);
                if (tV == null)
                {
                    return null;
                }
                // The column at the mouse point lets the items work on that single column as well
                // as on all columns.
                IColumn<T> col = GetColumn(sI, node);
                object menu = GetMenu(sI, node);
                tV.AddBestFitMenuItems(menu, GetDynEnv(sI, node), col);
                return menu;
            });
            return dC;
        }

        /// <summary>
        /// Construct documented command to add menu item "Column chooser" to a menu that
        /// opens a separate form to select the columns that should be visible
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetAddColumnChooserMenuItemDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Add menu item for column chooser");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                // The column chooser works on the whole TreeView, so unlike the sort and best-fit
                // commands no column is resolved here.
                TreeView<T> tV = GetSender(sI, node);
                if (tV == null)
                {
                    return null;
                }
                object menu = GetMenu(sI, node);
                tV.AddColumnChooserMenuItem(menu, GetDynEnv(sI, node));
                return menu;
            });
            return dC;
        }

        /// <summary>
        /// Add commands used to filter the TreeView by column
        /// </summary>
        /// <param name="sI">SimpleInterpreter instance</param>
        /// <param name="node">Node of command instance that must have role "IndependentColumnFilters" with well-known host
        /// (context) "TreeView"</param>
        /// <returns>Menu the command was applied to (can be null)</returns>
        [SICmdShortDescription("Add menu items to change column filter to menu")]
        [SICmdAttribute("IndependentColumnFiltersName", typeof(string), "Name of additional attribute queried for the column filters (default value is 'IndependentColumnFilters')")]
        [SICmdAttribute("IncludeSwitchFilterModeMenu", typeof(bool), "If true show menu for switching filter mode if multiple filter modes are supported")]
        [SICmdReturn(typeof(object), "Menu the menu items were added to")]
        [SICmdIndex("TreeView", "Menu", "Column", "Filter")]
        public object InterpretChangeColumnFilters(SimpleInterpreter sI, XmlNode node)
        {
            TreeView<T> tV = GetSender(sI, node);
            if (tV == null)
            {
                return null;
            }
            // The filter object is looked up in the control's additional data under the name from
            // "IndependentColumnFiltersName", or "IndependentColumnFilters" when that attribute is
            // absent.
            IndependentColumnFilterBase<T> iCF = AdditionalControlData.GetAdditionalData(tV, sI.GetStringAttribute(node, "IndependentColumnFiltersName", "IndependentColumnFilters")) as IndependentColumnFilterBase<T>;
            // If nothing is stored under that name, or the stored object is not an
            // IndependentColumnFilterBase<T>, the command returns null without touching the menu.
            if (iCF == null)
            {
                return null;
            }
            // The event arguments are passed on so the menu items can work on the column that was
            // clicked.
            ViewControllerEventArgs eA = GetEventArgs(sI, node);
            object menu = GetMenu(sI, node);
            // Choosing the set-filter item calls the filter object's own setter functor, with the
            // clicked column and the point.
            VoidFunctor<IColumn<T>, System.Drawing.Point> clickedColumnFunctor = iCF.ColumnFilterSetterFunctor;
            tV.AddSetColumnFilterMenuItem(menu, "TreeView.SimpleInterpreterCommands", eA, clickedColumnFunctor);
            IProperty<IColumn<T>, object> clickedColPropFilter = iCF.ColumnFilterProperty;
            // The clear item receives the whole filter object rather than a single functor, so it
            // can reach every column's filter.
            tV.AddClearColumnFiltersMenuItem(menu, "TreeView.SimpleInterpreterCommands", eA, iCF);
            // The filter-mode submenu is only offered when "IncludeSwitchFilterModeMenu" is true.
            // The default is false.
            bool includeSwitchMenu = sI.GetBoolAttribute(node, "IncludeSwitchFilterModeMenu", false);
            if (includeSwitchMenu)
            {
                // The current mode is read once, when the menu is built. Choosing an entry writes
                // the chosen mode back to the filter object, and the last lambda accepts every
                // mode as available.
                tV.AddSwitchFilterModelSubMenuItem(menu, "TreeView.SimpleInterpreterCommands", eA, iCF.CurrentFilterMode,
                                                    (fM) => { iCF.CurrentFilterMode = fM; },
                                                    (_) => { return true; });
            }
            return menu;
        }

        /// <summary>
        /// Add menu item that forces refresh (e.g. for added working functionality)
        /// </summary>
        /// <param name="sI">SimpleInterpreter instance</param>
        /// <param name="node">Node of command instance that must have well-known host (context) "TreeView"</param>
        /// <returns>Menu the command was applied to (can be null)</returns>
        [SICmdShortDescription("Add menu item that forces the TreeView to refresh")]
        [SICmdReturn(typeof(object), "Menu the menu item was added to")]
        [SICmdIndex("TreeView", "Menu", "Refresh")]
        public object InterpretRefresh(SimpleInterpreter sI, XmlNode node)
        {
            TreeView<T> tV = GetSender(sI, node);
            if (tV == null)
            {
                return null;
            }
            object menu = GetMenu(sI, node);
            // The fixed host string "TreeView.SimpleInterpreterCommands" is passed along with the
            // menu here and in most other menu-building commands in this class.
            tV.AddRefreshToMenu(menu, "TreeView.SimpleInterpreterCommands");
            return menu;
        }

        /// <summary>
        /// Add commands used to expand/collapse TreeView items
        /// </summary>
        /// <param name="sI">SimpleInterpreter instance</param>
        /// <param name="node">Node of command instance that can have role "CheckTerminateFunctor" and attributes "ShowIfNoSelection", "MaxDepth" and "MaxRelativeDepth" with well-known host
        /// (context) "TreeView"</param>
        /// <returns>Menu the command was applied to (can be null)</returns>
        [SICmdShortDescription("Add menu items to expand/collapse TreeView items")]
        [SICmdAttribute("ShowIfNoSelection", typeof(bool), "Show menu items if no element is selected", @"Show menu items if no element is selected. In this case the behavior is the same as if all top level elements were selected. Default value is false.")]
        [SICmdAttribute("MaxDepth", typeof(int), "Maximal depth to expand/collapse hierarchy")]
        [SICmdAttribute("MaxRelativeDepth", typeof(int), "Maximal number of hierarchy levels to expand starting to count from the start nodes")]
        [SICmdRole("CheckTerminateFunctor", typeof(Functor<bool>), "Functor used to check if operation should be terminated prematurely")]
        [SICmdReturn(typeof(object), "Menu items were added to")]
        [SICmdIndex("TreeView", "Menu", "Expand", "Collapse")]
        public object InterpretExpandCollapse(SimpleInterpreter sI, XmlNode node)
        {
            TreeView<T> tV = GetSender(sI, node);
            if (tV == null)
            {
                return null;
            }
            object menu = GetMenu(sI, node);
            ViewControllerEventArgs eA = GetEventArgs(sI, node);
            // "ShowIfNoSelection" defaults to false, so without it the items are only shown when
            // something is selected.
            bool showIfNoSelection = sI.GetBoolAttribute(node, "ShowIfNoSelection", false);
            // "MaxDepth" and "MaxRelativeDepth" fall back to int.MaxValue when the attributes are
            // absent.
            int maxDepth = sI.GetIntAttribute(node, "MaxDepth", int.MaxValue);
            int maxRelativeDepth = sI.GetIntAttribute(node, "MaxRelativeDepth", int.MaxValue);
            Functor<bool> terminateFunctor = null;
            // Every child is interpreted first. Only the role "CheckTerminateFunctor" is accepted.
            foreach (XmlNode argNode in node.ChildNodes)
            {
                var arg = sI.Interpret(argNode);
                string role = sI.GetRoleAttribute(argNode);
                if (role == "CheckTerminateFunctor")
                {
                    terminateFunctor = sI.ConvertToFunctor<bool>(argNode, arg);
                }
                else
                {
                    // Any other role aborts the whole command with NotSupportedException, so no
                    // menu items are added. The message contains the role that was found.
                    throw new NotSupportedException("Role not supported: " + role);
                }
            }
            // Without a supplied functor, a new CheckTerminate instance provides the check. One
            // instance is created per interpretation.
            if (terminateFunctor == null)
            {
                CheckTerminate checkTerminate = new CheckTerminate();
                terminateFunctor = checkTerminate.Check;
            }
            // The expand and collapse items share the same limits and the same terminate functor,
            // so a terminate check stops either operation in the same way.
            tV.AddExpandSubtreeMenuItem<object>(menu, "TreeView.SimpleInterpreterCommands", eA,
                                        null, maxDepth, maxRelativeDepth, showIfNoSelection, terminateFunctor);
            tV.AddCollapseSubtreeMenuItem<object>(menu, "TreeView.SimpleInterpreterCommands", eA,
                                            null, maxDepth, maxRelativeDepth, showIfNoSelection, terminateFunctor);
            return menu;
        }
        
        /// <summary>
        /// Return documented command to perform expand of node that currently has focus
        /// </summary>
        /// <returns>Documented command</returns>
        public DocumentedCommand GetPerformExpandDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Expand node that currently has focus");
            // The long description explains the key side effect: consuming the key means the same
            // key cannot also open an editor.
            dC.LongDescription = "Expand the node that currently has focus. If the node has children and a KeyEventArgs argument is provided set Handled=true and SuppressKeyPress=true. Note that this means that it is not possible to start and editor with the key associated with this functionality.";
            
            dC.SetFullCommandFunctor((sI, node) =>
            {
                TreeView<T> tV = GetSender(sI, node);
                if (tV == null)
                {
                    return null;
                }
                // The command works on the focused node of the underlying tree list, not on the
                // selection or the mouse position.
                var xTreeNode = tV.TreeList.FocusedNode;
                // A missing focused node or a leaf returns early. The key event is then left
                // untouched, so the key keeps its normal effect, such as starting an editor.
                if (xTreeNode == null || !xTreeNode.HasChildren)
                {
                    return null;
                }
                // ExpandAll is called on the focused node itself.
                xTreeNode.ExpandAll();
                ViewControllerEventArgs eA = GetEventArgs(sI, node);
                // Only key events are consumed. When triggered by another kind of event, the
                // expand still happens but no event flags are changed.
                if (eA.OriginalEventArgs is KeyEventArgs keyEventArgs)
                {
                    // Handled and SuppressKeyPress stop the key from being processed further by
                    // the control once the node has been expanded.
                    keyEventArgs.Handled = true;
                    keyEventArgs.SuppressKeyPress = true;
                }
                // The command always returns null, so it yields no value for chaining.
                return null;
            });
            return dC;
        }

        /// <summary>
        /// Add command to show selected row(s) in the TreeView if not visible 
        /// (collapsed nodes will be expanded)
        /// </summary>
        /// <param name="sI">SimpleInterpreter instance</param>
        /// <param name="node">Node of command instance that must have well-known host
        /// (context) "TreeView"</param>
        /// <returns>Menu the command was applied to (can be null)</returns>
        [SICmdShortDescription("Add menu item that scrolls the TreeView such that a selected element is visible")]
        [SICmdAttribute("MaxVisits", typeof(long), "Maximum number of nodes visited in search of the item to show")]
        [SICmdReturn(typeof(object), "Menu item was added to")]
        [SICmdIndex("TreeView", "Menu", "Selection")]
        public object InterpretShowSelected(SimpleInterpreter sI, XmlNode node)
        {
            TreeView<T> tV = GetSender(sI, node);
            if (tV == null)
            {
                return null;
            }
            object menu = GetMenu(sI, node);
            // "MaxVisits" limits the search for the selected item. It defaults to 1,000,000 nodes.
            long maxVisits = sI.GetLongAttribute(node, "MaxVisits", 1000000L);
            tV.AddShowSelectedToMenu(menu, "TreeView.SimpleInterpreterCommands", null, maxVisits);
            return menu;
        }

        /// <summary>
        /// Add command used to copy the first cell of the selection to all other cells of the selection in the column
        /// </summary>
        /// <param name="sI">SimpleInterpreter instance</param>
        /// <param name="node">Node of command instance that must have well-known host
        /// (context) "TreeView"</param>
        /// <returns>Menu the command was applied to (can be null)</returns>
        [SICmdShortDescription("Add menu item that allows to fill many cells in a column with the value of one cell in the column")]
        [SICmdReturn(typeof(object), "Menu item was added to")]
        [SICmdIndex("TreeView", "Menu", "Column", "Change")]
        public object InterpretFillDown(SimpleInterpreter sI, XmlNode node)
        {
            TreeView<T> tV = GetSender(sI, node);
            if (tV == null)
            {
                return null;
            }
            // Unlike the other commands, the event arguments here are requested with the
            // interpreter only, without the node.
            ViewControllerEventArgs eA = GetEventArgs(sI);
            object menu = GetMenu(sI, node);
            // The object selector is passed as null to AddFillDownToMenu, which decides which
            // elements are filled.
            Functor<IEnumerable<T>> objSelector = null;
            tV.AddFillDownToMenu(menu, "TreeView.SimpleInterpreterCommands", objSelector, eA);
            return menu;
        }

        /// <summary>
        /// Add menu item that restores original sorting
        /// </summary>
        /// <param name="sI">SimpleInterpreter instance</param>
        /// <param name="node">Node of command instance that must have well-known host
        /// (context) "TreeView"</param>
        /// <returns>Menu the command was applied to (can be null)</returns>
        [SICmdShortDescription("Add menu item that restores the original order of the TreeView (only added if TreeView currently is not in original order)")]
        [SICmdReturn(typeof(object), "Menu item was added to")]
        [SICmdIndex("TreeView", "Menu", "Order")]
        public object InterpretApplyOriginalOrder(SimpleInterpreter sI, XmlNode node)
        {
            TreeView<T> tV = GetSender(sI, node);
            if (tV == null)
            {
                return null;
            }
            object menu = GetMenu(sI, node);
            // According to the short description, AddApplyOriginalSortingToMenu only adds the item
            // when the view is not already in its original order.
            tV.AddApplyOriginalSortingToMenu(menu, "TreeView.SimpleInterpreterCommands");
            return menu;
        }

        /// <summary>
        /// Return functor that sets the DrawDropOnDescription of its first argument if it is a TreeView
        /// </summary>
        /// <param name="sI">SimpleInterpreter instance</param>
        /// <param name="node">Node of command instance that must have well-known host
        /// (context) "TreeView.DragDrop"</param>
        /// <returns>Functor setting the DrawDropOnDescription of its first argument</returns>
        [SICmdShortDescription("Return functor that sets the DrawDropOnDescription of its first argument if it is a TreeView")]
        [SICmdReturn(typeof(VoidFunctor<object, ViewControllerEventArgs>), "Functor that sets the DrawDropOnDescription of its first argument")]
        [SICmdIndex("TreeView", "DragDrop")]
        public object InterpretGetDrawDropOnDescriptionSetter(SimpleInterpreter sI, XmlNode node)
        {
            // Nothing is read from the node. The command only builds a functor that acts on the
            // sender each time it is called.
            VoidFunctor<object, ViewControllerEventArgs> res = (sender, eA) =>
            {
                // A sender that is not a TreeView<T> is ignored silently.
                TreeView<T> tV = sender as TreeView<T>;
                if (tV == null)
                {
                    return;
                }
                // The functor writes null, which clears the drop-on description shown by that
                // TreeView.
                tV.DrawDropOnDescription = null;
            };
            return res;
        }

        /// <summary>
        /// Converts an attribute or argument value to Keys. Null and unparseable text both give
        /// Keys.None, so a bad shortcut results in no shortcut rather than an exception.
        /// </summary>
        private Keys ConvertToKeys(SimpleInterpreter sI, object v)
        {
            if (v == null)
            {
                return Keys.None;
            }
            // A boxed Keys value is unboxed directly. Anything else is converted through its
            // string form.
            if (v.GetType() == typeof(Keys))
            {
                return (Keys)v;
            }
            string shortCut = v.ToString();
            Keys res;
            // Enum.TryParse accepts names, comma-separated combinations and numeric strings. For
            // example, "F5" gives Keys.F5 and "Control, S" gives Keys.Control | Keys.S.
            if (!Enum.TryParse(shortCut, out res))
            {
                return Keys.None;
            }
            return res;
        }

        /// <summary>
        /// Construct documented command to add menu item that, when chosen applies functions to the selection of the TreeView
        /// with the informatin about the hierarchy of TreeView elements
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetAddUseHierarchyMenuItemDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Add menu item that works on the specified nodes together with the hierarchy information as provided by TreeView");
            dC.AddArgument<string>("Text", "Text of menu command (before localization)");
            dC.AddRole<Functor<IEnumerable<IEnumerable<T>>, Bool3>>("VisibilityFunctor", "Functor used to determine if no menu item is added, the menu item is disabled or enabled");
            dC.AddRole<VoidFunctor<IEnumerable<IEnumerable<T>>>>("ApplyFunctor", "Functor called when menu item is chosen");
            dC.AddRole<IEnumerable<T>>("Nodes", "Nodes operation is applied to (if null selection of TreeView is used)");
            dC.AddArgument<Keys>("Shortcut", "Shortcut for command");
            dC.SetReturn<GeneralMenuItem>("Generated menu item");
            dC.AddIndex("TreeView", "MenuItem");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                TreeView<T> tV = GetSender(sI, node);
                if (tV == null)
                {
                    return null;
                }
                object menu = GetMenu(sI, node);
                // The host string identifies this command to AddUseHierarchyMenuItem and differs
                // from the host used by the other menu commands.
                string host = "TreeView.InterpretAddUseHierarchyMenuItem";
                string dynEnv = GetDynEnv(sI, node);
                // Without a "Text" attribute or a "Text" child, the text stays null and is passed
                // on as null.
                string text = sI.GetStringAttribute(node, "Text", null);
                IEnumerable<T> nodes = null;
                VoidFunctor<IEnumerable<IEnumerable<T>>> oPF = null;
                Functor<IEnumerable<IEnumerable<T>>, Bool3> vF = null;
                // The "Shortcut" attribute is read as a string and parsed. A "Shortcut" child,
                // which may yield a Keys value directly, overrides it.
                Keys scKeys = ConvertToKeys(sI, sI.GetStringAttribute(node, "Shortcut", null));
                foreach (XmlNode argNode in node.ChildNodes)
                {
                    var arg = sI.Interpret(argNode);
                    string role = sI.GetRoleAttribute(argNode);
                    // Children with roles not listed here are ignored. For the functor roles, an
                    // `as` cast turns an argument of the wrong type into null instead of throwing.
                    switch (role)
                    {
                        case "Text":
                            text = sI.ConvertToString(arg);
                            break;
                        case "VisibilityFunctor":
                            vF = arg as Functor<IEnumerable<IEnumerable<T>>, Bool3>;
                            break;
                        case "ApplyFunctor":
                            oPF = arg as VoidFunctor<IEnumerable<IEnumerable<T>>>;
                            break;
                        case "Nodes":
                            // The "Nodes" argument is converted to a sequence of T. Leaving it
                            // null lets the TreeView fall back to its selection.
                            nodes = sI.ConvertToIEnumerable<T>(node, arg);
                            break;
                        case "Shortcut":
                            scKeys = ConvertToKeys(sI, arg);
                            break;
                    }
                }
                // This command returns whatever AddUseHierarchyMenuItem produces, the generated
                // menu item per the declared return, not the menu.
                return tV.AddUseHierarchyMenuItem(menu, host, dynEnv, 
                                                    text, nodes, oPF, vF, scKeys);
            });
            return dC;
        }

        /// <summary>
        /// Builds an export dialog. For ("CSV", "csv"), the title is "Export View to CSV",
        /// DefaultExt is ".csv" and the filter is "CSV files (*.csv)|*.csv|All files (*.*)|*.*".
        /// </summary>
        private SaveFileDialog CreateSaveFileDialog(string caption, string extension)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Title = "Export View to " + caption;
            // CheckFileExists is false so the user can type a new file name. AddExtension appends
            // the default extension when the name has none.
            dlg.CheckFileExists = false;
            dlg.DefaultExt = "." + extension;
            dlg.AddExtension = true;
            dlg.Filter = caption + " files (*." + extension + ")|*."  + extension +
                         "|All files (*.*)|*.*";
            return dlg;
        }

        /// <summary>
        /// Construct documented command to add menu item that, when chosen exports the elements in the TreeView
        /// contained in a subtree given by an IEnumerable (by default the selection of the TreeView) to an XML file
        /// The name of the file to be written is determined by an additional functor like in implementation
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetAddExportToXmlMenuItemDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Add menu item export to Xml");
            dC.AddArgument<string>("TopName", "Name of the top tag of the XML structure");
            dC.AddRole<Functor<XmlWriter>>("XmlWriterFunctor", "Functor used to determine the XmlWriter to write to");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                TreeView<T> tV = GetSender(sI, node);
                if (tV == null)
                {
                    return null;
                }
                object menu = GetMenu(sI, node);
                string dynEnv = GetDynEnv(sI, node);
                // "TopName" names the root element and defaults to "Item". A "TopName" child
                // overrides the attribute.
                string topName = sI.GetStringAttribute(node, "TopName", "Item");
                Functor<XmlWriter> fct = null;
                foreach (XmlNode argNode in node.ChildNodes)
                {
                    var arg = sI.Interpret(argNode);
                    string role = sI.GetRoleAttribute(argNode);
                    switch (role)
                    {
                        case "TopName":
                            topName = sI.ConvertToString(arg);
                            break;
                        case "XmlWriterFunctor":
                            // A custom writer functor replaces the file dialog entirely. Its
                            // XmlWriter is then used as the export target.
                            fct = sI.ConvertToFunctor<XmlWriter>(argNode, arg);
                            break;
                    }
                }
                // The default functor opens a save dialog each time it is invoked, not when the
                // command is interpreted. Every failure path reports a message and returns null
                // instead of a writer.
                if (fct == null)
                {
                    fct = () =>
                    {
                        SaveFileDialog dlg = CreateSaveFileDialog("XML", "xml");
                        DialogResult dlgRes = dlg.ShowDialog();
                        // Cancelling the dialog is reported as information and yields no writer.
                        if (dlgRes != DialogResult.OK)
                        {
                            IMessageHandling messageHandling = tV.MessageHandlingInstance;
                            messageHandling.Info("GetAddExportToXmlMenuItemDocumentedCommand1");
                            return null;
                        }

                        string fileName = dlg.FileName;
                        if (fileName == null)
                        {
                            IMessageHandling messageHandling = tV.MessageHandlingInstance;
                            messageHandling.Info("GetAddExportToXmlMenuItemDocumentedCommand2");
                            return null;
                        }

                        FileInfo file = new FileInfo(fileName);
                        // An existing read-only file is rejected before any attempt to open it,
                        // with the file passed to the message.
                        if (file.Exists && file.IsReadOnly)
                        {
                            IMessageHandling messageHandling = tV.MessageHandlingInstance;
                            messageHandling.Info("GetAddExportToXmlMenuItemDocumentedCommand3", messageHandling.Arg("FileInfo", file));
                            return null;
                        }
                        try
                        {
                            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                            settings.Indent = true;
                            // CloseOutput makes disposing the XmlWriter also close the file stream
                            // it wraps. Indent gives one element per line.
                            settings.CloseOutput = true;
                            // FileMode.Create creates the file or truncates an existing one, so a
                            // previous export with the same name is overwritten.
                            XmlWriter xW = System.Xml.XmlWriter.Create(file.Open(System.IO.FileMode.Create), settings);
                            return xW;
                        }
                        catch (Exception e)
                        {
                            // Errors while opening the file or creating the writer are reported
                            // with both the file and the exception, and no writer is returned.
                            IMessageHandling messageHandling = tV.MessageHandlingInstance;
                            messageHandling.Info("GetAddExportToXmlMenuItemDocumentedCommand4",
                                                    messageHandling.Arg("FileInfo", file),
                                                    messageHandling.Arg("Exception", e));
                            return null;
                        }
                    };
                }
                // The menu caption is the fixed text "Export to XML". The command returns null
                // rather than the menu.
                tV.AddExportToXMLMenuItem(menu, "Export to XML", dynEnv, topName, fct);
                return null;
            });
            return dC;
        }

        /// <summary>
        /// Construct documented command to add menu item that, when chosen exports the elements in the TreeView
        /// contained in a subtree given by an IEnumerable (by default the selection of the TreeView) to an CSV file.
        /// The name of the file to be written is determined by an additional functor like in implementation.
        /// The information is provided as tupels (depth, hierarchical element of TreeView, boolean value)
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetAddExportToCSVMenuItemDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Add menu item export to Xml");
            // The declared role works on single elements. The code below also accepts a functor
            // working on sequences and adapts the single-element form to it.
            dC.AddRole<Functor<Pair<VoidFunctor<int, T, bool>, VoidFunctor>>>("WriterFunctor", "Functor used to determine functor to write a row");
            dC.AddArgument<string>("Separator", "Character to separate columns");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                TreeView<T> tV = GetSender(sI, node);
                if (tV == null)
                {
                    return null;
                }
                object menu = GetMenu(sI, node);
                string dynEnv = GetDynEnv(sI, node);
                // The separator defaults to a comma. It is written between the depth and each
                // column value, and between the header captions.
                string separator = sI.GetStringAttribute(node, "Separator", ",");
                // Internally, rows are written per sequence of elements, and the pair's second
                // functor finishes the export.
                Functor<Pair<VoidFunctor<int, IEnumerable<T>, bool>, VoidFunctor>> fct = null;
                VoidFunctor<TextWriter, int, IEnumerable<T>, bool> simpleWriter = null;
                VoidFunctor<TextWriter> headerWriter = null;
                foreach (XmlNode argNode in node.ChildNodes)
                {
                    var arg = sI.Interpret(argNode);
                    string role = sI.GetRoleAttribute(argNode);
                    if (role == "WriterFunctor")
                    {
                        // A functor of the sequence form is used as it is. Only if that cast fails
                        // is the single-element form tried.
                        fct = arg as Functor<Pair<VoidFunctor<int, IEnumerable<T>, bool>, VoidFunctor>>;
                        if (fct == null)
                        {
                            // If the argument matches neither form, fct stays null and the
                            // dialog-based default below is used.
                            Functor<Pair<VoidFunctor<int, T, bool>, VoidFunctor>> fct1 = arg as Functor<Pair<VoidFunctor<int, T, bool>, VoidFunctor>>;
                            if (fct1 != null)
                            {
                                fct = () =>
                                {
                                    // The caller's factory is invoked only when the export starts,
                                    // so its writer is not created while interpreting.
                                    Pair<VoidFunctor<int, T, bool>, VoidFunctor> fctImpl = fct1();
                                    VoidFunctor<int, IEnumerable<T>, bool> f = (n, seq, b) =>
                                    {
                                        // Each row is reduced to one element, taken at index 0 of
                                        // the sequence through CompareEnumerables.AccessIndex,
                                        // before being passed to the single-element writer.
                                        fctImpl.First(n, CompareEnumerables.AccessIndex(seq, 0), b);
                                    };
                                    // The caller's second functor is kept as the finishing step of
                                    // the adapted pair.
                                    return FTuple.Get(f, fctImpl.Second);
                                };
                            }
                        }
                    }
                }
                // No code path assigns simpleWriter before this check, so the default row and
                // header writers are built here.
                if (simpleWriter == null)
                {
                    // The visible columns are fetched once, when the command is interpreted, and
                    // are captured by both writers.
                    var columns = tV.GetVisibleColumns();
                    // Each row is the depth followed by one exported value per column. For
                    // example, with "," and two columns, a depth-2 row reads
                    // "2,<value1>,<value2>". The visited flag is not written.
                    simpleWriter = (tW, depth, seq, visited) =>
                    {
                        tW.Write(depth);
                        foreach (var col in columns)
                        {
                            tW.Write(separator);
                            tW.Write(Algorithms.GetExportValue(seq, col));
                        }
                        tW.WriteLine();
                    };
                    // The header uses the caption "Depth" followed by each column caption. With
                    // captions "Name" and "Size" it reads "Depth,Name,Size".
                    headerWriter = (tW) =>
                    {
                        tW.Write("Depth");
                        foreach (var col in columns)
                        {
                            tW.Write(separator);
                            tW.Write(col.Caption);
                        }
                        tW.WriteLine();
                    };
                }
                // The default factory mirrors the XML export: a save dialog, the same early
                // returns with their own message keys, and null on failure.
                if (fct == null)
                {
                    fct = () =>
                    {
                        SaveFileDialog dlg = CreateSaveFileDialog("CSV", "csv");
                        DialogResult dlgRes = dlg.ShowDialog();
                        if (dlgRes != DialogResult.OK)
                        {
                            IMessageHandling messageHandling = tV.MessageHandlingInstance;
                            messageHandling.Info("GetAddExportToCSVMenuItemDocumentedCommand1");
                            return null;
                        }

                        string fileName = dlg.FileName;
                        if (fileName == null)
                        {
                            IMessageHandling messageHandling = tV.MessageHandlingInstance;
                            messageHandling.Info("GetAddExportToCSVMenuItemDocumentedCommand2");
                            return null;
                        }

                        FileInfo file = new FileInfo(fileName);
                        if (file.Exists && file.IsReadOnly)
                        {
                            IMessageHandling messageHandling = tV.MessageHandlingInstance;
                            messageHandling.Info("GetAddExportToCSVMenuItemDocumentedCommand3", messageHandling.Arg("FileInfo", file));
                            return null;
                        }
                        try
                        {
                            // The stream opened with FileMode.Create stays open across all row
                            // writes and is only closed by the finishing functor below.
                            TextWriter sW = new StreamWriter(file.Open(System.IO.FileMode.Create));
                            // The header is written as soon as the file is opened, before the
                            // first row.
                            headerWriter(sW);
                            VoidFunctor<int, IEnumerable<T>, bool> f1 = (depth1, elem1, visited1) =>
                            {
                                simpleWriter(sW, depth1, elem1, visited1);
                            };
                            // Disposing the StreamWriter flushes buffered rows and closes the
                            // file, so the export is complete only after this functor has been
                            // called.
                            VoidFunctor f = () =>
                            {
                                sW.Dispose();
                            };
                            // The pair is the row writer plus the finishing functor. Both close
                            // over the same writer.
                            return FTuple.Get(f1, f);
                        }
                        catch (Exception e)
                        {
                            // If opening the file throws, the error is reported with the file and
                            // the exception, and the export gets no writer.
                            IMessageHandling messageHandling = tV.MessageHandlingInstance;
                            messageHandling.Info("GetAddExportToCSVMenuItemDocumentedCommand4",
                                                    messageHandling.Arg("FileInfo", file),
                                                    messageHandling.Arg("Exception", e));
                            return null;
                        }
                    };
                }
                // The menu caption is the fixed text "Export to CSV". As with the XML export, the
                // command returns null.
                tV.AddExportToCSVMenuItem(menu, "Export to CSV", dynEnv, fct);
                return null;
            });
            return dC;
        }

        /// <summary>
        /// Construct documented command to configure properties of TreeView instance
        /// 
        /// - `<Interpret role="TreeView" commandIndex="Configuration" commandCaller="TreeView.InterpretConfigurationTreeView" TreeView="{local:MYCommandInterpreterArgument Part=TreeView}" />‍`
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetConfigureTreeViewDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Configure TreeView instance");
            dC.AddRole<TreeView<T>>("TreeView", "TreeView instance to configure");
            dC.AddRole<bool>("ImmediateEditor", "Set ImmediateEditor flag");
            dC.AddRole<bool>("ShowEditorOnMouseUp", "Set ShowEditorOnMouseUp flag");
            dC.SetReturn<TreeView<T>>("Last TreeView instance used for configuration");
            dC.AddIndex("TreeView", "Configuration");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                // The target starts as the sender resolved from the interpreter alone, and may be
                // replaced by a "TreeView" child.
                TreeView<T> tV = GetSender(sI);
                foreach (XmlNode argNode in node.ChildNodes)
                {
                    var arg = sI.Interpret(argNode);
                    string role = sI.GetRoleAttribute(argNode);
                    switch (role)
                    {
                        case "TreeView":
                            // Children are handled in order, so flags only affect the TreeView
                            // current at that point. For example, an "ImmediateEditor" child
                            // placed before a "TreeView" child configures the sender, not the
                            // later instance.
                            tV = arg as TreeView<T>;
                            break;
                        case "ImmediateEditor":
                            // A null target, whether from a missing sender or from a "TreeView"
                            // argument of another type, skips the flag quietly.
                            if (tV == null)
                            {
                                break;
                            }
                            tV.ImmediateEditor = sI.ConvertToBool(arg);
                            break;
                        case "ShowEditorOnMouseUp":
                            if (tV != null)
                            {
                                tV.ShowEditorOnMouseUp = sI.ConvertToBool(arg);
                            }
                            break;
                    }
                }
                // The last target is returned, which may be null. Unknown roles are ignored.
                return tV;
            });
            return dC;
        }

        /// <summary>
        /// Construct documented command to add a menu item for printing
        /// 
        /// - `<SetFunctionArgument Text="Print..." AddTo="{Binding Path=OverlayMenu, FallbackValue={x:Null}}" commandIndex="AddPrintMenu" commandCaller="TreeView.InterpretAddOverlayToPrintDocumentView" Sender="{Binding Path=FunctionArguments.Sender, FallbackValue={x:Null}}"/>‍`
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetAddPrintMenuDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Add menu item to print TreeView");
            dC.AddIndex("TreeView", "Print", "Menu");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                TreeView<T> tV = GetSender(sI, node);
                if (tV == null)
                {
                    return null;
                }
                object menu = GetMenu(sI, node);
                // "Text" is the menu item caption and defaults to "Print...".
                string text = sI.GetStringAttribute(node, "Text", "Print...");
                string dynEnv = GetDynEnv(sI, node);
                tV.AddPrintMenuItem(menu, text, dynEnv);
                // Like the export commands, this command returns null rather than the menu.
                return null;
            });
            return dC;
        }

        /// <summary>
        /// Construct documented command to construct a DefaultViewController instance
        /// which can be used as IViewControllerMouse and IViewControllerDragDrop
        /// 
        /// - `<Interpret commandCaller="TreeView.InterpretDefaultViewController" commandIndex="ViewController.TreeView MouseOver DragDrop" MouseOverrider="[Optional]Functor⟨Object, ViewControllerEventArgs, bool⟩" AddStandardBeforeContextMenuEventHandler="[Optional]true" />‍`
        /// </summary>
        /// <returns>Created documented command</returns>
        public DocumentedCommand GetDefaultViewControllerDocumentedCommand()
        {
            DocumentedCommand dC = new DocumentedCommand("Construct a DefaultViewController instance which can be used as IViewControllerMouse and IViewControllerDragDrop");
            dC.AddArgument<string>("As", "Define how the instance should be returned: Instance, Functor (default is Functor)");
            dC.AddRole<Functor<object, ViewControllerEventArgs, bool>>("MouseUpOverrider",
                    "Functor used to possibly override the MouseUp behavior (the default causes Checkbox to be toggled with first click)");
            dC.AddArgument<bool>("AddStandardBeforeContextMenuEventHandler",
                    "Add the standard BeforeContextMenuEventHandler (default is true)");
            dC.SetReturn<object>("ViewController or Functor<Args, Object> instance depending on 'As' argument");
            dC.AddIndex("TreeView", "ViewController", "IViewControllerMouse", "IViewControllerDragDrop");
            dC.SetFullCommandFunctor((sI, node) =>
            {
                // "As" selects the return form and defaults to "Functor". An "As" child overrides
                // the attribute.
                string asCmd = sI.GetStringAttribute(node, "As", "Functor");
                // By default, mouse-up is routed to ToggleCheckboxOnFirstClickEventHandler. A
                // "MouseUpOverrider" child of another type becomes null through the `as` cast and
                // so removes this default.
                Functor<object, ViewControllerEventArgs, bool> mouseUpOverrider = TreeView<T>.ToggleCheckboxOnFirstClickEventHandler;
                // The standard before-context-menu handler is attached unless
                // "AddStandardBeforeContextMenuEventHandler" is false.
                bool addSBCMEH = sI.GetBoolAttribute(node, "AddStandardBeforeContextMenuEventHandler", true);
                foreach (XmlNode argNode in node.ChildNodes)
                {
                    var arg = sI.Interpret(argNode);
                    string role = sI.GetRoleAttribute(argNode);
                    switch (role)
                    {
                        case "As":
                            asCmd = sI.ConvertToString(arg);
                            break;
                        case "MouseUpOverrider":
                            mouseUpOverrider = arg as Functor<object, ViewControllerEventArgs, bool>;
                            break;
                        case "AddStandardBeforeContextMenuEventHandler":
                            addSBCMEH = sI.ConvertToBool(arg);
                            break;
                    }
                }
                // The factory ignores its argument and builds a new controller on every call,
                // using the settings captured above.
                Functor<IFunction<string, object>, object> fct = (IFunction<string, object> args) =>
                {
                    DefaultViewController vC = new DefaultViewController();
                    // Init<T> is called before the overrider and the handler are set.
                    vC.Init<T>();
                    vC.MouseUpOverrider = mouseUpOverrider;
                    if (addSBCMEH)
                    {
                        // The handler is subscribed on each new controller, so controllers created
                        // by separate calls never share subscriptions.
                        vC.BeforeContextMenu += TreeView<T>.BeforeContextMenuEventHandler;
                    }
                    return vC;
                };
                // "Instance" builds one controller immediately, passing null for the arguments.
                // "Functor" returns the factory so every invocation yields a fresh controller.
                switch (asCmd)
                {
                    case "Instance": return fct(null);
                    case "Functor": return fct;
                }
                // Any other "As" value returns null, and no controller is created.
                return null;
            });
            return dC;
        }
    }
}
