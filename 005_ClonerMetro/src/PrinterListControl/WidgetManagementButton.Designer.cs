namespace ClonerMetro.PrinterListControl
{
    partial class WidgetManagementButton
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picBox = new System.Windows.Forms.PictureBox();
            this.lb_AppName = new System.Windows.Forms.Label();
            this.lblInstallUninstall = new System.Windows.Forms.Label();
            this.lblUpdate = new System.Windows.Forms.Label();
            this.lblNeedUpdateFW = new System.Windows.Forms.Label();
            this.lblStatusUpdated = new System.Windows.Forms.Label();
            this.chkUpdate = new ClonerMetro.MetroControlManagement.CheckboxMetro();
            this.chkInstallUninstall = new ClonerMetro.MetroControlManagement.CheckboxMetro();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.SuspendLayout();
            // 
            // picBox
            // 
            this.picBox.Location = new System.Drawing.Point(0, 0);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(160, 100);
            this.picBox.TabIndex = 1;
            this.picBox.TabStop = false;
            this.picBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picBox_MouseUp);
            // 
            // lb_AppName
            // 
            this.lb_AppName.AutoEllipsis = true;
            this.lb_AppName.BackColor = System.Drawing.Color.Transparent;
            this.lb_AppName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lb_AppName.ForeColor = System.Drawing.Color.White;
            this.lb_AppName.Location = new System.Drawing.Point(5, 76);
            this.lb_AppName.Name = "lb_AppName";
            this.lb_AppName.Size = new System.Drawing.Size(150, 19);
            this.lb_AppName.TabIndex = 6;
            this.lb_AppName.Text = "[App Name]";
            this.lb_AppName.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picBox_MouseUp);
            // 
            // lblInstallUninstall
            // 
            this.lblInstallUninstall.AutoSize = true;
            this.lblInstallUninstall.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstallUninstall.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblInstallUninstall.Location = new System.Drawing.Point(22, 103);
            this.lblInstallUninstall.Name = "lblInstallUninstall";
            this.lblInstallUninstall.Size = new System.Drawing.Size(62, 17);
            this.lblInstallUninstall.TabIndex = 8;
            this.lblInstallUninstall.Text = "Uninstall";
            // 
            // lblUpdate
            // 
            this.lblUpdate.AutoSize = true;
            this.lblUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpdate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblUpdate.Location = new System.Drawing.Point(22, 123);
            this.lblUpdate.Name = "lblUpdate";
            this.lblUpdate.Size = new System.Drawing.Size(54, 17);
            this.lblUpdate.TabIndex = 10;
            this.lblUpdate.Text = "Update";
            // 
            // lblNeedUpdateFW
            // 
            this.lblNeedUpdateFW.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblNeedUpdateFW.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblNeedUpdateFW.Location = new System.Drawing.Point(-3, 123);
            this.lblNeedUpdateFW.Name = "lblNeedUpdateFW";
            this.lblNeedUpdateFW.Size = new System.Drawing.Size(178, 34);
            this.lblNeedUpdateFW.TabIndex = 11;
            this.lblNeedUpdateFW.Text = "Update Firmware Now";
            this.lblNeedUpdateFW.Visible = false;
            // 
            // lblStatusUpdated
            // 
            this.lblStatusUpdated.AutoEllipsis = true;
            this.lblStatusUpdated.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusUpdated.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusUpdated.ForeColor = System.Drawing.Color.White;
            this.lblStatusUpdated.Location = new System.Drawing.Point(5, 16);
            this.lblStatusUpdated.Name = "lblStatusUpdated";
            this.lblStatusUpdated.Size = new System.Drawing.Size(150, 54);
            this.lblStatusUpdated.TabIndex = 12;
            this.lblStatusUpdated.Text = "Update completed";
            this.lblStatusUpdated.Visible = false;
            // 
            // chkUpdate
            // 
            this.chkUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkUpdate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.chkUpdate.Location = new System.Drawing.Point(0, 121);
            this.chkUpdate.Name = "chkUpdate";
            this.chkUpdate.Size = new System.Drawing.Size(18, 23);
            this.chkUpdate.TabIndex = 13;
            this.chkUpdate.TypeCheckbox = ClonerMetro.MetroControlManagement.CheckboxMetro.TypeCheckBox.Normal;
            this.chkUpdate.UseVisualStyleBackColor = true;
            this.chkUpdate.CheckedChanged += new System.EventHandler(this.chkUpdate_CheckedChanged);
            // 
            // chkInstallUninstall
            // 
            this.chkInstallUninstall.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkInstallUninstall.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.chkInstallUninstall.Location = new System.Drawing.Point(0, 101);
            this.chkInstallUninstall.Name = "chkInstallUninstall";
            this.chkInstallUninstall.Size = new System.Drawing.Size(18, 23);
            this.chkInstallUninstall.TabIndex = 13;
            this.chkInstallUninstall.TypeCheckbox = ClonerMetro.MetroControlManagement.CheckboxMetro.TypeCheckBox.Normal;
            this.chkInstallUninstall.UseVisualStyleBackColor = true;
            this.chkInstallUninstall.CheckedChanged += new System.EventHandler(this.chkInstallUninstall_CheckedChanged);
            // 
            // WidgetManagementButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkUpdate);
            this.Controls.Add(this.chkInstallUninstall);
            this.Controls.Add(this.lblStatusUpdated);
            this.Controls.Add(this.lblUpdate);
            this.Controls.Add(this.lblInstallUninstall);
            this.Controls.Add(this.lb_AppName);
            this.Controls.Add(this.picBox);
            this.Controls.Add(this.lblNeedUpdateFW);
            this.Name = "WidgetManagementButton";
            this.Size = new System.Drawing.Size(190, 158);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picBox;
        private System.Windows.Forms.Label lb_AppName;
        private System.Windows.Forms.Label lblInstallUninstall;
        private System.Windows.Forms.Label lblUpdate;
        private System.Windows.Forms.Label lblNeedUpdateFW;
        private System.Windows.Forms.Label lblStatusUpdated;
        private ClonerMetro.MetroControlManagement.CheckboxMetro chkInstallUninstall;
        private ClonerMetro.MetroControlManagement.CheckboxMetro chkUpdate;
    }
}
