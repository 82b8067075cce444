using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.Foundation.GUIDataStructures.ControlSelector
{
    /// <summary>The base of the control selectors: what a setting of a view is shown as (a control in the strip, menu entries).</summary>
    public abstract class ControlSelectorBase : IControlSelector
    {
        public abstract SizeF SizeOfPreferredControl(string visualizationModifierName, IProperty<string, object> visualizationModifierSettings, SizeF constraint);

        public abstract Control CreatePreferredControl(string visualizationModifierName, IProperty<string, object> visualizationModifierSettings, SizeF constraint);

        public abstract int NumberOfMenuItems(string visualizationModifierName, IProperty<string, object> visualizationModifierSettings);

        public abstract void AddMenuItem(object menu, bool isShared, string visualizationModifierName, IProperty<string, object> visualizationModifierSettings);
    }
}
