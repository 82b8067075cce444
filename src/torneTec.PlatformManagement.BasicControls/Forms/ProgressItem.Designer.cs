namespace torneTec.PlatformManagement.BasicControls.Forms
{
	public partial class ProgressItem
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainDescription = new System.Windows.Forms.Label();
			this.mainProgress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// mainDescription
			// 
			this.mainDescription.AutoSize = true;
			this.mainDescription.Location = new System.Drawing.Point(3, 29);
			this.mainDescription.Name = "mainDescription";
			this.mainDescription.Size = new System.Drawing.Size(0, 13);
			this.mainDescription.TabIndex = 4;
			// 
			// mainProgress
			// 
			this.mainProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mainProgress.Location = new System.Drawing.Point(0, 0);
			this.mainProgress.Name = "mainProgress";
			this.mainProgress.Size = new System.Drawing.Size(294, 23);
			this.mainProgress.TabIndex = 3;
			// 
			// ProgressItem
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.mainDescription);
			this.Controls.Add(this.mainProgress);
			this.Name = "ProgressItem";
			this.Size = new System.Drawing.Size(297, 42);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.Label mainDescription;
		private System.Windows.Forms.ProgressBar mainProgress;
	}
}
