using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace torneTec.Common.PropertyTreeView
{
	partial class PropertyTreeGrid<T>
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Componentgenerated method for initializing control.
		/// </summary>
		private void InitializeComponent()
		{
			this.treeSplitter = new torneTec.Common.BasicDotNetControls.DSSplitContainer();
			this.treeSplitter.SuspendLayout();
			this.SuspendLayout();
			//
			// treeSplitter
			//
			this.treeSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeSplitter.Location = new System.Drawing.Point(0, 0);
			this.treeSplitter.Name = "treeSplitter";
			this.treeSplitter.Size = new System.Drawing.Size(500, 300);
			this.treeSplitter.SplitterDistance = 146;
			this.treeSplitter.TabIndex = 0;
			//
			// PropertyTreeGrid
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(treeSplitter);
			this.Name = "PropertyTreeGrid";
			this.Size = new System.Drawing.Size(500, 300);
			this.treeSplitter.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		// the main part of the control, partitioned into two panes for the outer TreeView and either a (Mixed)PropertyTreeView 
		private torneTec.Common.BasicDotNetControls.DSSplitContainer treeSplitter;
	}
}
