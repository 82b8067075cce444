/*
 * Shows a modal filter dialog with four check boxes, one per device category, and exposes their
 * states as read-only bool properties. InitializeComponent builds the layout. The constructor then
 * widens the group box and the form to fit the widest check box label, and gives the form and its
 * controls fixed accessible names. Select All and Deselect All set all four boxes at once, and OK
 * and Cancel close the dialog through their DialogResult values. The load and closing overrides
 * send dialog start and end accessibility events only when the form is modal.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.Common.PlatformNavigator
{
    /// <summary>
    /// Provides defintion of the dialog to filter the tree.
    /// </summary>
    public class TreeFilter : Form
    {
        private System.ComponentModel.IContainer components;
        private Button m_okButton;
        private Button m_cancelButton;
        private GroupBox m_groupBox1;
        private CheckBox m_devicesInExperiment;
        private CheckBox m_connectedDevices;
        private CheckBox m_measuringDevices;
        private CheckBox m_onlineDevices;
        private Button m_selectAll;
        private Button m_deselectAll;

        /// <summary>
        /// Default CTOR. Call InitializeComponent.
        /// </summary>
        public TreeFilter()
        {
            // This call has to run first, because the sizing below reads the form size and the
            // auto-sized check box widths that it produces.
            InitializeComponent();

            // Width the form needs beyond the group box (borders, margin and the button column),
            // kept so the form can be regrown around the resized box.
            int wd = this.Size.Width - m_groupBox1.Size.Width;
            // The group box is sized to the widest auto-sized check box, so longer localized
            // labels are not clipped; e.g. widths 142, 130, 125, 119 give 142.
            int newwidth = m_onlineDevices.Width;
            if (newwidth < m_devicesInExperiment.Width)
            {
                newwidth = m_devicesInExperiment.Width;
            }
            if (newwidth < m_connectedDevices.Width)
            {
                newwidth = m_connectedDevices.Width;
            }
            if (newwidth < m_measuringDevices.Width)
            {
                newwidth = m_measuringDevices.Width;
            }
            // 40 pixels of padding beyond the widest check box; the height stays at 120 for the
            // four rows of check boxes.
            // E.g. a group box of 182 with a gap of 120 gives a form width of 302; MinimumSize
            // still keeps the form at least 300 by 220.
            this.Size = new System.Drawing.Size(newwidth + 40 + wd, this.Size.Height);
            m_groupBox1.Size = new System.Drawing.Size(newwidth+40, 120);

            // These names replace the designer names after InitializeComponent, so accessibility
            // clients and UI automation see stable identifiers.
            this.Name = "dsDeviceFilterDialog";
            this.AccessibleName = this.Name;

            m_okButton.Name = "dsOK";
            m_okButton.AccessibleName = m_okButton.Name;

            m_cancelButton.Name = "dsCancel";
            m_cancelButton.AccessibleName = m_cancelButton.Name;

            m_devicesInExperiment.Name = "dsExperimentDevices";
            m_devicesInExperiment.AccessibleName = m_devicesInExperiment.Name;

            m_connectedDevices.Name = "dsConnectedDevices";
            m_connectedDevices.AccessibleName = m_connectedDevices.Name;

            m_measuringDevices.Name = "dsMeasuringDevices";
            m_measuringDevices.AccessibleName = m_measuringDevices.Name;

            m_onlineDevices.Name = "dsOnlineDevices";
            m_onlineDevices.AccessibleName = m_onlineDevices.Name;

            m_selectAll.Name = "dsSelectAll";
            m_selectAll.AccessibleName = m_selectAll.Name;

            m_deselectAll.Name = "dsDeselectAll";
            m_deselectAll.AccessibleName = m_deselectAll.Name;
        }

        /// <summary>
        /// Handling click event on OK button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OkButtonClick(Object sender, EventArgs e)
        {
            // ShowDialog returns the button's DialogResult of OK; Close also ends the form when it
            // is shown with Show instead.
            this.Close();
        }

        /// <summary>
        /// Handling click event on Select button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SelectAllClick(Object sender, EventArgs e)
        {
            // Only the check box states change here; the properties below read them whenever they
            // are asked, so nothing else needs updating.
            m_connectedDevices.Checked = true;
            m_devicesInExperiment.Checked = true;
            m_measuringDevices.Checked = true;
            m_onlineDevices.Checked = true;
        }

        /// <summary>
        /// Handling click event on DeSelect button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeselectAllClick(Object sender, EventArgs e)
        {
            // This is the mirror of SelectAllClick; it can leave the filter with no category
            // ticked, and OK still accepts that.
            m_connectedDevices.Checked = false;
            m_devicesInExperiment.Checked = false;
            m_measuringDevices.Checked = false;
            m_onlineDevices.Checked = false;
        }


        /// <summary>
        /// property to handle DeviceInExperiment.
        /// </summary>
        public bool DevicesInExperiment
        {
            // This reads the live check box, so after Cancel it still returns whatever the user
            // ticked. The dialog result is what tells an accepted choice from a cancelled one.
            get { return m_devicesInExperiment.Checked; }
        }

        /// <summary>
        /// property to handle ConnectedDevices.
        /// </summary>
        public bool ConnectedDevices
        {
            get { return m_connectedDevices.Checked; }
        }

        /// <summary>
        /// property to handle MeasuringDevices.
        /// </summary>
        public bool MeasuringDevices
        {
            get { return m_measuringDevices.Checked; }
        }

        /// <summary>
        /// property to handle OnlineDevices.
        /// </summary>
        public bool OnlineDevices
        {
            get { return m_onlineDevices.Checked; }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base call raises the Load event before the start notification is sent.
            base.OnLoad(e);
            // The dialog start and end notifications are raised only when shown with ShowDialog,
            // so that they always come as a pair.
            if (this.Modal)
            {
                AccessibilityNotifyClients(AccessibleEvents.SystemDialogStart, 0, -1);
            }
        }

        /// <summary>
        /// Closing is also reached when a button's DialogResult ends the modal dialog, so this path
        /// covers OK, Cancel and the window's close box alike.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // A close that another handler has already cancelled does not report the dialog as
            // ended.
            if (this.Modal && !e.Cancel)
            {
                AccessibilityNotifyClients(AccessibleEvents.SystemDialogEnd, 0, -1);
            }
            // The base call raises the Closing event for any handlers attached to the form.
            base.OnClosing(e);
        }

        /// <summary>
        /// clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only when components is non-null; the Cancel button has no
            // Click handler to detach.
            if (disposing && (this.components != null))
            {
                m_okButton.Click -= new System.EventHandler(this.OkButtonClick);
                m_selectAll.Click -= new System.EventHandler(this.SelectAllClick);
                m_deselectAll.Click -= new System.EventHandler(this.DeselectAllClick);

                this.components.Dispose();
            }
            // The base form disposes its child controls, which include the buttons, the group box
            // and the check boxes inside it.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the dialog at fixed positions with texts taken from resources; the constructor
        /// replaces the Name values set here. AcceptButton makes Enter trigger OK. The Cancel
        /// button closes a modal form through its DialogResult alone, without a Click handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_onlineDevices = new System.Windows.Forms.CheckBox();
            this.m_devicesInExperiment = new System.Windows.Forms.CheckBox();
            this.m_measuringDevices = new System.Windows.Forms.CheckBox();
            this.m_connectedDevices = new System.Windows.Forms.CheckBox();
            this.m_selectAll = new System.Windows.Forms.Button();
            this.m_deselectAll = new System.Windows.Forms.Button();
            this.m_groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_okButton.Location = new System.Drawing.Point(124, 152);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 5;
            this.m_okButton.Text = Properties.Resources.BN_OK;
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.Location = new System.Drawing.Point(205, 152);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 6;
            this.m_cancelButton.Text = Properties.Resources.BN_CANCEL;
            this.m_cancelButton.UseVisualStyleBackColor = true;
            // 
            // m_groupBox1
            // 
            this.m_groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_groupBox1.Controls.Add(this.m_onlineDevices);
            this.m_groupBox1.Controls.Add(this.m_devicesInExperiment);
            this.m_groupBox1.Controls.Add(this.m_measuringDevices);
            this.m_groupBox1.Controls.Add(this.m_connectedDevices);
            this.m_groupBox1.Location = new System.Drawing.Point(12, 12);
            this.m_groupBox1.Name = "m_groupBox1";
            this.m_groupBox1.Size = new System.Drawing.Size(187, 116);
            this.m_groupBox1.TabIndex = 0;
            this.m_groupBox1.TabStop = false;
            this.m_groupBox1.Text = "Filter";
            // 
            // m_onlineDevices
            // 
            this.m_onlineDevices.AutoSize = true;
            this.m_onlineDevices.Location = new System.Drawing.Point(6, 66);
            this.m_onlineDevices.Name = "m_onlineDevices";
            this.m_onlineDevices.Size = new System.Drawing.Size(142, 17);
            this.m_onlineDevices.TabIndex = 3;
            this.m_onlineDevices.Text = Properties.Resources.LB_Online;
            this.m_onlineDevices.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_onlineDevices.UseVisualStyleBackColor = true;
            // 
            // m_devicesInExperiment
            // 
            this.m_devicesInExperiment.AutoSize = true;
            this.m_devicesInExperiment.Location = new System.Drawing.Point(6, 20);
            this.m_devicesInExperiment.Name = "m_devicesInExperiment";
            this.m_devicesInExperiment.Size = new System.Drawing.Size(130, 17);
            this.m_devicesInExperiment.TabIndex = 1;
            this.m_devicesInExperiment.Text = Properties.Resources.LB_INEXPERIMENT;
            this.m_devicesInExperiment.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_devicesInExperiment.UseVisualStyleBackColor = true;
            // 
            // m_measuringDevices
            // 
            this.m_measuringDevices.AutoSize = true;
            this.m_measuringDevices.Location = new System.Drawing.Point(6, 89);
            this.m_measuringDevices.Name = "m_measuringDevices";
            this.m_measuringDevices.Size = new System.Drawing.Size(125, 17);
            this.m_measuringDevices.TabIndex = 4;
            this.m_measuringDevices.Text = Properties.Resources.LB_MEASUREMENT;
            this.m_measuringDevices.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_measuringDevices.UseVisualStyleBackColor = true;
            // 
            // m_connectedDevices
            // 
            this.m_connectedDevices.AutoSize = true;
            this.m_connectedDevices.Location = new System.Drawing.Point(6, 43);
            this.m_connectedDevices.Name = "m_connectedDevices";
            this.m_connectedDevices.Size = new System.Drawing.Size(119, 17);
            this.m_connectedDevices.TabIndex = 2;
            this.m_connectedDevices.Text = Properties.Resources.LB_CONNECTED;
            this.m_connectedDevices.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_connectedDevices.UseVisualStyleBackColor = true;
            // 
            // m_selectAll
            // 
            this.m_selectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_selectAll.Location = new System.Drawing.Point(208, 20);
            this.m_selectAll.Name = "m_selectAll";
            this.m_selectAll.Size = new System.Drawing.Size(76, 23);
            this.m_selectAll.TabIndex = 7;
            this.m_selectAll.Text = Properties.Resources.BN_SELECTALL;
            this.m_selectAll.UseVisualStyleBackColor = true;
            this.m_selectAll.Click += new System.EventHandler(this.SelectAllClick);
            // 
            // m_deselectAll
            // 
            this.m_deselectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_deselectAll.Location = new System.Drawing.Point(209, 49);
            this.m_deselectAll.Name = "m_deselectAll";
            this.m_deselectAll.Size = new System.Drawing.Size(75, 23);
            this.m_deselectAll.TabIndex = 8;
            this.m_deselectAll.Text = Properties.Resources.BN_DESELECTALL;
            this.m_deselectAll.UseVisualStyleBackColor = true;
            this.m_deselectAll.Click += new System.EventHandler(this.DeselectAllClick);
            // 
            // TreeFilter
            // 

            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 187);
            this.Controls.Add(this.m_deselectAll);
            this.Controls.Add(this.m_selectAll);
            this.Controls.Add(this.m_groupBox1);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_okButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 220);
            this.Name = "TreeFilter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Filter";
            this.TopMost = true;
            this.m_groupBox1.ResumeLayout(false);
            this.m_groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
