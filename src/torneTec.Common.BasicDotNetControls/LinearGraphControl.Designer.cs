namespace torneTec.Common.BasicDotNetControls {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	partial class LinearGraphControl : UserControl {

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.buttonDraw = new System.Windows.Forms.Button();
			this.groupBoxEquation = new System.Windows.Forms.GroupBox();
			this.textBoxConstant = new System.Windows.Forms.TextBox();
			this.secondLabel = new System.Windows.Forms.Label();
			this.textBoxSlope = new System.Windows.Forms.TextBox();
			this.firstLabel = new System.Windows.Forms.Label();
			this.labelEquation = new System.Windows.Forms.Label();
			this.groupBoxEquation.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonDraw
			// 
			this.buttonDraw.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.buttonDraw.Location = new System.Drawing.Point(215, 233);
			this.buttonDraw.Name = "buttonDraw";
			this.buttonDraw.Size = new System.Drawing.Size(44, 24);
			this.buttonDraw.TabIndex = 1;
			this.buttonDraw.Text = "Apply";
			this.buttonDraw.UseVisualStyleBackColor = true;
			this.buttonDraw.Click += new System.EventHandler(this.buttonDraw_Click);
			// 
			// groupBoxEquation
			// 
			this.groupBoxEquation.Controls.Add(this.textBoxConstant);
			this.groupBoxEquation.Controls.Add(this.secondLabel);
			this.groupBoxEquation.Controls.Add(this.textBoxSlope);
			this.groupBoxEquation.Controls.Add(this.firstLabel);
			this.groupBoxEquation.Location = new System.Drawing.Point(70, 225);
			this.groupBoxEquation.Name = "groupBoxEquation";
			this.groupBoxEquation.Size = new System.Drawing.Size(139, 33);
			this.groupBoxEquation.TabIndex = 2;
			this.groupBoxEquation.TabStop = false;
			// 
			// textBoxConstant
			// 
			this.textBoxConstant.Location = new System.Drawing.Point(97, 9);
			this.textBoxConstant.Name = "textBoxConstant";
			this.textBoxConstant.Size = new System.Drawing.Size(29, 20);
			this.textBoxConstant.TabIndex = 3;
			this.textBoxConstant.KeyUp += new System.Windows.Forms.KeyEventHandler(this.secondTextBox_KeyUp);
			// 
			// secondLabel
			// 
			this.secondLabel.AutoSize = true;
			this.secondLabel.Location = new System.Drawing.Point(74, 12);
			this.secondLabel.Name = "secondLabel";
			this.secondLabel.Size = new System.Drawing.Size(26, 13);
			this.secondLabel.TabIndex = 2;
			this.secondLabel.Text = "X + ";
			// 
			// textBoxSlope
			// 
			this.textBoxSlope.Location = new System.Drawing.Point(38, 9);
			this.textBoxSlope.Name = "textBoxSlope";
			this.textBoxSlope.Size = new System.Drawing.Size(30, 20);
			this.textBoxSlope.TabIndex = 1;
			this.textBoxSlope.KeyUp += new System.Windows.Forms.KeyEventHandler(this.firstTextBox_KeyUp);
			// 
			// firstLabel
			// 
			this.firstLabel.AutoSize = true;
			this.firstLabel.Location = new System.Drawing.Point(6, 13);
			this.firstLabel.Name = "firstLabel";
			this.firstLabel.Size = new System.Drawing.Size(26, 13);
			this.firstLabel.TabIndex = 0;
			this.firstLabel.Text = "Y = ";
			// 
			// labelEquation
			//
			this.labelEquation.AutoSize = true;
			this.labelEquation.Location = new System.Drawing.Point(3, 239);
			this.labelEquation.Name = "labelEquation";
			this.labelEquation.Size = new System.Drawing.Size(49, 13);
			this.labelEquation.TabIndex = 3;
			this.labelEquation.Text = "Equation";
			// 
			// Linear Graph Control
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.labelEquation);
			this.Controls.Add(this.groupBoxEquation);
			this.Controls.Add(this.buttonDraw);
			this.Name = "LinearGraphControl";
			this.Size = new System.Drawing.Size(271, 260);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.LinearGraphControl_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LinearGraphControl_MouseMove);
			this.MouseClick += new MouseEventHandler(LinearGraphControl_MouseClick);
			this.MouseDown += new MouseEventHandler(LinearGraphControl_MouseDown);
			this.MouseUp += new MouseEventHandler(LinearGraphControl_MouseUp);
			this.SizeChanged += new System.EventHandler(this.LinearGraphControl_SizeChanged);
			this.groupBoxEquation.ResumeLayout(false);
			this.groupBoxEquation.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.Button buttonDraw;
		private System.Windows.Forms.GroupBox groupBoxEquation;
		private System.Windows.Forms.Label secondLabel;
		private System.Windows.Forms.TextBox textBoxSlope;
		private System.Windows.Forms.Label firstLabel;
		private System.Windows.Forms.TextBox textBoxConstant;
		private System.Windows.Forms.Label labelEquation;
	}
}
