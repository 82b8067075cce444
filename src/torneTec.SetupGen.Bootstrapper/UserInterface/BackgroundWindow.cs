using System.Drawing;
using System.Windows.Forms;
using torneTec.SetupGen.Bootstrapper.UserInterface.Forms.Resources;

namespace torneTec.SetupGen.Bootstrapper.UserInterface
{
    /// <summary>
    /// The window behind the setup: it shows the product and the current activity, and owns the
    /// message boxes of the run.
    /// </summary>
    public static class BackgroundWindow
    {
        private static Form form;

        /// <summary>
        /// Creates and shows the window.
        /// </summary>
        public static void InitBackgroundWindow()
        {
            form = new Form
            {
                Text = Resources.BackgroundWindow_Title,
                StartPosition = FormStartPosition.CenterScreen,
                Size = new Size(480, 160),
                ShowInTaskbar = true
            };
            var activity = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = Resources.BackgroundWindow_Activity_Init };
            form.Controls.Add(activity);
            form.Show();
            Application.DoEvents();
        }

        public static void HideForm()
        {
            if (null != form)
            {
                form.Hide();
            }
        }
    }
}
