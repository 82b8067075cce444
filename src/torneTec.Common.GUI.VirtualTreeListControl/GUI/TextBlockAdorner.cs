/*
 * Shows a text label over an element, drawn as a TextBlock inside a thin light-gray Border. The
 * border is the adorner's only visual child: it is registered with AddVisualChild and returned by
 * the child count and index overrides. Measure and arrange hand the full available size to the
 * border.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    public sealed class TextBlockAdorner : Adorner
    {
        #region Constants and Fields

        private readonly Border border;

        #endregion

        #region Constructors

        public TextBlockAdorner(UIElement adornedElement, string label, Brush backgroundBrush = null)
            : base(adornedElement)
        {
            // With no brush given, the background is LightGoldenrodYellow, and 2 units of padding
            // sit on the left and right.
            this.TextBlock = new TextBlock
                             {
                                 Text = label,
                                 Background = backgroundBrush ?? Brushes.LightGoldenrodYellow,
                                 Padding = new Thickness(2, 0, 2, 0)
                             };


            this.border = new Border
                          {
                              BorderThickness = new Thickness(1),
                              BorderBrush = Brushes.LightGray,
                              Child = this.TextBlock
                          };

            // Registering the border makes it part of the visual tree, so it is rendered and
            // receives layout.
            this.AddVisualChild(this.border);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Exposed so callers can change the text or style after the adorner is created.
        /// </summary>
        public TextBlock TextBlock
        {
            get; private set;
        }

        protected override int VisualChildrenCount
        {
            get
            {
                return 1;
            }
        }

        #endregion

        #region Methods

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.border.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            // There is only one child, so the index is not checked.
            return this.border;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // The adorner reports the whole constraint as its size rather than the border's
            // desired size.
            this.border.Measure(constraint);
            return constraint;
        }

        #endregion
    }
}
