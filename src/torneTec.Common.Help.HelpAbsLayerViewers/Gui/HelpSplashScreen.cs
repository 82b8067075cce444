using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Help.HelpAbsLayerViewers.Properties;

namespace torneTec.Common.Help.HelpAbsLayerViewers.Gui
{
    /// <summary>
    /// Borderless window with the help splash image, shown centred while the viewer starts.
    /// </summary>
    internal class HelpSplashScreen : Form
    {
        public HelpSplashScreen()
        {
            Image image = Resources.splashscreen_dspacehelp;

            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Text = "torneTec Help";
            this.BackgroundImage = image;
            this.ClientSize = image.Size;
        }
    }
}
