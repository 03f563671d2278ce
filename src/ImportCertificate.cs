/*
 * Lets the operator pick a certificate file and import it into the local machine's personal store.
 * Browse fills the path box from a file dialog. Import trims the path, loads the certificate with
 * the typed password and adds it to the store, reporting each failure in a message box and
 * stopping there. Close hides this form and opens a new Main window.
 */
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace CertificateManager
{
  /// <summary>
  /// Imports the certificate that the data centre sent back (.cer, or .pfx/.p12 with its
  /// password) into the local machine's personal store.
  /// </summary>
  public class ImportCertificate : System.Windows.Forms.Form
  {
    private System.Windows.Forms.OpenFileDialog OpenCertificateDialog;
    private System.Windows.Forms.Label CertificateFileLabel;
    private System.Windows.Forms.TextBox CertificateFileTxt;
    private System.Windows.Forms.Button BrowseBtn;
    private System.Windows.Forms.Label PasswordLabel;
    private System.Windows.Forms.TextBox PasswordTxt;
    private System.Windows.Forms.Button ImportBtn;
    private System.Windows.Forms.Button CloseBtn;

    private System.ComponentModel.Container components = null;

    public ImportCertificate()
    {
      InitializeComponent();
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.OpenCertificateDialog = new System.Windows.Forms.OpenFileDialog();
      this.CertificateFileLabel = new System.Windows.Forms.Label();
      this.CertificateFileTxt = new System.Windows.Forms.TextBox();
      this.BrowseBtn = new System.Windows.Forms.Button();
      this.PasswordLabel = new System.Windows.Forms.Label();
      this.PasswordTxt = new System.Windows.Forms.TextBox();
      this.ImportBtn = new System.Windows.Forms.Button();
      this.CloseBtn = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // OpenCertificateDialog
      // 
      this.OpenCertificateDialog.Filter = "Certificates (*.cer;*.crt;*.pfx;*.p12)|*.cer;*.crt;*.pfx;*.p12|All files (*.*)|*.*";
      // 
      // CertificateFileLabel
      // 
      this.CertificateFileLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.CertificateFileLabel.Location = new System.Drawing.Point(16, 16);
      this.CertificateFileLabel.Name = "CertificateFileLabel";
      this.CertificateFileLabel.Size = new System.Drawing.Size(136, 16);
      this.CertificateFileLabel.TabIndex = 0;
      this.CertificateFileLabel.Text = "Certificate File";
      // 
      // CertificateFileTxt
      // 
      this.CertificateFileTxt.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.CertificateFileTxt.Location = new System.Drawing.Point(16, 40);
      this.CertificateFileTxt.Name = "CertificateFileTxt";
      this.CertificateFileTxt.Size = new System.Drawing.Size(288, 21);
      this.CertificateFileTxt.TabIndex = 1;
      // 
      // BrowseBtn
      // 
      this.BrowseBtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.BrowseBtn.Location = new System.Drawing.Point(304, 39);
      this.BrowseBtn.Name = "BrowseBtn";
      this.BrowseBtn.Size = new System.Drawing.Size(32, 23);
      this.BrowseBtn.TabIndex = 2;
      this.BrowseBtn.Text = "...";
      this.BrowseBtn.Click += new System.EventHandler(this.BrowseBtn_Click);
      // 
      // PasswordLabel
      // 
      this.PasswordLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.PasswordLabel.Location = new System.Drawing.Point(16, 80);
      this.PasswordLabel.Name = "PasswordLabel";
      this.PasswordLabel.Size = new System.Drawing.Size(136, 16);
      this.PasswordLabel.TabIndex = 3;
      this.PasswordLabel.Text = "Password (.pfx, .p12)";
      // 
      // PasswordTxt
      // 
      this.PasswordTxt.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.PasswordTxt.Location = new System.Drawing.Point(152, 80);
      this.PasswordTxt.Name = "PasswordTxt";
      this.PasswordTxt.PasswordChar = '*';
      this.PasswordTxt.Size = new System.Drawing.Size(184, 21);
      this.PasswordTxt.TabIndex = 4;
      // 
      // ImportBtn
      // 
      this.ImportBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.ImportBtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.ImportBtn.Location = new System.Drawing.Point(168, 128);
      this.ImportBtn.Name = "ImportBtn";
      this.ImportBtn.TabIndex = 5;
      this.ImportBtn.Text = "Import";
      this.ImportBtn.Click += new System.EventHandler(this.ImportBtn_Click);
      // 
      // CloseBtn
      // 
      this.CloseBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.CloseBtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.CloseBtn.Location = new System.Drawing.Point(256, 128);
      this.CloseBtn.Name = "CloseBtn";
      this.CloseBtn.TabIndex = 6;
      this.CloseBtn.Text = "Close";
      this.CloseBtn.Click += new System.EventHandler(this.CloseBtn_Click);
      // 
      // ImportCertificate
      // 
      this.AcceptButton = this.ImportBtn;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(352, 168);
      this.Controls.Add(this.CertificateFileLabel);
      this.Controls.Add(this.CertificateFileTxt);
      this.Controls.Add(this.BrowseBtn);
      this.Controls.Add(this.PasswordLabel);
      this.Controls.Add(this.PasswordTxt);
      this.Controls.Add(this.ImportBtn);
      this.Controls.Add(this.CloseBtn);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.Name = "ImportCertificate";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Import Certificate";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private void BrowseBtn_Click(object sender, System.EventArgs e)
    {
      if (DialogResult.OK == OpenCertificateDialog.ShowDialog(this))
      {
        CertificateFileTxt.Text = OpenCertificateDialog.FileName;
      }
    }

    private void ImportBtn_Click(object sender, System.EventArgs e)
    {
      // A blank or whitespace-only path stops here before any load is tried.
      if (CertificateFileTxt.Text.Trim().Equals(""))
      {
        MessageBox.Show("Please select a certificate file.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return;
      }

      // A .pfx or .p12 brings its private key, which is kept with the machine's keys.
      X509Certificate2 certificate;
      try
      {
        // The path is trimmed but the password is passed exactly as typed; a wrong password or
        // unreadable file throws and is reported below.
        certificate = new X509Certificate2(CertificateFileTxt.Text.Trim(), PasswordTxt.Text, X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
      }
      catch (Exception ex)
      {
        MessageBox.Show("The certificate could not be loaded: " + ex.Message,"Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return;
      }

      X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
      try
      {
        // Adding to the local machine store needs ReadWrite access, and a failure to open or add
        // lands in the catch below.
        store.Open(OpenFlags.ReadWrite);
        store.Add(certificate);
      }
      catch (Exception ex)
      {
        MessageBox.Show("The certificate could not be imported: " + ex.Message,"Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return;
      }
      finally
      {
        // Runs on both paths, including the early return from the catch, so the store is closed
        // either way.
        store.Close();
      }
      MessageBox.Show("The following certificate has been imported into the personal store of the local machine:\n\n"
        + certificate.Subject + "\nThumbprint: " + certificate.Thumbprint, "Certificate Manager");
    }

    private void CloseBtn_Click(object sender, System.EventArgs e)
    {
      // The form is only hidden, not closed, and each click creates another Main window.
      Hide();
      Main mFrm=new Main();
      mFrm.Visible=true;
    }
  }
}
