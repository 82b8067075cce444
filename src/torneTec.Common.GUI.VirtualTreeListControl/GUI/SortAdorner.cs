/*
 * Draws a small dark-gray sort triangle at the right edge of the element it adorns. The triangle
 * points up for Ascending and down for Descending.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    public class SortAdorner : Adorner
    {
        #region Constants and Fields

        /// <summary>
        /// Both triangles are 10 units wide and 5 high; the ascending one has its apex at the top.
        /// </summary>
        private static readonly Geometry AscendingGeometry  = Geometry.Parse("M 0,5 L 10,5 L 5,0 Z");
        private static readonly Geometry DescendingGeometry = Geometry.Parse("M 0,0 L 10,0 L 5,5 Z");

        #endregion

        #region Constructors

        public SortAdorner(UIElement element, ListSortDirection dir)
            : base(element)
        {
            this.Direction = dir;
        }

        #endregion

        #region Properties

        private ListSortDirection Direction
        {
            get; set;
        }

        #endregion

        #region Methods

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // only draw the symbol when there is the below minimum width available, otherwise the column is too narrow
            if (this.AdornedElement.RenderSize.Width >= 20)
            {
                // The shift puts the 10-unit triangle between 15 and 5 units from the right edge
                // and centres it vertically. For a 25-high header, the offset is (25 - 5) / 2 =
                // 10, so the triangle spans y 10 to 15. Pop undoes the shift.
                drawingContext.PushTransform(
                    new TranslateTransform(
                        this.AdornedElement.RenderSize.Width - 15,
                        (this.AdornedElement.RenderSize.Height - 5) / 2));

                drawingContext.DrawGeometry(
                    Brushes.DarkGray,
                    null,
                    this.Direction == ListSortDirection.Ascending
                        ? AscendingGeometry
                        : DescendingGeometry);

                drawingContext.Pop();
            }
        }

        #endregion
    }
}
