// The controls and menu entries of the example's view settings (part 010's modifier strip).
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.TreeViewExample
{
    /// <summary>A boolean setting is a check box in the strip; a number setting has menu entries (16, 20, 24).</summary>
    public class SettingSelector : IControlSelector
    {
        /// <summary>
        /// The values offered as menu entries for a number setting, one entry per value.
        /// </summary>
        static readonly int[] numbers = { 16, 20, 24 };
        readonly string key;

        public SettingSelector(string key) { this.key = key; }

        /// <summary>
        /// The setting's kind comes from the runtime type of its current value under the
        /// constructor's key, so a null or non-bool value counts as a number setting.
        /// </summary>
        bool IsBool(IProperty<string, object> settings) { return settings.GetterFunction.Apply(key) is bool; }

        public SizeF SizeOfPreferredControl(string key, IProperty<string, object> settings, SizeF maxSize)
        {
            // A boolean setting asks for a 22-high box up to 110 wide: with a max width of 80 it
            // gets 80×22.
            return IsBool(settings) ? new SizeF(System.Math.Min(110, maxSize.Width), 22) : SizeF.Empty;
        }

        public Control CreatePreferredControl(string key, IProperty<string, object> settings, SizeF size)
        {
            if (!IsBool(settings))
                return null;
            var cb = new CheckBox { Text = key, Checked = (bool)settings.GetterFunction.Apply(key), Size = Size.Ceiling(size), Name = key };
            // Each toggle writes the new checked state back through the setter under the passed-in
            // key.
            cb.CheckedChanged += (s, e) => settings.SetterFunction.Apply(new Pair<string, object>(key, cb.Checked));
            return cb;
        }

        public int NumberOfMenuItems(string key, IProperty<string, object> settings)
        {
            return IsBool(settings) ? 1 : numbers.Length;
        }

        public void AddMenuItem(object menu, bool showChecked, string key, IProperty<string, object> settings)
        {
            foreach (int n in numbers)
            {
                int v = n;
                var mI = new GeneralMenuItem(key + " " + n, "TreeViewExample", "Settings");
                // The tick compares boxed values with Equals, so a stored value of another numeric
                // type, such as a long 20, never matches.
                mI.CheckedFunctor = () => showChecked && Equals(settings.GetterFunction.Apply(key), v);
                // Clicking stores that entry's number under the passed-in key.
                mI.Click += (s, e) => settings.SetterFunction.Apply(new Pair<string, object>(key, v));
                MenuHelper.AddMenuItem(menu, mI);
            }
        }
    }
}
