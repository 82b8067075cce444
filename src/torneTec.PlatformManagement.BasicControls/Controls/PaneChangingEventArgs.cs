using System;

namespace torneTec.PlatformManagement.BasicControls.Controls
{
    /// <summary>
    /// The <see cref="PaneChangingEventArgs"/> and <see cref="PaneChangedEventArgs"/> classes provide information about the event of the same name.
    /// </summary>
    public class PaneChangingEventArgs : PaneChangeEventArgs
    {
        /// <summary>
        /// Backing field for Cancel. It starts as the value passed to the constructor and stays
        /// writable so handlers can change it afterwards.
        /// </summary>
        bool _cancel;

        /// <summary>
        /// Initializes a new instance of the PaneChangingEventArgs class by using the indexes of the old and the new panels, and also a Boolean value to indicate whether to cancel pane switching.
        /// </summary>
        /// <param name="oldIndex">The index of the active pane before the pane switch.</param>
        /// <param name="newIndex">The index of the active pane after the pane switch.</param>
        /// <param name="cancel">If this field is set to <c>true</c>, the pane switch is canceled. If not set to true,the pane switch is executed. The default is <c>false</c>.</param>
        public PaneChangingEventArgs(int oldIndex, int newIndex, bool cancel)
            : base(oldIndex, newIndex)
        {
            // A handler may overwrite this after construction. Per the contract above, true at the
            // time the value is read stops the pane switch.
            Cancel = cancel;
        }

        /// <summary>
        /// Gets or sets whether to cancel pane switching or not.
        /// </summary>
        public bool Cancel
        {
            get { return _cancel; }
            set { _cancel = value; }
        }
    }
}
