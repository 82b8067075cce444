using System.Windows.Forms;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Draganddrop
{
    /// <summary>
    /// What a drag from the tree list carries: the allowed effects and the data.
    /// </summary>
    public interface IDragInfo
    {
        DragDropEffects AllowedEffects { get; set; }

        object DragData { get; set; }
    }
}
