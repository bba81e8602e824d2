namespace MSVoiceCommands.Forms
{
    partial class frmMessageBox
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Label lblMessage;
        public System.Windows.Forms.Button btnOK;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMessageBox));
            this.lblMessage = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Calibri", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(20, 21);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(492, 107);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "No Mesage to Show for Now...";
            this.lblMessage.MouseLeave += new System.EventHandler(this.LblMessage_MouseLeave);
            this.lblMessage.MouseHover += new System.EventHandler(this.LblMessage_MouseHover);
            // 
            // btnOK
            // 
            this.btnOK.Font = new System.Drawing.Font("Calibri", 12F);
            this.btnOK.Location = new System.Drawing.Point(211, 148);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(110, 44);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.BtnOK_Click);
            this.btnOK.MouseLeave += new System.EventHandler(this.BtnOK_MouseLeave);
            this.btnOK.MouseHover += new System.EventHandler(this.BtnOK_MouseHover);
            // 
            // frmMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 204);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblMessage);
            this.Font = new System.Drawing.Font("Calibri", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmMessageBox";
            this.Text = "Voice Commands Message";
            this.Load += new System.EventHandler(this.FrmMessageBox_Load);
            this.MouseLeave += new System.EventHandler(this.FrmMessageBox_MouseLeave);
            this.MouseHover += new System.EventHandler(this.FrmMessageBox_MouseHover);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
