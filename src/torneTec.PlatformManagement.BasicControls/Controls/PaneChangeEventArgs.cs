using System;

namespace torneTec.PlatformManagement.BasicControls.Controls
{    
    /// <summary>
    /// The PaneChangingEventArgs and PaneChangedEventArgs classes provide information about the event of the same name.
    /// </summary>
    public class PaneChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the PaneChangeEventArgs class.
        /// </summary>
        /// <param name="oldIndex">The index of the active pane before the pane switch.</param>
        /// <param name="newIndex">The index of the active pane after the pane switch.</param>
        public PaneChangeEventArgs(int oldIndex, int newIndex)
        {
            // Indexes are stored as given, with no range check. The setters are internal, so
            // handlers outside this assembly can only read them.
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        /// <summary>
        /// Gets the index of the active pane before the pane switch.
        /// </summary>
        public int OldIndex { get; internal set; }

        
        /// <summary>
        /// Gets the index of the active pane after the the pane switch.
        /// </summary>
        public int NewIndex { get; internal set; }
    }
}
