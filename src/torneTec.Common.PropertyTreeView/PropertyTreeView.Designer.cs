using System.Windows.Forms;


using torneTec.Common.BasicDotNetControls;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.TreeView;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Containers;

namespace torneTec.Common.PropertyTreeView
{
    /// <summary>Designer controls.</summary>
    partial class PropertyTreeView<T>
    {
        private System.ComponentModel.IContainer components;
        private DSSplitContainer textSplitter;
        private Control InfoBox;
    }
}
