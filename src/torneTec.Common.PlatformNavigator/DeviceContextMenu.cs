/*
 * A hidden form that builds a context menu strip with Expand all, Collapse all, Filter and
 * Customize columns items and hands them out through ContextMenus(), so another menu can show
 * them. Each handler forwards to the DSContextMenu given to SetTree and does nothing to the tree
 * until SetTree has been called. The Filter item opens a TreeFilter dialog. On OK it rebuilds the
 * ActiveFilter flags and the matching list of display names, then calls SetFilter so the tree can
 * read Filter and FilterNames.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Foundation;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>Context menu form</summary>
    public class DeviceContextMenu : Form
    {
        private IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem collapseAllToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem contextMenuFilter;
        private ToolStripMenuItem expandAllToolStripMenuItem;
        /// <summary>
        /// This is a snapshot of the strip's items, taken once in the constructor. The same array
        /// instance is returned to every caller.
        /// </summary>
        private ToolStripItem[] m_ContextMenu;
        private ActiveFilter m_Filter;
        private Collection<string> m_FilterNames;
        private String[] m_AvailableNames;
        /// <summary>
        /// This stays null until SetTree is called. Every handler checks it, so the menu items do
        /// nothing to the tree before then.
        /// </summary>
        private DSContextMenu? m_treeConnection;
        private TreeFilter m_TreeFilter;
        private System.Windows.Forms.TreeView treeView1;
        private ToolStripMenuItem customizeColumnsToolStripMenuItem;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceContextMenu()
        {
            InitializeComponent();
            // This copy must come after InitializeComponent, which fills the strip. The order is
            // separator, expand, collapse, filter, customize, as set by AddRange.
            m_ContextMenu = new ToolStripItem[contextMenuStrip1.Items.Count];
            contextMenuStrip1.Items.CopyTo(m_ContextMenu, 0);
            m_Filter = ActiveFilter.e_NoFilter;
            // The index order is fixed: Filter_Click maps 0 to in-experiment, 1 to connected, 2 to
            // online and 3 to measurement, so reordering this array mislabels filters.
            m_AvailableNames = new string[4] {torneTec.Common.PlatformNavigator.Properties.Resources.LB_INEXPERIMENT,
                torneTec.Common.PlatformNavigator.Properties.Resources.LB_CONNECTED, torneTec.Common.PlatformNavigator.Properties.Resources.LB_Online,
                torneTec.Common.PlatformNavigator.Properties.Resources.LB_MEASUREMENT};
            m_FilterNames = new Collection<string>();
            // A single dialog instance is created here and shown again on every Filter click.
            m_TreeFilter = new TreeFilter();
            m_TreeFilter.Name = "dsTreeFilter";
            m_TreeFilter.AccessibleName = m_TreeFilter.Name;
        }

        /// <summary> Returns an instance of the tree list tool strip menu items. </summary>
        public ToolStripItem[] ContextMenus()
        {
            return m_ContextMenu;
        }

        /// <summary> Flag for setting the active filter. </summary>
        public ActiveFilter Filter
        {
            get { return m_Filter; }
        }

        /// <summary>
        /// Causes a event in tree navigator
        /// </summary>
        /// <param name="treeConnection">Create filter event in the tree navigator</param>
        public void SetTree(DSContextMenu treeConnection)
        {
            m_treeConnection = treeConnection;
        }

        /// <summary> Returns an instance of the filter names. </summary>
        public Collection<string> FilterNames()
        {
            // This returns the live collection, not a copy. Filter_Click clears and refills it, so
            // a reference a caller kept sees the new names.
            return m_FilterNames;
        }

        private void ExpandAll(object sender, EventArgs e)
        {
            if (m_treeConnection != null)
            {
                // Expanding and collapsing use the same call. CollapseAll passes false.
                m_treeConnection.ExpandAll(true);
            }
        }

        private void CollapseAll(object sender, EventArgs e)
        {
            if (m_treeConnection != null)
            {
                m_treeConnection.ExpandAll(false);
            }
        }

        private void Filter_Click(object sender, EventArgs e)
        {
            // Any result other than OK leaves the previous filter flags and names unchanged, and
            // the tree is not notified.
            DialogResult result = m_TreeFilter.ShowDialog();
            if (result == DialogResult.OK)
            {
                // The filter and names are reset before rebuilding, so nothing from an earlier
                // choice survives an OK.
                m_Filter = ActiveFilter.e_NoFilter;
                m_FilterNames.Clear();
                if (m_TreeFilter.DevicesInExperiment)
                {
                    m_FilterNames.Add(m_AvailableNames[0]);
                    m_Filter = ActiveFilter.e_InExperiment;
                }
                if (m_TreeFilter.ConnectedDevices)
                {
                    // The first checked condition is assigned and later ones are OR-ed in. For
                    // example, with Connected and Measuring checked, the result is e_Connected |
                    // e_Measurement and the names are [connected, measurement].
                    if (m_Filter == ActiveFilter.e_NoFilter)
                    {
                        m_Filter = ActiveFilter.e_Connected;
                    }
                    else
                    {
                        m_Filter |= ActiveFilter.e_Connected;
                    }
                    m_FilterNames.Add(m_AvailableNames[1]);
                }
                if (m_TreeFilter.OnlineDevices)
                {
                    if (m_Filter == ActiveFilter.e_NoFilter)
                    {
                        m_Filter = ActiveFilter.e_Online;
                    }
                    else
                    {
                        m_Filter |= ActiveFilter.e_Online;
                    }
                    m_FilterNames.Add(m_AvailableNames[2]);
                }
                if (m_TreeFilter.MeasuringDevices)
                {
                    if (m_Filter == ActiveFilter.e_NoFilter)
                    {
                        m_Filter = ActiveFilter.e_Measurement;
                    }
                    else
                    {
                        m_Filter |= ActiveFilter.e_Measurement;
                    }
                    m_FilterNames.Add(m_AvailableNames[3]);
                }
                // The tree is notified only after both the flags and the names are fully rebuilt,
                // so anything it reads from Filter or FilterNames is consistent.
                if (m_treeConnection!=null) m_treeConnection.SetFilter();
            }
        }

        private void CustomizeColumns(object sender, EventArgs e)
        {
            if (m_treeConnection != null)
            {
                m_treeConnection.ShowColumnForm();
            }
        }

        /// <summary>
        /// Releases the resources used by the form
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The four Click handlers are unhooked before the component container is disposed.
            // This branch runs only when disposing and components exists, which
            // InitializeComponent always creates.
            if (disposing && (components != null))
            {                
                contextMenuFilter.Click -= Filter_Click;
                expandAllToolStripMenuItem.Click -= ExpandAll;
                collapseAllToolStripMenuItem.Click -= CollapseAll;
                customizeColumnsToolStripMenuItem.Click -= CustomizeColumns;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of items in AddRange below fixes the order of the array returned by
        /// ContextMenus().
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.customizeColumnsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();            
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.expandAllToolStripMenuItem,
            this.collapseAllToolStripMenuItem,
            this.contextMenuFilter,
            this.customizeColumnsToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowCheckMargin = true;
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.ShowItemToolTips = false;
            this.contextMenuStrip1.Size = new System.Drawing.Size(178, 120);            
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(174, 6);            
            this.contextMenuFilter.Name = "contextMenuFilter";
            this.contextMenuFilter.Size = new System.Drawing.Size(177, 22);
            this.contextMenuFilter.Text = torneTec.Common.PlatformNavigator.Properties.Resources.LB_Filter;
            this.contextMenuFilter.Click += new System.EventHandler(this.Filter_Click);            
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            this.expandAllToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.expandAllToolStripMenuItem.Text = torneTec.Common.PlatformNavigator.Properties.Resources.LB_EXPANDALL;
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.ExpandAll);            
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            this.collapseAllToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.collapseAllToolStripMenuItem.Text = torneTec.Common.PlatformNavigator.Properties.Resources.LB_COLLAPSEALL;
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.CollapseAll);


            this.customizeColumnsToolStripMenuItem.Name = "customizeColumnsToolStripMenuItem";
            this.customizeColumnsToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
            this.customizeColumnsToolStripMenuItem.Text = torneTec.Common.PlatformNavigator.Properties.Resources.LB_CUSTOMIZECOLUMNS;
            this.customizeColumnsToolStripMenuItem.Click += new System.EventHandler(this.CustomizeColumns);

            this.treeView1.Location = new System.Drawing.Point(13, 13);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(121, 97);
            this.treeView1.TabIndex = 1;            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.treeView1);
            this.Name = "DeviceContextMenu";
            this.ShowIcon = false;
            this.Text = "ContextMenu";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
