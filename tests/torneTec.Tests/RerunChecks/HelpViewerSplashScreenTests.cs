/*
 * Creates the help viewer's splash-screen form by reflection from the assembly that holds the
 * viewer's Program, and checks that it shows a bitmap background in a 400 by 240 client area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace torneTec.Tests.RerunChecks
{
    public class HelpViewerSplashScreenTests
    {
        [Fact]
        public void SplashScreen_ShowsTheBitmapOfTheViewersResources()
        {
            Type type = typeof(torneTec.Common.Help.HelpAbsLayerViewers.Program).Assembly.GetType("torneTec.Common.Help.HelpAbsLayerViewers.Gui.HelpSplashScreen", true);
            using (var splash = (Form)Activator.CreateInstance(type, true))
            {
                Assert.IsType<Bitmap>(splash.BackgroundImage);
                Assert.Equal(new Size(400, 240), splash.ClientSize);
            }
        }
    }
}
