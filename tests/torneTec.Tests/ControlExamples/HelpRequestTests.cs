using System;
using System.Windows.Forms;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>098's help request of a control: one F1 press (the window system's WM_HELP, then the key itself) asks for help once.</summary>
    public class HelpRequestTests
    {
        [Fact]
        public void OneF1Press_AsksForHelpOnce()
        {
            using (var control = new Control())
            {
                int requests = 0;
                HelpEventHandler handler = (s, e) => { requests++; e.Handled = true; };
                var help = new Message { HWnd = control.Handle, Msg = 0x0053 };
                var key = new Message { HWnd = control.Handle, Msg = 0x0100, WParam = (IntPtr)(int)Keys.F1 };

                Assert.True(HelpRequest.WndProcHandleHelpMessage(control, ref help, handler));
                HelpRequest.WndProcHandleHelpMessage(control, ref key, handler);

                Assert.Equal(1, requests);
            }
        }
    }
}
