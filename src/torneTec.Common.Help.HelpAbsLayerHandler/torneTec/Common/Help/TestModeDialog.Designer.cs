using System;
using System.Windows.Forms;

namespace torneTec.Common.Help
{
    partial class TestModeDialog : Form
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCaptionProduct = new System.Windows.Forms.Label();
            this.lblValueProduct = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblCaptionProductMajorVersion = new System.Windows.Forms.Label();
            this.lblValueProductMajorVersion = new System.Windows.Forms.Label();
            this.lblCaptionProductMinorVersion = new System.Windows.Forms.Label();
            this.lblValueProductMinorVersion = new System.Windows.Forms.Label();
            this.lblCaptionCommandType = new System.Windows.Forms.Label();
            this.lblValueCommandType = new System.Windows.Forms.Label();
            this.lblCaptionDomain = new System.Windows.Forms.Label();
            this.lblValueDomain = new System.Windows.Forms.Label();
            this.lblCaptionHelpTopicId = new System.Windows.Forms.Label();
            this.lblValueHelpTopicId = new System.Windows.Forms.Label();
            this.lblCaptionHelpFilename = new System.Windows.Forms.Label();
            this.lblValueHelpFilename = new System.Windows.Forms.Label();
            this.lblCaptionHelpTopicTitle = new System.Windows.Forms.Label();
            this.lblValueHelpTopicTitle = new System.Windows.Forms.Label();
            this.lblCaptionHelpFilePath = new System.Windows.Forms.Label();
            this.lblValueHelpFilePath = new System.Windows.Forms.Label();
            this.btnShowControlNames = new System.Windows.Forms.Button();
            this.lblCaptionCaptions = new System.Windows.Forms.Label();
            this.lblValueValues = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblCaptionProduct
            // 
            this.lblCaptionProduct.AutoSize = true;
            this.lblCaptionProduct.Location = new System.Drawing.Point(12, 44);
            this.lblCaptionProduct.Name = "lblCaptionProduct";
            this.lblCaptionProduct.Size = new System.Drawing.Size(47, 13);
            this.lblCaptionProduct.TabIndex = 0;
            this.lblCaptionProduct.Text = "Product:";
            // 
            // lblValueProduct
            // 
            this.lblValueProduct.AutoSize = true;
            this.lblValueProduct.Location = new System.Drawing.Point(102, 44);
            this.lblValueProduct.Name = "lblValueProduct";
            this.lblValueProduct.Size = new System.Drawing.Size(56, 13);
            this.lblValueProduct.TabIndex = 1;
            this.lblValueProduct.Text = "<Product>";
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(583, 304);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(124, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.BtnCloseClick);
            // 
            // lblCaptionProductMajorVersion
            // 
            this.lblCaptionProductMajorVersion.AutoSize = true;
            this.lblCaptionProductMajorVersion.Location = new System.Drawing.Point(12, 73);
            this.lblCaptionProductMajorVersion.Name = "lblCaptionProductMajorVersion";
            this.lblCaptionProductMajorVersion.Size = new System.Drawing.Size(74, 13);
            this.lblCaptionProductMajorVersion.TabIndex = 0;
            this.lblCaptionProductMajorVersion.Text = "Major Version:";
            // 
            // lblValueProductMajorVersion
            // 
            this.lblValueProductMajorVersion.AutoSize = true;
            this.lblValueProductMajorVersion.Location = new System.Drawing.Point(102, 73);
            this.lblValueProductMajorVersion.Name = "lblValueProductMajorVersion";
            this.lblValueProductMajorVersion.Size = new System.Drawing.Size(117, 13);
            this.lblValueProductMajorVersion.TabIndex = 0;
            this.lblValueProductMajorVersion.Text = "<ProductMajorVersion>";
            // 
            // lblCaptionProductMinorVersion
            // 
            this.lblCaptionProductMinorVersion.AutoSize = true;
            this.lblCaptionProductMinorVersion.Location = new System.Drawing.Point(12, 102);
            this.lblCaptionProductMinorVersion.Name = "lblCaptionProductMinorVersion";
            this.lblCaptionProductMinorVersion.Size = new System.Drawing.Size(74, 13);
            this.lblCaptionProductMinorVersion.TabIndex = 0;
            this.lblCaptionProductMinorVersion.Text = "Minor Version:";
            // 
            // lblValueProductMinorVersion
            // 
            this.lblValueProductMinorVersion.AutoSize = true;
            this.lblValueProductMinorVersion.Location = new System.Drawing.Point(102, 102);
            this.lblValueProductMinorVersion.Name = "lblValueProductMinorVersion";
            this.lblValueProductMinorVersion.Size = new System.Drawing.Size(117, 13);
            this.lblValueProductMinorVersion.TabIndex = 0;
            this.lblValueProductMinorVersion.Text = "<ProductMinorVersion>";
            // 
            // lblCaptionCommandType
            // 
            this.lblCaptionCommandType.AutoSize = true;
            this.lblCaptionCommandType.Location = new System.Drawing.Point(12, 131);
            this.lblCaptionCommandType.Name = "lblCaptionCommandType";
            this.lblCaptionCommandType.Size = new System.Drawing.Size(84, 13);
            this.lblCaptionCommandType.TabIndex = 0;
            this.lblCaptionCommandType.Text = "Command Type:";
            // 
            // lblValueCommandType
            // 
            this.lblValueCommandType.AutoSize = true;
            this.lblValueCommandType.Location = new System.Drawing.Point(102, 131);
            this.lblValueCommandType.Name = "lblValueCommandType";
            this.lblValueCommandType.Size = new System.Drawing.Size(90, 13);
            this.lblValueCommandType.TabIndex = 0;
            this.lblValueCommandType.Text = "<CommandType>";
            // 
            // lblCaptionDomain
            // 
            this.lblCaptionDomain.AutoSize = true;
            this.lblCaptionDomain.Location = new System.Drawing.Point(12, 160);
            this.lblCaptionDomain.Name = "lblCaptionDomain";
            this.lblCaptionDomain.Size = new System.Drawing.Size(46, 13);
            this.lblCaptionDomain.TabIndex = 0;
            this.lblCaptionDomain.Text = "Domain:";
            // 
            // lblValueDomain
            // 
            this.lblValueDomain.AutoSize = true;
            this.lblValueDomain.Location = new System.Drawing.Point(102, 160);
            this.lblValueDomain.Name = "lblValueDomain";
            this.lblValueDomain.Size = new System.Drawing.Size(55, 13);
            this.lblValueDomain.TabIndex = 0;
            this.lblValueDomain.Text = "<Domain>";
            // 
            // lblCaptionHelpTopicId
            // 
            this.lblCaptionHelpTopicId.AutoSize = true;
            this.lblCaptionHelpTopicId.Location = new System.Drawing.Point(12, 189);
            this.lblCaptionHelpTopicId.Name = "lblCaptionHelpTopicId";
            this.lblCaptionHelpTopicId.Size = new System.Drawing.Size(74, 13);
            this.lblCaptionHelpTopicId.TabIndex = 0;
            this.lblCaptionHelpTopicId.Text = "Help Topic Id:";
            // 
            // lblValueHelpTopicId
            // 
            this.lblValueHelpTopicId.AutoSize = true;
            this.lblValueHelpTopicId.Location = new System.Drawing.Point(102, 189);
            this.lblValueHelpTopicId.Name = "lblValueHelpTopicId";
            this.lblValueHelpTopicId.Size = new System.Drawing.Size(77, 13);
            this.lblValueHelpTopicId.TabIndex = 0;
            this.lblValueHelpTopicId.Text = "<HelpTopicId>";
            // 
            // lblCaptionHelpFilename
            // 
            this.lblCaptionHelpFilename.AutoSize = true;
            this.lblCaptionHelpFilename.Location = new System.Drawing.Point(12, 218);
            this.lblCaptionHelpFilename.Name = "lblCaptionHelpFilename";
            this.lblCaptionHelpFilename.Size = new System.Drawing.Size(77, 13);
            this.lblCaptionHelpFilename.TabIndex = 0;
            this.lblCaptionHelpFilename.Text = "Help Filename:";
            // 
            // lblValueHelpFilename
            // 
            this.lblValueHelpFilename.AutoSize = true;
            this.lblValueHelpFilename.Location = new System.Drawing.Point(102, 218);
            this.lblValueHelpFilename.Name = "lblValueHelpFilename";
            this.lblValueHelpFilename.Size = new System.Drawing.Size(83, 13);
            this.lblValueHelpFilename.TabIndex = 0;
            this.lblValueHelpFilename.Text = "<HelpFilename>";
            // 
            // lblCaptionHelpTopicTitle
            // 
            this.lblCaptionHelpTopicTitle.AutoSize = true;
            this.lblCaptionHelpTopicTitle.Location = new System.Drawing.Point(12, 247);
            this.lblCaptionHelpTopicTitle.Name = "lblCaptionHelpTopicTitle";
            this.lblCaptionHelpTopicTitle.Size = new System.Drawing.Size(85, 13);
            this.lblCaptionHelpTopicTitle.TabIndex = 0;
            this.lblCaptionHelpTopicTitle.Text = "Help Topic Title:";
            // 
            // lblValueHelpTopicTitle
            // 
            this.lblValueHelpTopicTitle.AutoSize = true;
            this.lblValueHelpTopicTitle.Location = new System.Drawing.Point(102, 247);
            this.lblValueHelpTopicTitle.Name = "lblValueHelpTopicTitle";
            this.lblValueHelpTopicTitle.Size = new System.Drawing.Size(88, 13);
            this.lblValueHelpTopicTitle.TabIndex = 0;
            this.lblValueHelpTopicTitle.Text = "<HelpTopicTitle>";
            // 
            // lblCaptionHelpFilePath
            // 
            this.lblCaptionHelpFilePath.AutoSize = true;
            this.lblCaptionHelpFilePath.Location = new System.Drawing.Point(12, 276);
            this.lblCaptionHelpFilePath.Name = "lblCaptionHelpFilePath";
            this.lblCaptionHelpFilePath.Size = new System.Drawing.Size(76, 13);
            this.lblCaptionHelpFilePath.TabIndex = 0;
            this.lblCaptionHelpFilePath.Text = "Help File Path:";
            // 
            // lblValueHelpFilePath
            // 
            this.lblValueHelpFilePath.AutoSize = true;
            this.lblValueHelpFilePath.Location = new System.Drawing.Point(102, 276);
            this.lblValueHelpFilePath.Name = "lblValueHelpFilePath";
            this.lblValueHelpFilePath.Size = new System.Drawing.Size(79, 13);
            this.lblValueHelpFilePath.TabIndex = 0;
            this.lblValueHelpFilePath.Text = "<HelpFilePath>";
            // 
            // btnShowControlNames
            // 
            this.btnShowControlNames.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowControlNames.Location = new System.Drawing.Point(453, 304);
            this.btnShowControlNames.Name = "btnShowControlNames";
            this.btnShowControlNames.Size = new System.Drawing.Size(124, 23);
            this.btnShowControlNames.TabIndex = 2;
            this.btnShowControlNames.Text = "&Show Control Names";
            this.btnShowControlNames.UseVisualStyleBackColor = true;
            this.btnShowControlNames.Click += new System.EventHandler(this.BtnShowControlNamesClick);
            // 
            // lblCaptionCaptions
            // 
            this.lblCaptionCaptions.AutoSize = true;
            this.lblCaptionCaptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaptionCaptions.Location = new System.Drawing.Point(12, 9);
            this.lblCaptionCaptions.Name = "lblCaptionCaptions";
            this.lblCaptionCaptions.Size = new System.Drawing.Size(69, 13);
            this.lblCaptionCaptions.TabIndex = 0;
            this.lblCaptionCaptions.Text = "CAPTIONS";
            // 
            // lblValueValues
            // 
            this.lblValueValues.AutoSize = true;
            this.lblValueValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblValueValues.Location = new System.Drawing.Point(102, 9);
            this.lblValueValues.Name = "lblValueValues";
            this.lblValueValues.Size = new System.Drawing.Size(55, 13);
            this.lblValueValues.TabIndex = 0;
            this.lblValueValues.Text = "VALUES";
            // 
            // TestModeDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(719, 339);
            this.Controls.Add(this.btnShowControlNames);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblValueProduct);
            this.Controls.Add(this.lblValueHelpFilePath);
            this.Controls.Add(this.lblValueHelpTopicTitle);
            this.Controls.Add(this.lblValueHelpFilename);
            this.Controls.Add(this.lblValueHelpTopicId);
            this.Controls.Add(this.lblValueDomain);
            this.Controls.Add(this.lblValueCommandType);
            this.Controls.Add(this.lblValueProductMinorVersion);
            this.Controls.Add(this.lblValueProductMajorVersion);
            this.Controls.Add(this.lblCaptionHelpFilePath);
            this.Controls.Add(this.lblCaptionHelpTopicTitle);
            this.Controls.Add(this.lblCaptionHelpFilename);
            this.Controls.Add(this.lblCaptionHelpTopicId);
            this.Controls.Add(this.lblCaptionDomain);
            this.Controls.Add(this.lblCaptionCommandType);
            this.Controls.Add(this.lblCaptionProductMinorVersion);
            this.Controls.Add(this.lblCaptionProductMajorVersion);
            this.Controls.Add(this.lblValueValues);
            this.Controls.Add(this.lblCaptionCaptions);
            this.Controls.Add(this.lblCaptionProduct);
            this.Name = "TestModeDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HelpAbsLayer Test Mode Dialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Controls
        private Label lblCaptionProduct;
        private Label lblValueProduct;
        private Button btnClose;
        private Label lblCaptionProductMajorVersion;
        private Label lblValueProductMajorVersion;
        private Label lblCaptionProductMinorVersion;
        private Label lblValueProductMinorVersion;
        private Label lblCaptionCommandType;
        private Label lblValueCommandType;
        private Label lblCaptionDomain;
        private Label lblValueDomain;
        private Label lblCaptionHelpTopicId;
        private Label lblValueHelpTopicId;
        private Label lblCaptionHelpFilename;
        private Label lblValueHelpFilename;
        private Label lblCaptionHelpTopicTitle;
        private Label lblValueHelpTopicTitle;
        private Label lblCaptionHelpFilePath;
        private Label lblValueHelpFilePath;
        private Button btnShowControlNames;
        private Label lblCaptionCaptions;
        private Label lblValueValues;
        #endregion
    }
}
