/*
 * Context menu for toolbox nodes, holding a resource-configured remove item followed by a
 * separator. InitializeMenu either wires the remove item to a handler and the node it acts on, or
 * takes out both entries.
 */
using torneTec.Visualization.Layouter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace torneTec.Visualization.Layouter._internal
{
    /// <summary>
    /// Diese Klasse enthaelt die Implementierung fuer das Kontexmenu der ToolBox.
    /// </summary>
    internal class ContextMenuToolBox : ContextMenuStrip
    {
        private ToolStripMenuItem toolStripMenuItemRemove;
        private ToolStripSeparator toolStripSeparator;

        public ContextMenuToolBox()
            : base()
        {
            this.InitializeComponent();

            toolStripSeparator = new ToolStripSeparator();
            this.Items.Add(toolStripSeparator);
        }

        internal void InitializeMenu(EventHandler removeEvent, ToolBoxNode tbeRemove)
        {
            if (removeEvent != null)
            {
                this.toolStripMenuItemRemove.Click += removeEvent;
                // The node travels in the item's Tag, so the click handler can read it from the
                // sender.
                this.toolStripMenuItemRemove.Tag = tbeRemove;
            }
            else
            {
                // Each call with a handler adds another subscription, so after two such calls one
                // click runs the handler twice.
                this.Items.Remove(this.toolStripMenuItemRemove);
                this.Items.Remove(this.toolStripSeparator);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContextMenuToolBox));
            this.toolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // toolStripMenuItemRemove
            // 
            this.toolStripMenuItemRemove.Name = "toolStripMenuItemRemove";
            resources.ApplyResources(this.toolStripMenuItemRemove, "toolStripMenuItemRemove");
            // 
            // ContextMenuToolBox
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemRemove});
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }
    }
}
