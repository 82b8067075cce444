namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
  using System.ComponentModel;
  using torneTec.Common.BasicDotNetControls;
  using torneTec.Common.ExtendedTreeView;
  using torneTec.Common.Foundation.BasicDataStructures;
  using torneTec.Common.PropertyTreeView.Interfaces;
  using torneTec.Common.TreeView;
  using Splitter = torneTec.Common.BasicDotNetControls.DSSplitContainer;

  public partial class PropertyMixedTreeView<T>
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private IContainer components;

    private Splitter textSplitter;

    private System.Windows.Forms.Control InfoBox;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.ToolStrip toolStrip;

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.textSplitter = new Splitter();
      this.InfoBox = GenericPropertyTreeViewBaseBase.CreateInfoBoxControl();
      this.panel1 = new System.Windows.Forms.Panel(); ;
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      ((System.ComponentModel.ISupportInitialize)(this.textSplitter)).BeginInit();
      this.textSplitter.Panel2.SuspendLayout();
      this.textSplitter.SuspendLayout();
      this.panel1.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // textSplitter
      // 
      this.textSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textSplitter.Location = new System.Drawing.Point(0, 0);
      this.textSplitter.Name = "textSplitter";
      this.textSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;

      // 
      // textSplitter.Panel2
      // 

      this.textSplitter.Panel2.Controls.Add(this.InfoBox);
      this.textSplitter.RelativeSplitterDistance = -1F;
      this.textSplitter.Size = new System.Drawing.Size(350, 275);
      this.textSplitter.SplitterDistance = 188;
      this.textSplitter.TabIndex = 0;
      // 
      // InfoBox
      // 
      this.InfoBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.InfoBox.Location = new System.Drawing.Point(0, 0);
      this.InfoBox.Name = "InfoBox";
      this.InfoBox.Size = new System.Drawing.Size(350, 83);
      this.InfoBox.TabIndex = 0;
      this.InfoBox.Text = "";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.textSplitter);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 25);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(350, 275);
      this.panel1.TabIndex = 1;

      // 
      // toolStrip
      // 
      this.toolStrip.AccessibleName = "ToolStrip";
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.toolStrip.Location = new System.Drawing.Point(0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new System.Drawing.Size(350, 25);
      this.toolStrip.TabIndex = 2;
      this.toolStrip.Text = "toolStrip";
      this.toolStrip.Visible = false;
      // 
      // PropertyMixedTreeView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.toolStrip);
      this.Name = "PropertyMixedTreeView";
      this.Size = new System.Drawing.Size(350, 300);
      this.textSplitter.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.textSplitter)).EndInit();
      this.textSplitter.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Component Designer generated code
  }
}
