namespace MSVoiceCommands.Forms
{
    partial class FrmMessageBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer m_Components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (m_Components != null))
            {
                m_Components.Dispose();
            }
            if (disposing)
            {
                timer.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMessageBox));

            this.lblMessage = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Font = new System.Drawing.Font("Calibri", 12F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(20, 21);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(492, 107);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "No Mesage to Show for Now...";
            this.lblMessage.MouseLeave += new System.EventHandler(this.LblMessage_MouseLeave);
            this.lblMessage.MouseHover += new System.EventHandler(this.LblMessage_MouseHover);
            // 
            // btnOk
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
            // FrmMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 204);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblMessage);
            this.Font = new System.Drawing.Font("Calibri", 10.2F, 
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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

        public System.Windows.Forms.Label lblMessage;
        public System.Windows.Forms.Button btnOK;
    }
}
