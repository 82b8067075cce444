/*
 * Exercises the platform management Windows Forms pieces: the progress and wait forms shown for
 * real, the rotary-switch and recent-network-clients drop-down editors, and the switch
 * configuration modes' tooltips. The editors never see a property grid. EditorService stands in
 * for it: EditValue hands its ListBox to DropDownControl, which runs the test's action on it at
 * once and records CloseDropDown. Raise calls Control's protected On* methods through reflection,
 * so the editors' handlers react as if to a click, key or mouse release. When the action returns,
 * EditValue's result and any list write-back show what the simulated user did.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.BasicControls;
using torneTec.PlatformManagement.BasicControls.Forms;
using torneTec.PlatformManagement.BasicControls.UITypeEditors;
using torneTec.PlatformManagement.BasicControls.ViewModels;
using Xunit;

namespace torneTec.Tests.FirmwareManager
{
    /// <summary>
    /// 035's Windows Forms parts under Xvfb: the progress form, the wait form, the property grid's
    /// rotary-switch and recent-network-clients editors; and the switch configuration modes.
    /// </summary>
    public class BasicControlsFormsTests
    {
        /// <summary>
        /// The editor service of a property grid: the drop-down runs the given user action on
        /// the control, as the user would while it is open.
        /// </summary>
        private sealed class EditorService : IWindowsFormsEditorService, IServiceProvider, ITypeDescriptorContext
        {
            /// <summary>
            /// Runs synchronously inside DropDownControl, so every selection and event it causes
            /// has happened before EditValue continues.
            /// </summary>
            private readonly Action<Control> user;

            /// <summary>
            /// instance becomes ITypeDescriptorContext.Instance; a test may pass an object array to
            /// play several selected objects.
            /// </summary>
            internal EditorService(Action<Control> user, object instance)
            {
                this.user = user;
                Instance = instance;
            }

            /// <summary>
            /// Set only by CloseDropDown, so it shows that the editor closed the drop-down itself
            /// after a choice.
            /// </summary>
            internal bool Closed { get; private set; }

            public void CloseDropDown() => Closed = true;

            public void DropDownControl(Control control) => user(control);

            /// <summary>
            /// Any dialog is cancelled; only the drop-down path is exercised.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) => DialogResult.Cancel;

            /// <summary>
            /// Only the editor service type is answered; every other service request gets null.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;

            public IContainer Container => null;

            public object Instance { get; }

            public PropertyDescriptor PropertyDescriptor => null;

            public void OnComponentChanged() { }

            /// <summary>
            /// Returning true lets the editor go ahead with its change.
            /// </summary>
            public bool OnComponentChanging() => true;
        }

        /// <summary>
        /// Minimal holder whose list the editor reads for its offers and replaces or edits when an
        /// entry is deleted.
        /// </summary>
        private sealed class Clients : IRecentNetworkClients
        {
            public List<string> RecentNetworkClients { get; set; }
        }

        /// <summary>
        /// NonPublic finds protected members such as OnClick; an unknown name gives a null method
        /// and the call throws.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs args) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });

        [Fact]
        public void ProgressFormShowsTheProgressAndTakesATitleFromAWorker()
        {
            using (var form = new ProgressForm())
            {
                form.Show();
                Application.DoEvents();
                // The title is set off the UI thread; the loop keeps pumping messages until the
                // worker ends, so the check below runs after the set has finished.
                var worker = new Thread(() => form.MainProgress.Title = "Updating firmware");
                worker.Start();
                while (worker.IsAlive)
                {
                    Application.DoEvents();
                }
                form.MainProgress.Value = 40;
                form.MainProgress.Description = "Board 1 of 2";
                Assert.Equal("Updating firmware", form.Title);
                Assert.Equal(40d, form.MainProgress.Value);
                Assert.Equal("Board 1 of 2", form.MainProgress.Description);
                // Progress is a percentage: more than 100 is refused.
                Assert.Throws<ArgumentOutOfRangeException>(() => form.MainProgress.Value = 150);
            }
        }

        [Fact]
        public void WaitFormShowsItsTextUntilTheHelperIsDisposed()
        {
            // Owner is null; the helper owns the form and closes it when disposed.
            var helper = new WaitFormHelper(null, new Point(10, 10), "Searching platforms...", "Platform Management");
            helper.ShowWaitForm(500);
            Form shown = null;
            // Polls Application.OpenForms for at most 50 × 100 ms, five seconds, until a WaitForm
            // appears.
            for (int i = 0; i < 50 && shown == null; i++)
            {
                Thread.Sleep(100);
                foreach (Form open in Application.OpenForms)
                {
                    shown = open is WaitForm ? open : shown;
                }
            }
            Assert.NotNull(shown);
            Assert.Equal("Platform Management", shown.Text);
            Assert.Equal("Searching platforms...", ((WaitForm)shown).DesriptionText);
            helper.Dispose();
            Assert.True(helper.Disposed);
        }

        [Fact]
        public void RotarySwitchEditorTakesTheChosenPositionAndKeepsAnInvalidValue()
        {
            var editor = new RotarySwitchTypeEditor();
            Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.DropDown, editor.GetEditStyle(null));
            // -2 is neither an index nor the no-selection -1, so the assertion proves that the
            // action ran.
            int selectedOnOpen = -2;
            var service = new EditorService(control =>
            {
                var list = (ListBox)control;
                selectedOnOpen = list.SelectedIndex;
                list.SelectedIndex = 10;
                Raise(list, "OnClick", EventArgs.Empty);
            }, null);
            // "0x3" selects index 3 when the list opens; choosing index 10 and clicking returns
            // "A" and closes the drop-down.
            Assert.Equal("A", editor.EditValue(service, service, "0x3"));
            Assert.Equal(3, selectedOnOpen);
            Assert.True(service.Closed);

            // A value that is no switch position selects none; closing without a choice keeps it.
            service = new EditorService(control => selectedOnOpen = ((ListBox)control).SelectedIndex, null);
            // "0x1G" selects nothing, and since nothing is clicked the text comes back unchanged.
            Assert.Equal("0x1G", editor.EditValue(service, service, "0x1G"));
            Assert.Equal(-1, selectedOnOpen);
        }

        [Fact]
        public void RecentNetworkClientsEditorOffersTheClientsAndWritesBackADeletion()
        {
            // Padding, a blank entry and a copy of the current value test trimming, skipping and
            // de-duplication.
            var clients = new Clients { RecentNetworkClients = new List<string> { " 10.0.0.7 ", "host-a", "", "10.0.0.5", "host-b" } };
            var editor = new RecentNetworkClientsTypeEditor();
            var offered = new List<string>();
            var service = new EditorService(control =>
            {
                var list = (ListBox)control;
                foreach (var item in list.Items)
                {
                    offered.Add((string)item);
                }
                // Index 2 is host-a; Delete removes it, and the mouse release then takes the
                // selection that remains.
                list.SelectedIndex = 2;
                Raise(list, "OnKeyUp", new KeyEventArgs(Keys.Delete));
                Raise(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            }, new object[] { "other", clients });

            // Instance is an array holding a string and the holder; the write-back shows that the
            // editor found the holder among them.
            var result = editor.EditValue(service, service, "10.0.0.5 ");

            // The current value first, then the recent clients trimmed, without blanks and repeats.
            Assert.Equal(new[] { "10.0.0.5", "10.0.0.7", "host-a", "host-b" }, offered);
            Assert.Equal("host-b", result);
            Assert.Equal(new List<string> { "10.0.0.5", "10.0.0.7", "host-b" }, clients.RecentNetworkClients);
        }

        [Fact]
        public void RecentNetworkClientsEditorOffersTheClientsOfTheOneSelectedObject()
        {
            var clients = new Clients { RecentNetworkClients = new List<string> { "host-a", "host-b" } };
            var editor = new RecentNetworkClientsTypeEditor();
            var offered = new List<string>();
            var service = new EditorService(control =>
            {
                var list = (ListBox)control;
                foreach (var item in list.Items)
                {
                    offered.Add((string)item);
                }
                // Index 1 is host-a; without a mouse release nothing is chosen, so EditValue
                // returns host-c.
                list.SelectedIndex = 1;
                Raise(list, "OnKeyUp", new KeyEventArgs(Keys.Delete));
            }, clients);

            Assert.Equal("host-c", editor.EditValue(service, service, "host-c"));
            Assert.Equal(new[] { "host-c", "host-a", "host-b" }, offered);
            Assert.Equal(new List<string> { "host-c", "host-b" }, clients.RecentNetworkClients);
        }

        [Fact]
        public void SwitchConfigurationModesHaveTheirBoardsTooltips()
        {
            var ds1403 = new SwitchConfigurationMode("DS1403", 5);
            Assert.True(ds1403.HasToolTip);
            Assert.Contains("MicroEnable IV IVD", ds1403.ToolTipText);
            Assert.Equal("../Resources/DS1403_SwitchMode5.png", ds1403.ToolTipImage);
            // A lower-case board name still finds the mode's tooltip.
            Assert.Contains("QuickSync", new SwitchConfigurationMode("ds6331-CS", 8).ToolTipText);
            // Mode 5 is no mode of the DS633x boards; an unknown board has no modes with tooltips.
            Assert.False(new SwitchConfigurationMode("DS6331-CS", 5).HasToolTip);
            // A null board gives no tooltip and throws nothing.
            Assert.False(new SwitchConfigurationMode(null, 1).HasToolTip);
        }
    }
}
