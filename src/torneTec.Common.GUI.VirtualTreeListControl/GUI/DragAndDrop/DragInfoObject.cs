using System.Windows.Forms;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Draganddrop;


namespace torneTec.Common.GUI.VirtualTreeListControl.GUI.DragAndDrop
{
    /// <summary>
    /// An object that encapsulates the IDragInfo for the DataFormat.WPF drag and drop format.
    /// </summary>
    public class DragInfoObject : IDragInfo
    {
        /// <summary>
        /// Gets or sets possible drag drop effects
        /// </summary>
        public DragDropEffects AllowedEffects { get; set; }

        /// <summary>
        /// Gets or sets drag and drop data in the form of the available drag and drop types.
        /// </summary>
        public object DragData { get; set; }
    }
}
