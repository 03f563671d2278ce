namespace CertificateManager
{
    partial class RequestForm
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
            this.btnRequestSignature = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.btnGetCertificate = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRequestSignature
            // 
            this.btnRequestSignature.Location = new System.Drawing.Point(3, 10);
            this.btnRequestSignature.Name = "btnRequestSignature";
            this.btnRequestSignature.Size = new System.Drawing.Size(110, 23);
            this.btnRequestSignature.TabIndex = 0;
            this.btnRequestSignature.Text = "Request signature";
            this.btnRequestSignature.UseVisualStyleBackColor = true;
            this.btnRequestSignature.Click += new System.EventHandler(this.BtnSubmitRequest_Handler);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.richTextBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lblInfo);
            this.splitContainer1.Panel2.Controls.Add(this.btnGetCertificate);
            this.splitContainer1.Panel2.Controls.Add(this.btnRequestSignature);
            this.splitContainer1.Size = new System.Drawing.Size(559, 515);
            this.splitContainer1.SplitterDistance = 475;
            this.splitContainer1.TabIndex = 2;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox1.Location = new System.Drawing.Point(0, 0);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(559, 475);
            this.richTextBox1.TabIndex = 2;
            this.richTextBox1.Text = "";
            // 
            // btnGetCertificate
            // 
            this.btnGetCertificate.Location = new System.Drawing.Point(119, 10);
            this.btnGetCertificate.Name = "btnGetCertificate";
            this.btnGetCertificate.Size = new System.Drawing.Size(122, 23);
            this.btnGetCertificate.TabIndex = 1;
            this.btnGetCertificate.Text = "Retrieve certificate";
            this.btnGetCertificate.UseVisualStyleBackColor = true;
            this.btnGetCertificate.Click += new System.EventHandler(this.BtnRetrieveCertificate_Handler);
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(247, 15);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0, 13);
            this.lblInfo.TabIndex = 2;
            // 
            // RequestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 515);
            this.Controls.Add(this.splitContainer1);
            this.Name = "RequestForm";
            this.Text = "Request signing of certificate";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button btnRequestSignature;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Button btnGetCertificate;
        private System.Windows.Forms.Label lblInfo;
    }
}
