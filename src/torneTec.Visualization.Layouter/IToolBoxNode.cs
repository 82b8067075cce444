/*
 * Contract for toolbox entries: each one supplies the image shown while it is being dragged.
 */
using System.Drawing;

namespace torneTec.Visualization.Layouter
{
    public interface IToolBoxNode
    {
        Image DragImage { get; }
    }
}
