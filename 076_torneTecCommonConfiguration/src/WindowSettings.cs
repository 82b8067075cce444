using System.Windows;

namespace torneTec.Common.Configuration
{
    /// <summary>
    /// A window's position, size and state and its ribbon's state, as the user settings keep them.
    /// </summary>
    public class WindowSettings
    {
        public double Height { get; set; }

        public double Width { get; set; }

        public double Left { get; set; }

        public double Top { get; set; }

        public WindowState State { get; set; }

        public bool IsRibbonMinimized { get; set; }

        public bool RibbonAutoHideMode { get; set; }

        public double SplashWindowLeft { get; set; }

        public double SplashWindowTop { get; set; }
    }
}
