namespace torneTec.PlatformManagement.BasicControls.Forms
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;

	public partial class ProgressForm
	{
		private System.ComponentModel.IContainer components = null;
		private ProgressItem mainProgress;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.mainProgress = new ProgressItem();
			this.SuspendLayout();
			// 
			// mainProgress
			// 
			this.mainProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mainProgress.AutoSize = true;
			this.mainProgress.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mainProgress.Description = "";
			this.mainProgress.Location = new System.Drawing.Point(12, 12);
			this.mainProgress.Name = "mainProgress";
			this.mainProgress.Size = new System.Drawing.Size(304, 42);
			this.mainProgress.TabIndex = 1;
			this.mainProgress.Title = "";
			this.mainProgress.Value = 0D;
			// 
			// ProgressForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(328, 73);
			this.Controls.Add(this.mainProgress);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProgressForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Platform Management";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
