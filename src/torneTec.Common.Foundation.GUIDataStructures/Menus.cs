using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.GUIDataStructures.Menus
{
    /// <summary>
    /// A menu entry independent of the kind of menu: its text (localized in the static and dynamic
    /// environment, formatted with the arguments), image, enabled state (or functor), shortcut,
    /// click and, for a submenu, the functor that fills its items when it opens.
    /// </summary>
    public class GeneralMenuItem
    {
        public GeneralMenuItem(string text, string staticEnv, string dynEnv)
            : this(text, staticEnv, dynEnv, null, null)
        {
        }

        public GeneralMenuItem(string text, string staticEnv, string dynEnv, IEnumerable<object> args)
            : this(text, staticEnv, dynEnv, args, null)
        {
        }

        /// <summary>The localized text is followed by the arguments (or formats them where it holds {0}).</summary>
        public GeneralMenuItem(string text, string staticEnv, string dynEnv, IEnumerable<object> args, VoidFunctor<GeneralMenuItem> init)
        {
            string localized = text.LocalizeDefault(staticEnv, dynEnv);
            object[] a = args == null ? new object[0] : args.ToArray();
            Text = a.Length > 0 ? string.Format(localized.Contains("{0}") ? localized : localized + " {0}", a) : localized;
            Enabled = true;
            if (init != null)
            {
                init(this);
            }
        }

        public string Text { get; set; }

        public Image Image { get; set; }

        public bool Enabled { get; set; }

        /// <summary>Asked when the item is shown; overrides Enabled.</summary>
        public Functor<bool> EnabledFunctor { get; set; }

        public Keys ShortcutKeys { get; set; }

        /// <summary>Whether the item shows checked; asked when it is shown.</summary>
        public Functor<bool> CheckedFunctor { get; set; }

        /// <summary>Fills the submenu (a ToolStripDropDown or DXSubMenuItem) when it opens.</summary>
        public VoidFunctor<object> DropDownItemsFunctor { get; set; }

        public event EventHandler Click;

        public bool IsEnabled
        {
            get
            {
                Functor<bool> f = EnabledFunctor;
                return f != null ? f() : Enabled;
            }
        }

        public void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Adds general menu items to a menu that is a ToolStrip (context menu, drop-down) or a DevExpress menu.</summary>
    public static class MenuHelper
    {
        const string PendingSeparator = "MenuHelper.PendingSeparator";

        public static ContextMenuStrip CreateContextMenuStrip(bool showImageMargin)
        {
            return new ContextMenuStrip { ShowImageMargin = showImageMargin };
        }

        public static object AddMenuItem(object menu, GeneralMenuItem item)
        {
            if (menu is DXSubMenuItem dx)
            {
                DXMenuItem dxItem;
                if (item.DropDownItemsFunctor != null)
                {
                    var sub = new DXSubMenuItem(item.Text);
                    item.DropDownItemsFunctor(sub);
                    dxItem = sub;
                }
                else
                {
                    dxItem = new DXMenuItem(item.Text, (s, e) => item.PerformClick());
                }
                dxItem.Image = item.Image;
                dxItem.Enabled = item.IsEnabled;
                dxItem.Checked = item.CheckedFunctor != null && item.CheckedFunctor();
                dx.Items.Add(dxItem);
                return dxItem;
            }
            ToolStripItemCollection items = ItemsOf(menu);
            var tsItem = new ToolStripMenuItem(item.Text, item.Image) { Enabled = item.IsEnabled, ShortcutKeys = item.ShortcutKeys, Tag = item, Checked = item.CheckedFunctor != null && item.CheckedFunctor() };
            if (item.DropDownItemsFunctor != null)
            {
                tsItem.DropDownItems.Add(new ToolStripSeparator());
                tsItem.DropDownOpening += (s, e) =>
                {
                    tsItem.DropDownItems.Clear();
                    item.DropDownItemsFunctor(tsItem.DropDown);
                };
            }
            else
            {
                tsItem.Click += (s, e) => item.PerformClick();
            }
            if (menu is ToolStripDropDown dd)
            {
                dd.Opening += (s, e) => tsItem.Enabled = item.IsEnabled;
            }
            RemovePendingSeparatorItem(menu, false);
            items.Add(tsItem);
            return tsItem;
        }

        /// <summary>Marks a separator; it is only placed when another item follows.</summary>
        public static void AddSeparatorItem(object menu)
        {
            ToolStripItemCollection items = ItemsOf(menu);
            if (items == null || items.Count == 0 || items[items.Count - 1] is ToolStripSeparator)
            {
                return;
            }
            items.Add(new ToolStripSeparator { Tag = PendingSeparator, Visible = false });
        }

        public static void RemovePendingSeparatorItem(object menu)
        {
            RemovePendingSeparatorItem(menu, true);
        }

        static void RemovePendingSeparatorItem(object menu, bool remove)
        {
            ToolStripItemCollection items = ItemsOf(menu);
            if (items == null)
            {
                return;
            }
            foreach (ToolStripItem i in items.Cast<ToolStripItem>().Where(x => PendingSeparator.Equals(x.Tag)).ToList())
            {
                if (remove)
                {
                    items.Remove(i);
                }
                else
                {
                    i.Tag = null;
                    i.Visible = true;
                }
            }
        }

        static ToolStripItemCollection ItemsOf(object menu)
        {
            if (menu is ToolStrip ts)
            {
                return ts.Items;
            }
            if (menu is ToolStripDropDownItem ddi)
            {
                return ddi.DropDownItems;
            }
            return null;
        }
    }
}
