using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using PlatformObjectFunctor = torneTec.Common.Foundation.BasicDataStructureInterfaces.Functor<string, torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject>;

// Generating of a predefined ComVisible interface
[assembly: System.Runtime.InteropServices.ComVisible(true)]

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// Define the columns of the navigator
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum NavigatorColumnsEnum
    {
        /// <summary>
        /// Display the column with the device name, including the tree structure.
        /// </summary>
        NAVIGATOR_DEVICENAME =  0x0001,
        /// <summary>
        /// Display the column with the activation state of a device.
        /// </summary>
        NAVIGATOR_ACTIVATEDEVICE = 0x0002,
        /// <summary>
        /// Display the column with the device is connection state.
        /// </summary>
        NAVIGATOR_DEVICE_STATE_ICON = 0x0004,
        /// <summary>
        /// Display of the column with a device's experiment state.
        /// </summary>
        NAVIGATOR_EXPERIMENT_STATE = 0x0008,

        /// <summary>
        /// Display all columns.
        /// </summary>
        NAVIGATOR_ALL_COLUMN = -1
    }
    /// <summary>
    /// Provides the interface to the platform navigator.
    /// </summary>
    public interface IPlatformNavigator : IPlatformNavigatorEvents
    {
        /// <summary>
        /// Clears the platform navigator.
        /// </summary>
        void Clear();

        /// <summary>
        /// Creates the platform navigator with all components.
        /// </summary>
        /// <param name="ctrlParent">Tree List control's parent.</param>
        /// <returns></returns>
        object Create(IntPtr ctrlParent);

        /// <summary>
        /// Allowes the columns of platform navigator to be moved\reordered.
        /// </summary>
        /// <param name="allowColumnMove">True allows the columns to be reordered</param>
        void AllowColumnMove(bool allowColumnMove);

        /// <summary>
        /// Set the Tree view content size.
        /// </summary>
        /// <param name="cx">Width of the content.</param>
        /// <param name="cy">Height of the content.</param>
        void SetContentSize(int cx, int cy);

        /// <summary>
        /// Adds a single node to the platform navigator.
        /// </summary>
        /// <param name="nodes">IPlatformNodes that contains the new node.</param>
        void AddNode(IPlatformNodes nodes);

        /// <summary>
        /// Removes a single node from the platform navigator.
        /// </summary>
        /// <param name="nodes">IPlatformNodes that contains the node.</param>
        void RemoveNode(IPlatformNodes nodes);

        /// <summary>
        /// Sets the global context menu.
        /// </summary>
        /// <param name="globalMenu">The global context menu.</param>
        void SetGlobalContextmenu(Object globalMenu);

        /// <summary>
        /// Updates the tree list.
        /// </summary>
        void UpdateTree();

        /// <summary>
        /// Updates a single node.
        /// </summary>
        /// <param name="name">The name of the node.</param>
        /// <param name="text">The value of node.</param>
        void UpdateNode(String name, String text);

        /// <summary>
        /// Sets the visible columns.
        /// </summary>
        /// <param name="columns">The columns of the tree list.</param>
        void SetVisibleColumns(long columns);

        /// <summary>
        /// Selects a node.
        /// </summary>
        /// <param name="node">The node to be selected.</param>
        /// <Note>
        /// This method is an obsolete function. Instead use the function SelectNodes.
        /// </Note>
        void SelectNode(IPlatformNode node);

        /// <summary>
        /// Returns the currently selected node.
        /// </summary>
        /// <returns>The selected node.</returns>
        /// <Note>
        /// This method is an obsolete function. Instead use the property SelectedNodes.
        /// </Note>
        IPlatformNode SelectedNode();

        /// <summary>
        /// Sets the flag to indicate the platform navigator to be locked.
        /// </summary>
        /// <value>
        /// True prevents user interaction.
        /// </value>
        Boolean Locked { get; set; }

        /// <summary>
        /// Sets the style of the navigator as defined in the project settings.
        /// </summary>
        /// <param name="style">The style as a string.</param>
        void SetTreeListStyle(String style);

        /// <summary>
        /// Sets the default context menu entry.
        /// </summary>
        /// <param name="defaultEntry">The default context menu item.</param>
        void SetDefaultContextMenuEntry(String defaultEntry);

        /// <summary>
        /// Adds a list of nodes to the platform navigator.
        /// </summary>
        /// <param name="nodes">The nodes to add.</param>
        void AddNodes(IEnumerable<IPlatformNodes> nodes);

        /// <summary>
        /// Removes a list of nodes from the platform navigator.
        /// </summary>
        /// <param name="nodes">The nodes to be removed.</param>
        void RemoveNodes(IEnumerable<IPlatformNodes> nodes);

        /// <summary>
        /// Updates the properties of a list of nodes.
        /// </summary>
        /// <param name="nodes">The nodes to update.</param>
        void UpdateNodes(IEnumerable<IPlatformNodes> nodes);

        /// <summary>
        /// Recreate a list of nodes in the platform navigator.
        /// </summary>
        /// <param name="nodes">The nodes to recreate.</param>
        void Recreate(IEnumerable<IPlatformNodes> nodes);

		/// <summary>
        /// Get the Functor to obtain the root platform objects.
        /// </summary>
        PlatformObjectFunctor PlatformObjectGetter { get; set; }
    }
    /// <summary>
    /// Provides a selection changed event.
    /// </summary>
    public interface IPlatformNavigatorEvents
    {
        /// <summary>
        /// Invokes whenever the selection changed.
        /// </summary>
        event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
