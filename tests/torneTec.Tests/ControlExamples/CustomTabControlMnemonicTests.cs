/*
 * Checks how CustomTabControl handles a typed character while a sibling button has the focus. The
 * message goes to the button through PreProcessMessage, and the tab control either takes it as a
 * mnemonic of one of its pages or leaves it alone.
 */
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>
    /// 034's tab control of the substructures: a character typed in its window goes through its
    /// mnemonics, which ask for the focused control (user32 is absent under Mono).
    /// </summary>
    public class CustomTabControlMnemonicTests
    {
        [Fact]
        public void TypedCharacter_SelectsTheTabOfItsMnemonic_WhileASiblingHasTheFocus()
        {
            // The form is shown and DoEvents is run so the handles exist and the focus has moved
            // before the message is built.
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(300, 200) })
            {
                var tabs = new CustomTabControl { Dock = DockStyle.Top, Height = 60 };
                tabs.TabPages.Add(new TabPage("&All"));
                var values = new TabPage("&Values");
                tabs.TabPages.Add(values);
                var button = new Button { Text = "OK", Top = 100 };
                form.Controls.Add(tabs);
                form.Controls.Add(button);
                form.Show();
                Application.DoEvents();
                button.Focus();
                Application.DoEvents();

                // 0x0102 is the Win32 WM_CHAR message, here carrying the v of the "&Values"
                // mnemonic.
                var m = new Message { HWnd = button.Handle, Msg = 0x0102, WParam = (System.IntPtr)'v' };
                bool handled = button.PreProcessMessage(ref m);

                // The character is consumed, and the page whose text marks v becomes selected.
                Assert.True(handled);
                Assert.Same(values, tabs.SelectedTab);
            }
        }

        [Fact]
        public void TypedCharacter_WithTheTabsInAPanel_AndTheFocusOnTheForm_IsLeftToTheOthers()
        {
            using (var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), ClientSize = new Size(300, 200) })
            {
                var panel = new Panel { Dock = DockStyle.Top, Height = 80 };
                var tabs = new CustomTabControl { Dock = DockStyle.Top, Height = 60 };
                var all = new TabPage("&All");
                tabs.TabPages.Add(all);
                tabs.TabPages.Add(new TabPage("&Values"));
                // Here the tab control sits inside a panel, one level below the form's children.
                panel.Controls.Add(tabs);
                var button = new Button { Text = "OK", Top = 100 };
                form.Controls.Add(panel);
                form.Controls.Add(button);
                form.Show();
                Application.DoEvents();
                button.Focus();
                Application.DoEvents();

                var m = new Message { HWnd = button.Handle, Msg = 0x0102, WParam = (System.IntPtr)'v' };
                button.PreProcessMessage(ref m);

                // The first page stays selected, so the character was not taken as a mnemonic; the
                // return value is left unchecked.
                Assert.Same(all, tabs.SelectedTab);
            }
        }
    }
}
