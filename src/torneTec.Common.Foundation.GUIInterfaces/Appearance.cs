using System.Drawing;

namespace torneTec.Common.Foundation.GUIInterfaces
{
    /// <summary>How a cell or row looks: colours, font, image and an info icon with its text.</summary>
    public interface IAppearance
    {
        Color BackColor { get; set; }

        Color ForeColor { get; set; }

        Font Font { get; set; }

        Image InfoIcon { get; set; }

        string InfoIconText { get; set; }
    }
}
