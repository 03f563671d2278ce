namespace CertificateManager
{
    partial class MainInterface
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
            this.flowLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCommissionDock = new System.Windows.Forms.Button();
            this.btnViewStatus = new System.Windows.Forms.Button();
            this.flowLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayout
            // 
            this.flowLayout.Controls.Add(this.btnCommissionDock);
            this.flowLayout.Controls.Add(this.btnViewStatus);
            this.flowLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayout.Location = new System.Drawing.Point(0, 0);
            this.flowLayout.Name = "flowLayout";
            this.flowLayout.Size = new System.Drawing.Size(458, 551);
            this.flowLayout.TabIndex = 1;
            // 
            // btnCommissionDock
            // 
            this.btnCommissionDock.Location = new System.Drawing.Point(3, 3);
            this.btnCommissionDock.Name = "btnCommissionDock";
            this.btnCommissionDock.Size = new System.Drawing.Size(226, 186);
            this.btnCommissionDock.TabIndex = 0;
            this.btnCommissionDock.Text = "Commission Docking Station";
            this.btnCommissionDock.UseVisualStyleBackColor = true;
            this.btnCommissionDock.Click += new System.EventHandler(this.btnCommissionDock_Click);
            // 
            // btnViewStatus
            // 
            this.btnViewStatus.Location = new System.Drawing.Point(235, 3);
            this.btnViewStatus.Name = "btnViewStatus";
            this.btnViewStatus.Size = new System.Drawing.Size(220, 186);
            this.btnViewStatus.TabIndex = 1;
            this.btnViewStatus.Text = "View results";
            this.btnViewStatus.UseVisualStyleBackColor = true;
            // 
            // MainInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayout);
            this.Name = "MainInterface";
            this.Size = new System.Drawing.Size(458, 551);
            this.flowLayout.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayout;
        private System.Windows.Forms.Button btnCommissionDock;
        private System.Windows.Forms.Button btnViewStatus;
    }
}
