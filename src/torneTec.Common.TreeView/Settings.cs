/*
 * Holds per-tree options in two nested setting objects that the internal constructor creates
 * together. The popup menu flags are plain stored booleans that default to true. The selection
 * settings keep the TreeList1 they were built with, so that setting AllowMultiSelect also changes
 * the control's OptionsSelection.MultiSelect.
 */
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using data = torneTec.Common.Foundation.BasicDataStructures;
using ddata = torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.Menus;



namespace torneTec.Common.TreeView
{
    public class Settings
    {
        public class PopupMenuSettings
        {
            public bool ShowFixColumnEntry
            {
                get
                {
                    return showFixColumnEntry;
                }
                set
                {
                    showFixColumnEntry = value;
                }
            }

            public bool ShowColumnChooserEntry
            {
                get
                {
                    return showColumnChooserEntry;
                }
                set
                {
                    showColumnChooserEntry = value;
                }
            }
            bool showFixColumnEntry = true;
            bool showColumnChooserEntry = true;
        }
        public class SelectionSettings
        {
			TreeList1 treeList;

            /// <summary>
            /// Keeps the tree list so that the AllowMultiSelect setter can forward its value to the
            /// control.
            /// </summary>
            internal SelectionSettings(TreeList1 tL)
            {
                treeList = tL;
            }

            public bool AllowMultiSelect
            {
                get
                {
                    // Returns the stored field rather than reading the control, so this value and
                    // the control agree only after the setter has run at least once.
                    return multiSelect;
                }
                set
                {
                    multiSelect = value;
                    // The stored value and the control option are written together, keeping the
                    // getter in step with what the control shows.
                    treeList.OptionsSelection.MultiSelect = value;
                }
            }
		
			bool multiSelect = true;
		}
        
        
        
        
        public PopupMenuSettings PopupMenu;

        public SelectionSettings Selection;

        internal Settings(TreeList1 tL)
        {
            PopupMenu = new PopupMenuSettings();
            Selection = new SelectionSettings(tL);
        }
    }
}
