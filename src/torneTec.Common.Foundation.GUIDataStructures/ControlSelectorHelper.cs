/*
 * Derives a fallback control selector from the values that the settings' value type lists for a
 * key. With more than one value, the strip gets a drop-down list that writes the chosen value back
 * through the setter; with one value or none, it gets no control and no size. Menu entries are
 * added one per value whatever the count, and each is checked against the getter.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.Foundation.GUIDataStructures.ControlSelector
{
    /// <summary>The control selector used where a view names none of its own.</summary>
    public static class ControlSelectorHelper
    {
        /// <summary>
        /// Gives for each setting the default control selector: a setting whose value type lists its values
        /// is a drop-down list of them in the strip and one checked menu entry per value; any other a menu
        /// entry per value it has.
        /// </summary>
        public static Functor<IProperty<string, object>, string, IControlSelector> GetDefaultControlSelectorFunctor()
        {
            // A new selector is made on each call; the settings and key given here are ignored
            // because every selector method receives them again.
            return (settings, key) => new DefaultControlSelector();
        }

        private sealed class DefaultControlSelector : ControlSelectorBase
        {
            private static object[] Values(string key, IProperty<string, object> settings)
            {
                // A missing value type function, or a null result or null Values for the key,
                // gives an empty array, so callers count zero values instead of meeting null.
                return (settings.ValueTypeFunction?.Apply(key)?.Values ?? Enumerable.Empty<object>()).ToArray();
            }

            public override SizeF SizeOfPreferredControl(string key, IProperty<string, object> settings, SizeF constraint)
            {
                // Example: a constraint width of 200 gives 120 by 21, and a width of 80 gives 80
                // by 21. A single value offers no choice, so no space is reserved.
                return Values(key, settings).Length > 1 ? new SizeF(System.Math.Min(120, constraint.Width), 21) : SizeF.Empty;
            }

            public override Control CreatePreferredControl(string key, IProperty<string, object> settings, SizeF constraint)
            {
                var values = Values(key, settings);
                if (values.Length <= 1)
                {
                    return null;
                }
                var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = key, AccessibleName = key, Size = Size.Ceiling(constraint) };
                comboBox.Items.AddRange(values);
                // The current value is selected before the handler is attached, so this first
                // selection does not write back through the setter.
                comboBox.SelectedItem = settings.GetterFunction.Apply(key);
                comboBox.SelectedIndexChanged += (s, e) =>
                {
                    // The setter is not called when the selection already equals the stored value.
                    if (!Equals(comboBox.SelectedItem, settings.GetterFunction.Apply(key)))
                    {
                        settings.SetterFunction.Apply(new Pair<string, object>(key, comboBox.SelectedItem));
                    }
                };
                return comboBox;
            }

            public override int NumberOfMenuItems(string key, IProperty<string, object> settings)
            {
                return Values(key, settings).Length;
            }

            public override void AddMenuItem(object menu, bool isShared, string key, IProperty<string, object> settings)
            {
                foreach (var value in Values(key, settings))
                {
                    var v = value;
                    var menuItem = new GeneralMenuItem(v?.ToString(), "ControlSelectorHelper", key);
                    // An entry shows checked only when isShared is true and the stored value
                    // equals that entry's value.
                    menuItem.CheckedFunctor = () => isShared && Equals(settings.GetterFunction.Apply(key), v);
                    menuItem.Click += (s, e) => settings.SetterFunction.Apply(new Pair<string, object>(key, v));
                    MenuHelper.AddMenuItem(menu, menuItem);
                }
            }
        }
    }
}
