/*
 * StackPanel whose automation peer always reports it as a control element, so UI Automation
 * clients list the panel in the control view.
 */
using System;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace torneTec.SetupGen.MasterSetup.Elements
{
    internal class ProgressPanel : StackPanel
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new ProgessPanelAutomationPeer(this);
        }
        public class ProgessPanelAutomationPeer : FrameworkElementAutomationPeer
        {
            public ProgessPanelAutomationPeer(StackPanel element) : base(element)
            {
            }

            protected override Boolean IsControlElementCore()
            {
                return (true);
            }
        }
    }
}
