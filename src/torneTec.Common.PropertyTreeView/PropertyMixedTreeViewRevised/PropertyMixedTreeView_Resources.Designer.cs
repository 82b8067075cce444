namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class PropertyMixedTreeView_Resources {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal PropertyMixedTreeView_Resources() {}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new ResourceManager("torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.Resources", typeof(PropertyMixedTreeView_Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static Bitmap BlankIcon {
            get {
                return (Bitmap)ResourceManager.GetObject("BlankIcon", resourceCulture);
            }
        }

        internal static Bitmap ExpandButtons_CollapseAll_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject(
                    "ExpandButtons_CollapseAll_Icon_16",
                    resourceCulture);
            }
        }

        internal static Bitmap ExpandButtons_ExpandAll_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject("ExpandButtons_ExpandAll_Icon_16", resourceCulture);
            }
        }

        internal static Bitmap ExpandButtons_ExpandQuick_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject("ExpandButtons_ExpandQuick_Icon_16", resourceCulture);
            }
        }

        internal static Bitmap FilterButton_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject("FilterButton_Icon_16", resourceCulture);
            }
        }

        internal static Bitmap FilterButtons_SettablePropertiesOnly_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject(
                    "FilterButtons_SettablePropertiesOnly_Icon_16",
                    resourceCulture);
            }
        }

        internal static Bitmap FindAsYouTypeFilter_Clear_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject("FindAsYouTypeFilter_Clear_Icon_16", resourceCulture);
            }
        }

        internal static Bitmap HierarchyModeButton_Mode_Condense_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject(
                    "HierarchyModeButton_Mode_Condense_Icon_16",
                    resourceCulture);
            }
        }

        internal static Bitmap HierarchyModeButton_Mode_Intersection_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject(
                    "HierarchyModeButton_Mode_Intersection_Icon_16",
                    resourceCulture);
            }
        }

        internal static Bitmap HierarchyModeButton_Mode_Union_Icon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject("HierarchyModeButton_Mode_Union_Icon_16", resourceCulture);
            }
        }

        internal static Bitmap PlaceholderIcon_16 {
            get {
                return (Bitmap)ResourceManager.GetObject("PlaceholderIcon_16", resourceCulture);
            }
        }

        internal static Bitmap SetDefaultValue_16 {
            get {
                return (Bitmap)ResourceManager.GetObject("SetDefaultValue_16", resourceCulture);
            }
        }
    }
}
