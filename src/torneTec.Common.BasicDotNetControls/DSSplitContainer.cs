using System.Windows.Forms;

namespace torneTec.Common.BasicDotNetControls
{
    /// <summary>
    /// The split container of the property views: a SplitContainer whose orientation can be switched by
    /// a double click on the splitter.
    /// </summary>
    public class DSSplitContainer : SplitContainer
    {
        private bool reorientOnDoubleClick;

        /// <summary>
        /// The splitter's distance as a part (0..1) of the space along the orientation.
        /// </summary>
        public float RelativeSplitterDistance
        {
            get
            {
                int space = Orientation == Orientation.Vertical ? Width : Height;
                return space <= 0 ? 0f : (float)SplitterDistance / space;
            }
            set
            {
                int space = Orientation == Orientation.Vertical ? Width : Height;
                int distance = (int)(value * space);
                if (space > 0 && distance >= Panel1MinSize && distance <= space - Panel2MinSize - SplitterWidth)
                {
                    SplitterDistance = distance;
                }
            }
        }

        /// <summary>
        /// From now on a double click on the splitter switches between horizontal and vertical orientation.
        /// </summary>
        public void SupportSplitterReorientationOnDoubleClick()
        {
            if (reorientOnDoubleClick)
            {
                return;
            }
            reorientOnDoubleClick = true;
            MouseDoubleClick += (sender, e) =>
            {
                if (SplitterRectangle.Contains(e.Location))
                {
                    Orientation = Orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal;
                }
            };
        }
    }
}
