namespace CertificateManager
{
    partial class SettingsForm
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
            this.lblDockIp = new System.Windows.Forms.Label();
            this.txtDockIp = new System.Windows.Forms.TextBox();
            this.lblDockUsername = new System.Windows.Forms.Label();
            this.txtDockUsername = new System.Windows.Forms.TextBox();
            this.lblDockPassword = new System.Windows.Forms.Label();
            this.txtDockPassword = new System.Windows.Forms.TextBox();
            this.lblCountryName = new System.Windows.Forms.Label();
            this.txtCountryName = new System.Windows.Forms.TextBox();
            this.lblStateOrProvince = new System.Windows.Forms.Label();
            this.txtStateOrProvince = new System.Windows.Forms.TextBox();
            this.lblLocalityName = new System.Windows.Forms.Label();
            this.txtLocalityName = new System.Windows.Forms.TextBox();
            this.lblOrganizationName = new System.Windows.Forms.Label();
            this.txtOrganizationName = new System.Windows.Forms.TextBox();
            this.lblOrganizationUnit = new System.Windows.Forms.Label();
            this.txtOrganizationUnit = new System.Windows.Forms.TextBox();
            this.lblCertificateServer = new System.Windows.Forms.Label();
            this.txtCertificateServer = new System.Windows.Forms.TextBox();
            this.lblCertificateAttributes = new System.Windows.Forms.Label();
            this.txtCertificateAttributes = new System.Windows.Forms.TextBox();
            this.lblRSAStrength = new System.Windows.Forms.Label();
            this.numRSAStrength = new System.Windows.Forms.NumericUpDown();
            this.lblDaysValid = new System.Windows.Forms.Label();
            this.numDaysValid = new System.Windows.Forms.NumericUpDown();
            this.lblVPNServerAddress = new System.Windows.Forms.Label();
            this.txtVPNServerAddress = new System.Windows.Forms.TextBox();
            this.lblVPNServerPort = new System.Windows.Forms.Label();
            this.numVPNServerPort = new System.Windows.Forms.NumericUpDown();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numRSAStrength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDaysValid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVPNServerPort)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDockIp
            // 
            this.lblDockIp.AutoSize = true;
            this.lblDockIp.Location = new System.Drawing.Point(12, 15);
            this.lblDockIp.Name = "lblDockIp";
            this.lblDockIp.TabIndex = 0;
            this.lblDockIp.Text = "Dock address";
            // 
            // txtDockIp
            // 
            this.txtDockIp.Location = new System.Drawing.Point(150, 12);
            this.txtDockIp.Name = "txtDockIp";
            this.txtDockIp.Size = new System.Drawing.Size(260, 20);
            this.txtDockIp.TabIndex = 1;
            // 
            // lblDockUsername
            // 
            this.lblDockUsername.AutoSize = true;
            this.lblDockUsername.Location = new System.Drawing.Point(12, 41);
            this.lblDockUsername.Name = "lblDockUsername";
            this.lblDockUsername.TabIndex = 2;
            this.lblDockUsername.Text = "Dock user";
            // 
            // txtDockUsername
            // 
            this.txtDockUsername.Location = new System.Drawing.Point(150, 38);
            this.txtDockUsername.Name = "txtDockUsername";
            this.txtDockUsername.Size = new System.Drawing.Size(260, 20);
            this.txtDockUsername.TabIndex = 3;
            // 
            // lblDockPassword
            // 
            this.lblDockPassword.AutoSize = true;
            this.lblDockPassword.Location = new System.Drawing.Point(12, 67);
            this.lblDockPassword.Name = "lblDockPassword";
            this.lblDockPassword.TabIndex = 4;
            this.lblDockPassword.Text = "Dock password";
            // 
            // txtDockPassword
            // 
            this.txtDockPassword.Location = new System.Drawing.Point(150, 64);
            this.txtDockPassword.PasswordChar = '*';
            this.txtDockPassword.Name = "txtDockPassword";
            this.txtDockPassword.Size = new System.Drawing.Size(260, 20);
            this.txtDockPassword.TabIndex = 5;
            // 
            // lblCountryName
            // 
            this.lblCountryName.AutoSize = true;
            this.lblCountryName.Location = new System.Drawing.Point(12, 93);
            this.lblCountryName.Name = "lblCountryName";
            this.lblCountryName.TabIndex = 6;
            this.lblCountryName.Text = "Country";
            // 
            // txtCountryName
            // 
            this.txtCountryName.Location = new System.Drawing.Point(150, 90);
            this.txtCountryName.Name = "txtCountryName";
            this.txtCountryName.Size = new System.Drawing.Size(260, 20);
            this.txtCountryName.TabIndex = 7;
            // 
            // lblStateOrProvince
            // 
            this.lblStateOrProvince.AutoSize = true;
            this.lblStateOrProvince.Location = new System.Drawing.Point(12, 119);
            this.lblStateOrProvince.Name = "lblStateOrProvince";
            this.lblStateOrProvince.TabIndex = 8;
            this.lblStateOrProvince.Text = "State or province";
            // 
            // txtStateOrProvince
            // 
            this.txtStateOrProvince.Location = new System.Drawing.Point(150, 116);
            this.txtStateOrProvince.Name = "txtStateOrProvince";
            this.txtStateOrProvince.Size = new System.Drawing.Size(260, 20);
            this.txtStateOrProvince.TabIndex = 9;
            // 
            // lblLocalityName
            // 
            this.lblLocalityName.AutoSize = true;
            this.lblLocalityName.Location = new System.Drawing.Point(12, 145);
            this.lblLocalityName.Name = "lblLocalityName";
            this.lblLocalityName.TabIndex = 10;
            this.lblLocalityName.Text = "Locality";
            // 
            // txtLocalityName
            // 
            this.txtLocalityName.Location = new System.Drawing.Point(150, 142);
            this.txtLocalityName.Name = "txtLocalityName";
            this.txtLocalityName.Size = new System.Drawing.Size(260, 20);
            this.txtLocalityName.TabIndex = 11;
            // 
            // lblOrganizationName
            // 
            this.lblOrganizationName.AutoSize = true;
            this.lblOrganizationName.Location = new System.Drawing.Point(12, 171);
            this.lblOrganizationName.Name = "lblOrganizationName";
            this.lblOrganizationName.TabIndex = 12;
            this.lblOrganizationName.Text = "Organisation";
            // 
            // txtOrganizationName
            // 
            this.txtOrganizationName.Location = new System.Drawing.Point(150, 168);
            this.txtOrganizationName.Name = "txtOrganizationName";
            this.txtOrganizationName.Size = new System.Drawing.Size(260, 20);
            this.txtOrganizationName.TabIndex = 13;
            // 
            // lblOrganizationUnit
            // 
            this.lblOrganizationUnit.AutoSize = true;
            this.lblOrganizationUnit.Location = new System.Drawing.Point(12, 197);
            this.lblOrganizationUnit.Name = "lblOrganizationUnit";
            this.lblOrganizationUnit.TabIndex = 14;
            this.lblOrganizationUnit.Text = "Organisation unit";
            // 
            // txtOrganizationUnit
            // 
            this.txtOrganizationUnit.Location = new System.Drawing.Point(150, 194);
            this.txtOrganizationUnit.Name = "txtOrganizationUnit";
            this.txtOrganizationUnit.Size = new System.Drawing.Size(260, 20);
            this.txtOrganizationUnit.TabIndex = 15;
            // 
            // lblCertificateServer
            // 
            this.lblCertificateServer.AutoSize = true;
            this.lblCertificateServer.Location = new System.Drawing.Point(12, 223);
            this.lblCertificateServer.Name = "lblCertificateServer";
            this.lblCertificateServer.TabIndex = 16;
            this.lblCertificateServer.Text = "Certificate server";
            // 
            // txtCertificateServer
            // 
            this.txtCertificateServer.Location = new System.Drawing.Point(150, 220);
            this.txtCertificateServer.Name = "txtCertificateServer";
            this.txtCertificateServer.Size = new System.Drawing.Size(260, 20);
            this.txtCertificateServer.TabIndex = 17;
            // 
            // lblCertificateAttributes
            // 
            this.lblCertificateAttributes.AutoSize = true;
            this.lblCertificateAttributes.Location = new System.Drawing.Point(12, 249);
            this.lblCertificateAttributes.Name = "lblCertificateAttributes";
            this.lblCertificateAttributes.TabIndex = 18;
            this.lblCertificateAttributes.Text = "Certificate attributes";
            // 
            // txtCertificateAttributes
            // 
            this.txtCertificateAttributes.Location = new System.Drawing.Point(150, 246);
            this.txtCertificateAttributes.Name = "txtCertificateAttributes";
            this.txtCertificateAttributes.Size = new System.Drawing.Size(260, 20);
            this.txtCertificateAttributes.TabIndex = 19;
            // 
            // lblRSAStrength
            // 
            this.lblRSAStrength.AutoSize = true;
            this.lblRSAStrength.Location = new System.Drawing.Point(12, 275);
            this.lblRSAStrength.Name = "lblRSAStrength";
            this.lblRSAStrength.TabIndex = 20;
            this.lblRSAStrength.Text = "RSA strength";
            // 
            // numRSAStrength
            // 
            this.numRSAStrength.Location = new System.Drawing.Point(150, 272);
            this.numRSAStrength.Maximum = new decimal(new int[] {
            16384,
            0,
            0,
            0});
            this.numRSAStrength.Name = "numRSAStrength";
            this.numRSAStrength.Size = new System.Drawing.Size(260, 20);
            this.numRSAStrength.TabIndex = 21;
            // 
            // lblDaysValid
            // 
            this.lblDaysValid.AutoSize = true;
            this.lblDaysValid.Location = new System.Drawing.Point(12, 301);
            this.lblDaysValid.Name = "lblDaysValid";
            this.lblDaysValid.TabIndex = 22;
            this.lblDaysValid.Text = "Days valid";
            // 
            // numDaysValid
            // 
            this.numDaysValid.Location = new System.Drawing.Point(150, 298);
            this.numDaysValid.Maximum = new decimal(new int[] {
            36500,
            0,
            0,
            0});
            this.numDaysValid.Name = "numDaysValid";
            this.numDaysValid.Size = new System.Drawing.Size(260, 20);
            this.numDaysValid.TabIndex = 23;
            // 
            // lblVPNServerAddress
            // 
            this.lblVPNServerAddress.AutoSize = true;
            this.lblVPNServerAddress.Location = new System.Drawing.Point(12, 327);
            this.lblVPNServerAddress.Name = "lblVPNServerAddress";
            this.lblVPNServerAddress.TabIndex = 24;
            this.lblVPNServerAddress.Text = "VPN server address";
            // 
            // txtVPNServerAddress
            // 
            this.txtVPNServerAddress.Location = new System.Drawing.Point(150, 324);
            this.txtVPNServerAddress.Name = "txtVPNServerAddress";
            this.txtVPNServerAddress.Size = new System.Drawing.Size(260, 20);
            this.txtVPNServerAddress.TabIndex = 25;
            // 
            // lblVPNServerPort
            // 
            this.lblVPNServerPort.AutoSize = true;
            this.lblVPNServerPort.Location = new System.Drawing.Point(12, 353);
            this.lblVPNServerPort.Name = "lblVPNServerPort";
            this.lblVPNServerPort.TabIndex = 26;
            this.lblVPNServerPort.Text = "VPN server port";
            // 
            // numVPNServerPort
            // 
            this.numVPNServerPort.Location = new System.Drawing.Point(150, 350);
            this.numVPNServerPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numVPNServerPort.Name = "numVPNServerPort";
            this.numVPNServerPort.Size = new System.Drawing.Size(260, 20);
            this.numVPNServerPort.TabIndex = 27;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(254, 384);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 28;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(335, 384);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 29;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 419);
            this.Controls.Add(this.lblDockIp);
            this.Controls.Add(this.txtDockIp);
            this.Controls.Add(this.lblDockUsername);
            this.Controls.Add(this.txtDockUsername);
            this.Controls.Add(this.lblDockPassword);
            this.Controls.Add(this.txtDockPassword);
            this.Controls.Add(this.lblCountryName);
            this.Controls.Add(this.txtCountryName);
            this.Controls.Add(this.lblStateOrProvince);
            this.Controls.Add(this.txtStateOrProvince);
            this.Controls.Add(this.lblLocalityName);
            this.Controls.Add(this.txtLocalityName);
            this.Controls.Add(this.lblOrganizationName);
            this.Controls.Add(this.txtOrganizationName);
            this.Controls.Add(this.lblOrganizationUnit);
            this.Controls.Add(this.txtOrganizationUnit);
            this.Controls.Add(this.lblCertificateServer);
            this.Controls.Add(this.txtCertificateServer);
            this.Controls.Add(this.lblCertificateAttributes);
            this.Controls.Add(this.txtCertificateAttributes);
            this.Controls.Add(this.lblRSAStrength);
            this.Controls.Add(this.numRSAStrength);
            this.Controls.Add(this.lblDaysValid);
            this.Controls.Add(this.numDaysValid);
            this.Controls.Add(this.lblVPNServerAddress);
            this.Controls.Add(this.txtVPNServerAddress);
            this.Controls.Add(this.lblVPNServerPort);
            this.Controls.Add(this.numVPNServerPort);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numRSAStrength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDaysValid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVPNServerPort)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblDockIp;
        private System.Windows.Forms.TextBox txtDockIp;
        private System.Windows.Forms.Label lblDockUsername;
        private System.Windows.Forms.TextBox txtDockUsername;
        private System.Windows.Forms.Label lblDockPassword;
        private System.Windows.Forms.TextBox txtDockPassword;
        private System.Windows.Forms.Label lblCountryName;
        private System.Windows.Forms.TextBox txtCountryName;
        private System.Windows.Forms.Label lblStateOrProvince;
        private System.Windows.Forms.TextBox txtStateOrProvince;
        private System.Windows.Forms.Label lblLocalityName;
        private System.Windows.Forms.TextBox txtLocalityName;
        private System.Windows.Forms.Label lblOrganizationName;
        private System.Windows.Forms.TextBox txtOrganizationName;
        private System.Windows.Forms.Label lblOrganizationUnit;
        private System.Windows.Forms.TextBox txtOrganizationUnit;
        private System.Windows.Forms.Label lblCertificateServer;
        private System.Windows.Forms.TextBox txtCertificateServer;
        private System.Windows.Forms.Label lblCertificateAttributes;
        private System.Windows.Forms.TextBox txtCertificateAttributes;
        private System.Windows.Forms.Label lblRSAStrength;
        private System.Windows.Forms.NumericUpDown numRSAStrength;
        private System.Windows.Forms.Label lblDaysValid;
        private System.Windows.Forms.NumericUpDown numDaysValid;
        private System.Windows.Forms.Label lblVPNServerAddress;
        private System.Windows.Forms.TextBox txtVPNServerAddress;
        private System.Windows.Forms.Label lblVPNServerPort;
        private System.Windows.Forms.NumericUpDown numVPNServerPort;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
    }
}
