/*
 * Runs a two-page wizard that creates a private key and a certificate signing request. The first
 * page takes a name, an output folder and a PEM passphrase; the second takes the
 * distinguished-name fields. On Finish it writes an OpenSSL request config and runs openssl twice,
 * first genrsa for the key and then req for the CSR. It then runs pvk.exe to convert the PEM key
 * to a .pvk file. Next must succeed before Finish, because Next copies the name into CertName,
 * which Finish then reads.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;

namespace CertificateManager
{
    /// <summary>
    /// Both pages sit in the same area of the form. CertificateManagerPnl is the first page and
    /// CertificateInfo the second, and Next and Back show one page while hiding the other.
    /// </summary>
    public class CertificateManager : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stays null until NextBtn_Click passes validation, then holds the first-page name. Finish
        /// uses it to name the .csr file and to build the PrivateKeyData from which the key file
        /// names come.
        /// </summary>
        internal string CertName = null;
        /// <summary>
        /// Used once, with pvk.exe's main window handle, to move keyboard focus to that program
        /// while it prompts for passwords.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetFocus")]
        public static extern Int32 SetFocus(int hwnd);

        /// <summary>
        /// Shared by both browse handlers. Each handler clears SelectedPath before showing the
        /// dialog, so it never opens at the last choice.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog BrowseFolderDialog;
        private MenuItem menuItem1;
        private MenuItem CertificateMenuItem;
        private MenuItem ImportMenuItem;
        private MenuItem CloseMenuItem;
        private MenuItem ExitMenuItem;

    private System.Windows.Forms.Button FinishBtn;
    private System.Windows.Forms.Button CancelBtn;
    private System.Windows.Forms.Button NextBtn;
    private System.Windows.Forms.Button BackBtn;
    private System.Windows.Forms.GroupBox CertificateInfo;
    private System.Windows.Forms.TextBox EmailAddressTxt;
    private System.Windows.Forms.TextBox CommonNameTxt;
    private System.Windows.Forms.TextBox OrganizationalUnitTxt;
    private System.Windows.Forms.TextBox OrganizationTxt;
    private System.Windows.Forms.TextBox LocalityTxt;
    private System.Windows.Forms.TextBox StateTxt;
    private System.Windows.Forms.TextBox CountryCodeTxt;
    private System.Windows.Forms.Label EmailAddressLabel;
    private System.Windows.Forms.Label CommonNameLabel;
    private System.Windows.Forms.Label OrganizationalUnitLabel;
    private System.Windows.Forms.Label OrganizationLabel;
    private System.Windows.Forms.Label LocalityLabel;
    private System.Windows.Forms.Label StateLabel;
    private System.Windows.Forms.Label CountryCodeLabel;
        private System.Windows.Forms.Panel CertificateManagerPnl;
    private System.Windows.Forms.Label lbl;
    private System.Windows.Forms.PictureBox pictureBox1;
    private System.Windows.Forms.Button OutputLocationBtn;
    private System.Windows.Forms.TextBox PassPhraseConfirmTxt;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox PassPhraseTxt;
    private System.Windows.Forms.Label PassphraseLabel;
    private System.Windows.Forms.TextBox OutPutLocationTxt;
        private System.Windows.Forms.TextBox CertificateNameTxt;
    private System.Windows.Forms.Label LocationLabel;
    private System.Windows.Forms.Label NameLabel;
        private MainMenu CertMenu;
    private GroupBox groupBox1;

    /// <summary>
    /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public CertificateManager()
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

  /// <summary>
  /// Lays out both pages. CertificateInfo starts hidden, and CountryCodeTxt is limited to 2
  /// characters. NextBtn is the initial AcceptButton and CancelBtn is the CancelButton. The browse
  /// button is wired to OutputLocationBtn_Click_1, and the form's Closed event is wired to
  /// CloseMenuItem_Click.
  /// </summary>
  private void InitializeComponent()
  {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (CertificateManager));
            this.BrowseFolderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.CertMenu = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.CertificateMenuItem = new System.Windows.Forms.MenuItem();
            this.ImportMenuItem = new System.Windows.Forms.MenuItem();
            this.CloseMenuItem = new System.Windows.Forms.MenuItem();
            this.ExitMenuItem = new System.Windows.Forms.MenuItem();
            this.FinishBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.NextBtn = new System.Windows.Forms.Button();
            this.BackBtn = new System.Windows.Forms.Button();
            this.CertificateInfo = new System.Windows.Forms.GroupBox();
            this.EmailAddressTxt = new System.Windows.Forms.TextBox();
            this.CommonNameTxt = new System.Windows.Forms.TextBox();
            this.OrganizationalUnitTxt = new System.Windows.Forms.TextBox();
            this.OrganizationTxt = new System.Windows.Forms.TextBox();
            this.LocalityTxt = new System.Windows.Forms.TextBox();
            this.StateTxt = new System.Windows.Forms.TextBox();
            this.CountryCodeTxt = new System.Windows.Forms.TextBox();
            this.EmailAddressLabel = new System.Windows.Forms.Label();
            this.CommonNameLabel = new System.Windows.Forms.Label();
            this.OrganizationalUnitLabel = new System.Windows.Forms.Label();
            this.OrganizationLabel = new System.Windows.Forms.Label();
            this.LocalityLabel = new System.Windows.Forms.Label();
            this.StateLabel = new System.Windows.Forms.Label();
            this.CountryCodeLabel = new System.Windows.Forms.Label();
            this.CertificateManagerPnl = new System.Windows.Forms.Panel();
            this.lbl = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.OutputLocationBtn = new System.Windows.Forms.Button();
            this.PassPhraseConfirmTxt = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.PassPhraseTxt = new System.Windows.Forms.TextBox();
            this.PassphraseLabel = new System.Windows.Forms.Label();
            this.OutPutLocationTxt = new System.Windows.Forms.TextBox();
            this.CertificateNameTxt = new System.Windows.Forms.TextBox();
            this.LocationLabel = new System.Windows.Forms.Label();
            this.NameLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.CertificateInfo.SuspendLayout();
            this.CertificateManagerPnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // CertMenu
            // 
            this.CertMenu.MenuItems.AddRange(new MenuItem[] {
                                                                this.menuItem1,
                                                                this.ExitMenuItem});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new MenuItem[] {
                                                                 this.CertificateMenuItem,
                                                                 this.ImportMenuItem,
                                                                 this.CloseMenuItem});
            this.menuItem1.Text = "File";
            // 
            // CertificateMenuItem
            // 
            this.CertificateMenuItem.Index = 0;
            this.CertificateMenuItem.Text = "Create Certificate";
            // 
            // ImportMenuItem
            // 
            this.ImportMenuItem.Index = 1;
            this.ImportMenuItem.Text = "Import Certificate";
            this.ImportMenuItem.Click += new System.EventHandler(this.ImportMenuItem_Click);
            // 
            // CloseMenuItem
            // 
            this.CloseMenuItem.Index = 2;
            this.CloseMenuItem.Text = "Close";
            this.CloseMenuItem.Click += new System.EventHandler(this.CloseMenuItem_Click);
            // 
            // ExitMenuItem
            // 
            this.ExitMenuItem.Index = 1;
            this.ExitMenuItem.Text = "Exit";
            this.ExitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
            // 
            // FinishBtn
            // 
            this.FinishBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FinishBtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FinishBtn.Location = new System.Drawing.Point(200, 344);
            this.FinishBtn.Name = "FinishBtn";
            this.FinishBtn.TabIndex = 12;
            this.FinishBtn.Text = "Finish";
            this.FinishBtn.Click += new System.EventHandler(this.FinishBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CancelBtn.Location = new System.Drawing.Point(296, 344);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.TabIndex = 13;
            this.CancelBtn.Text = "Cancel";
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // NextBtn
            // 
            this.NextBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.NextBtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.NextBtn.Location = new System.Drawing.Point(96, 344);
            this.NextBtn.Name = "NextBtn";
            this.NextBtn.TabIndex = 4;
            this.NextBtn.Text = "Next >";
            this.NextBtn.Click += new System.EventHandler(this.NextBtn_Click);
            // 
            // BackBtn
            // 
            this.BackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BackBtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.BackBtn.Location = new System.Drawing.Point(16, 344);
            this.BackBtn.Name = "BackBtn";
            this.BackBtn.TabIndex = 14;
            this.BackBtn.Text = "< Back";
            this.BackBtn.Click += new System.EventHandler(this.BackBtn_Click);
            // 
            // CertificateInfo
            // 
            this.CertificateInfo.Controls.Add(this.EmailAddressTxt);
            this.CertificateInfo.Controls.Add(this.CommonNameTxt);
            this.CertificateInfo.Controls.Add(this.OrganizationalUnitTxt);
            this.CertificateInfo.Controls.Add(this.OrganizationTxt);
            this.CertificateInfo.Controls.Add(this.LocalityTxt);
            this.CertificateInfo.Controls.Add(this.StateTxt);
            this.CertificateInfo.Controls.Add(this.CountryCodeTxt);
            this.CertificateInfo.Controls.Add(this.EmailAddressLabel);
            this.CertificateInfo.Controls.Add(this.CommonNameLabel);
            this.CertificateInfo.Controls.Add(this.OrganizationalUnitLabel);
            this.CertificateInfo.Controls.Add(this.OrganizationLabel);
            this.CertificateInfo.Controls.Add(this.LocalityLabel);
            this.CertificateInfo.Controls.Add(this.StateLabel);
            this.CertificateInfo.Controls.Add(this.CountryCodeLabel);
            this.CertificateInfo.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CertificateInfo.Location = new System.Drawing.Point(16, 8);
            this.CertificateInfo.Name = "CertificateInfo";
            this.CertificateInfo.Size = new System.Drawing.Size(376, 304);
            this.CertificateInfo.TabIndex = 13;
            this.CertificateInfo.TabStop = false;
            this.CertificateInfo.Text = "Certificate Information";
            this.CertificateInfo.Visible = false;
            // 
            // EmailAddressTxt
            // 
            this.EmailAddressTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.EmailAddressTxt.Location = new System.Drawing.Point(184, 264);
            this.EmailAddressTxt.Name = "EmailAddressTxt";
            this.EmailAddressTxt.Size = new System.Drawing.Size(176, 20);
            this.EmailAddressTxt.TabIndex = 11;
            this.EmailAddressTxt.Text = "";
            // 
            // CommonNameTxt
            // 
            this.CommonNameTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CommonNameTxt.Location = new System.Drawing.Point(184, 224);
            this.CommonNameTxt.Name = "CommonNameTxt";
            this.CommonNameTxt.Size = new System.Drawing.Size(176, 20);
            this.CommonNameTxt.TabIndex = 10;
            this.CommonNameTxt.Text = "";
            // 
            // OrganizationalUnitTxt
            // 
            this.OrganizationalUnitTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OrganizationalUnitTxt.Location = new System.Drawing.Point(184, 184);
            this.OrganizationalUnitTxt.Name = "OrganizationalUnitTxt";
            this.OrganizationalUnitTxt.Size = new System.Drawing.Size(176, 20);
            this.OrganizationalUnitTxt.TabIndex = 9;
            this.OrganizationalUnitTxt.Text = "";
            // 
            // OrganizationTxt
            // 
            this.OrganizationTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OrganizationTxt.Location = new System.Drawing.Point(184, 144);
            this.OrganizationTxt.Name = "OrganizationTxt";
            this.OrganizationTxt.Size = new System.Drawing.Size(176, 20);
            this.OrganizationTxt.TabIndex = 8;
            this.OrganizationTxt.Text = "";
            // 
            // LocalityTxt
            // 
            this.LocalityTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LocalityTxt.Location = new System.Drawing.Point(184, 104);
            this.LocalityTxt.Name = "LocalityTxt";
            this.LocalityTxt.Size = new System.Drawing.Size(176, 20);
            this.LocalityTxt.TabIndex = 7;
            this.LocalityTxt.Text = "";
            // 
            // StateTxt
            // 
            this.StateTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.StateTxt.Location = new System.Drawing.Point(184, 64);
            this.StateTxt.Name = "StateTxt";
            this.StateTxt.Size = new System.Drawing.Size(176, 20);
            this.StateTxt.TabIndex = 6;
            this.StateTxt.Text = "";
            // 
            // CountryCodeTxt
            // 
            this.CountryCodeTxt.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CountryCodeTxt.Location = new System.Drawing.Point(184, 24);
            this.CountryCodeTxt.MaxLength = 2;
            this.CountryCodeTxt.Name = "CountryCodeTxt";
            this.CountryCodeTxt.Size = new System.Drawing.Size(176, 20);
            this.CountryCodeTxt.TabIndex = 5;
            this.CountryCodeTxt.Text = "";
            // 
            // EmailAddressLabel
            // 
            this.EmailAddressLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.EmailAddressLabel.Location = new System.Drawing.Point(8, 264);
            this.EmailAddressLabel.Name = "EmailAddressLabel";
            this.EmailAddressLabel.TabIndex = 6;
            this.EmailAddressLabel.Text = "Email Address:";
            // 
            // CommonNameLabel
            // 
            this.CommonNameLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CommonNameLabel.Location = new System.Drawing.Point(8, 224);
            this.CommonNameLabel.Name = "CommonNameLabel";
            this.CommonNameLabel.TabIndex = 5;
            this.CommonNameLabel.Text = "Common Name:";
            // 
            // OrganizationalUnitLabel
            // 
            this.OrganizationalUnitLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OrganizationalUnitLabel.Location = new System.Drawing.Point(8, 184);
            this.OrganizationalUnitLabel.Name = "OrganizationalUnitLabel";
            this.OrganizationalUnitLabel.Size = new System.Drawing.Size(160, 24);
            this.OrganizationalUnitLabel.TabIndex = 4;
            this.OrganizationalUnitLabel.Text = "Organization Unit:";
            // 
            // OrganizationLabel
            // 
            this.OrganizationLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OrganizationLabel.Location = new System.Drawing.Point(8, 144);
            this.OrganizationLabel.Name = "OrganizationLabel";
            this.OrganizationLabel.Size = new System.Drawing.Size(128, 23);
            this.OrganizationLabel.TabIndex = 3;
            this.OrganizationLabel.Text = "Orgnaization Name:";
            // 
            // LocalityLabel
            // 
            this.LocalityLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LocalityLabel.Location = new System.Drawing.Point(8, 104);
            this.LocalityLabel.Name = "LocalityLabel";
            this.LocalityLabel.TabIndex = 2;
            this.LocalityLabel.Text = "Locality:";
            // 
            // StateLabel
            // 
            this.StateLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.StateLabel.Location = new System.Drawing.Point(8, 64);
            this.StateLabel.Name = "StateLabel";
            this.StateLabel.Size = new System.Drawing.Size(128, 23);
            this.StateLabel.TabIndex = 1;
            this.StateLabel.Text = "State:";
            // 
            // CountryCodeLabel
            // 
            this.CountryCodeLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CountryCodeLabel.Location = new System.Drawing.Point(8, 22);
            this.CountryCodeLabel.Name = "CountryCodeLabel";
            this.CountryCodeLabel.Size = new System.Drawing.Size(184, 26);
            this.CountryCodeLabel.TabIndex = 0;
            this.CountryCodeLabel.Text = "Country Code (2 Letter Code) [AU]:";
            // 
            // CertificateManagerPnl
            // 
            this.CertificateManagerPnl.Controls.Add(this.lbl);
            this.CertificateManagerPnl.Controls.Add(this.pictureBox1);
            this.CertificateManagerPnl.Controls.Add(this.OutputLocationBtn);
            this.CertificateManagerPnl.Controls.Add(this.PassPhraseConfirmTxt);
            this.CertificateManagerPnl.Controls.Add(this.label1);
            this.CertificateManagerPnl.Controls.Add(this.PassPhraseTxt);
            this.CertificateManagerPnl.Controls.Add(this.PassphraseLabel);
            this.CertificateManagerPnl.Controls.Add(this.OutPutLocationTxt);
            this.CertificateManagerPnl.Controls.Add(this.CertificateNameTxt);
            this.CertificateManagerPnl.Controls.Add(this.LocationLabel);
            this.CertificateManagerPnl.Controls.Add(this.NameLabel);
            this.CertificateManagerPnl.Location = new System.Drawing.Point(8, 16);
            this.CertificateManagerPnl.Name = "CertificateManagerPnl";
            this.CertificateManagerPnl.Size = new System.Drawing.Size(336, 304);
            this.CertificateManagerPnl.TabIndex = 15;
            this.CertificateManagerPnl.Paint += new System.Windows.Forms.PaintEventHandler(this.CertificateManagerPnl_Paint);
            // 
            // lbl
            // 
            this.lbl.BackColor = System.Drawing.SystemColors.Control;
            this.lbl.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lbl.ForeColor = System.Drawing.Color.DarkSlateGray;
            this.lbl.Location = new System.Drawing.Point(88, 24);
            this.lbl.Name = "lbl";
            this.lbl.Size = new System.Drawing.Size(152, 16);
            this.lbl.TabIndex = 11;
            this.lbl.Text = "Certificate Manager";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            this.pictureBox1.TabIndex = 10;
            this.pictureBox1.TabStop = false;
            // 
            // OutputLocationBtn
            // 
            this.OutputLocationBtn.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OutputLocationBtn.Image = ((System.Drawing.Image)(resources.GetObject("OutputLocationBtn.Image")));
            this.OutputLocationBtn.Location = new System.Drawing.Point(304, 152);
            this.OutputLocationBtn.Name = "OutputLocationBtn";
            this.OutputLocationBtn.Size = new System.Drawing.Size(24, 24);
            this.OutputLocationBtn.TabIndex = 1;
            this.OutputLocationBtn.Click += new System.EventHandler(this.OutputLocationBtn_Click_1);
            // 
            // PassPhraseConfirmTxt
            // 
            this.PassPhraseConfirmTxt.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.PassPhraseConfirmTxt.Location = new System.Drawing.Point(152, 240);
            this.PassPhraseConfirmTxt.Name = "PassPhraseConfirmTxt";
            this.PassPhraseConfirmTxt.PasswordChar = '*';
            this.PassPhraseConfirmTxt.Size = new System.Drawing.Size(168, 21);
            this.PassPhraseConfirmTxt.TabIndex = 3;
            this.PassPhraseConfirmTxt.Text = "";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(16, 240);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 23);
            this.label1.TabIndex = 9;
            this.label1.Text = "Re-type PEM Password";
            // 
            // PassPhraseTxt
            // 
            this.PassPhraseTxt.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.PassPhraseTxt.Location = new System.Drawing.Point(152, 200);
            this.PassPhraseTxt.Name = "PassPhraseTxt";
            this.PassPhraseTxt.PasswordChar = '*';
            this.PassPhraseTxt.Size = new System.Drawing.Size(168, 21);
            this.PassPhraseTxt.TabIndex = 2;
            this.PassPhraseTxt.Text = "";
            // 
            // PassphraseLabel
            // 
            this.PassphraseLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.PassphraseLabel.Location = new System.Drawing.Point(16, 200);
            this.PassphraseLabel.Name = "PassphraseLabel";
            this.PassphraseLabel.Size = new System.Drawing.Size(112, 16);
            this.PassphraseLabel.TabIndex = 7;
            this.PassphraseLabel.Text = "PEM Password";
            // 
            // OutPutLocationTxt
            // 
            this.OutPutLocationTxt.BackColor = System.Drawing.SystemColors.Control;
            this.OutPutLocationTxt.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.OutPutLocationTxt.ForeColor = System.Drawing.Color.DimGray;
            this.OutPutLocationTxt.Location = new System.Drawing.Point(16, 152);
            this.OutPutLocationTxt.Name = "OutPutLocationTxt";
            this.OutPutLocationTxt.ReadOnly = true;
            this.OutPutLocationTxt.Size = new System.Drawing.Size(288, 21);
            this.OutPutLocationTxt.TabIndex = 6;
            this.OutPutLocationTxt.TabStop = false;
            this.OutPutLocationTxt.Text = "";
            // 
            // CertificateNameTxt
            // 
            this.CertificateNameTxt.BackColor = System.Drawing.SystemColors.Window;
            this.CertificateNameTxt.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.CertificateNameTxt.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.CertificateNameTxt.Location = new System.Drawing.Point(16, 88);
            this.CertificateNameTxt.Name = "CertificateNameTxt";
            this.CertificateNameTxt.Size = new System.Drawing.Size(288, 21);
            this.CertificateNameTxt.TabIndex = 0;
            this.CertificateNameTxt.Text = "";
            // 
            // LocationLabel
            // 
            this.LocationLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LocationLabel.Location = new System.Drawing.Point(16, 128);
            this.LocationLabel.Name = "LocationLabel";
            this.LocationLabel.Size = new System.Drawing.Size(104, 14);
            this.LocationLabel.TabIndex = 4;
            this.LocationLabel.Text = "Output Location";
            // 
            // NameLabel
            // 
            this.NameLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.NameLabel.Location = new System.Drawing.Point(16, 64);
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.Size = new System.Drawing.Size(104, 16);
            this.NameLabel.TabIndex = 3;
            this.NameLabel.Text = "Certificate Name";
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(16, 320);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(352, 4);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            // 
            // CertificateManager
            // 
            this.AcceptButton = this.NextBtn;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.CancelBtn;
            this.ClientSize = new System.Drawing.Size(408, 379);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.FinishBtn);
            this.Controls.Add(this.CancelBtn);
            this.Controls.Add(this.NextBtn);
            this.Controls.Add(this.BackBtn);
            this.Controls.Add(this.CertificateManagerPnl);
            this.Controls.Add(this.CertificateInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.CertMenu;
            this.Name = "CertificateManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Certificate Manager";
            this.Load += new System.EventHandler(this.CertificateManager_Load);
            this.Closed += new System.EventHandler(this.CloseMenuItem_Click);
            this.CertificateInfo.ResumeLayout(false);
            this.CertificateManagerPnl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

  /// <summary>
  /// Starts on the first page with the machine name filled in as the default certificate name. Back
  /// and Finish are disabled until Next succeeds.
  /// </summary>
  private void CertificateManager_Load(object sender, System.EventArgs e)
  {
    CertificateNameTxt.Text = SystemInformation.ComputerName;
    BackBtn.Enabled = false;
    FinishBtn.Enabled = false;
    CertificateNameTxt.Focus();
  }

    /// <summary>
    /// Leaves the first page only when ValidatePVKInfo passes; otherwise that method has already
    /// shown an error and nothing changes.
    /// </summary>
    private void NextBtn_Click(object sender, System.EventArgs e)
    {
      if (ValidatePVKInfo() == false) 
        return;

      MessageBox.Show("Please remember your PEM pass-phrase.", "Certificate Manager");
      CertificateManagerPnl.Hide();
      CertificateInfo.Show();
      BackBtn.Enabled = true;
      FinishBtn.Enabled = true;
      // Captured only after validation, so Finish reads the name as it was when Next was clicked,
      // even if the text box changes later.
      CertName=CertificateNameTxt.Text;
      NextBtn.Enabled = false;
      CountryCodeTxt.Focus();
      // Makes Enter trigger Finish on the second page; BackBtn_Click sets it back to Next.
      AcceptButton = FinishBtn;
    }

    /// <summary>
    /// Returns to the first page and makes Next the Enter-key button again.
    /// </summary>
    private void BackBtn_Click(object sender, System.EventArgs e)
    {
      CertificateInfo.Hide();
      CertificateManagerPnl.Show();
      NextBtn.Enabled = true;
      BackBtn.Enabled = false;
      CertificateNameTxt.Focus();
      AcceptButton = NextBtn;
    }

    /// <summary>
    /// Checks fields in order and stops at the first failure with its own message. The passphrase
    /// is trimmed before it is compared with the untrimmed confirmation, so "abcdef " with
    /// confirmation "abcdef" counts as a match. The length test also uses the trimmed value, so
    /// "abc   " has length 3 and is rejected.
    /// </summary>
    private bool ValidatePVKInfo()
    {
      if (CertificateNameTxt.Text.Trim().Equals("")) 
      {
        MessageBox.Show("Please enter a certificate name.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
      if (OutPutLocationTxt.Text.Trim().Equals("")) 
      {
        MessageBox.Show("Please select an output folder for the files.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
			if ( PassPhraseTxt.Text.Trim().Equals("")) 
      {
				MessageBox.Show("Please enter password.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			if ( PassPhraseConfirmTxt.Text.Trim().Equals("")) 
      {
				MessageBox.Show("Retype the password.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
      if (!PassPhraseTxt.Text.Trim().Equals(PassPhraseConfirmTxt.Text)) 
      {
        MessageBox.Show("The entered passwords do not match. Please retype the passwords.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
      if (PassPhraseTxt.Text.Trim().Length < 6) 
      {
        MessageBox.Show("The password should be at least 6 characters.  Please retype the password.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Has the same body as OutputLocationBtn_Click_1; the designer wires the browse button to the
    /// _1 variant. The output box is read-only, so this dialog is how it gets a value.
    /// </summary>
    private void OutputLocationBtn_Click(object sender, System.EventArgs e)
    {
      BrowseFolderDialog.ShowNewFolderButton = true;
      BrowseFolderDialog.SelectedPath = "";
      if (DialogResult.OK == BrowseFolderDialog.ShowDialog(this))
      {
        OutPutLocationTxt.Text = BrowseFolderDialog.SelectedPath;
      }
    }

    /// <summary>
    /// Checks the second-page fields in screen order, comparing each with "" without trimming, so a
    /// single space passes. The email address is checked last, and that check is the only one that
    /// looks at content.
    /// </summary>
    private bool ValidateCertificateInfo()
    {
      if (CountryCodeTxt.Text.Equals(""))
      {
        MessageBox.Show("Please enter a two letter country code.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }

      if (StateTxt.Text.Equals(""))
      {
        MessageBox.Show("Please enter the state or province name.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
      if (LocalityTxt.Text.Equals(""))
      {
        MessageBox.Show("Please enter a locality name","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }

      if (OrganizationTxt.Text.Equals(""))
      {
        MessageBox.Show("Please enter an organization name.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
      if (OrganizationalUnitTxt.Text.Equals(""))
      {
        MessageBox.Show("Please enter an organization unit name.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
      if (CommonNameTxt.Text.Equals(""))
      {
        MessageBox.Show("Please enter a common name.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
      if (EmailAddressTxt.Text.Equals(""))
      {
        MessageBox.Show("Please enter a valid email address.","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        return false;
      }
      else
      {
        // Reached when "@" is missing or no "." follows it; the inner check then fails, so such an
        // address is rejected. Other addresses pass with no further check.
        if (EmailAddressTxt.Text.IndexOf("@")==-1 || EmailAddressTxt.Text.LastIndexOf(".") < EmailAddressTxt.Text.IndexOf("@"))
        {
          try
          {
						if ( EmailAddressTxt.Text.IndexOf("@") != -1 && EmailAddressTxt.Text.IndexOf(".") > EmailAddressTxt.Text.IndexOf("@")  )
							return true;

						MessageBox.Show("Please enter a valid email address. For example: xyz@yahoo.com","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return false;

          }
          catch
          {
            MessageBox.Show("Please enter a valid email address. For example: xyz@yahoo.com","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
            return false;
          }
        }
        else
          return true;
      }
    }

    /// <summary>
    /// Runs the whole generation sequence synchronously on the UI thread. Back and Cancel are
    /// disabled while openssl runs and re-enabled before pvk.exe starts.
    /// </summary>
    private void FinishBtn_Click(object sender, EventArgs e)
    {
      if (ValidateCertificateInfo() == false) 
        return;

      Cursor = Cursors.WaitCursor;
      Cursor.Show();
      BackBtn.Enabled = false;
      CancelBtn.Enabled = false;

      // Get certificate output location
      string certificateOutputLocation=null;
      // Ensures exactly one trailing directory separator so file names can be appended directly:
      // "C:\Keys" becomes "C:\Keys\", while "C:\" stays as is.
      if (OutPutLocationTxt.Text.EndsWith(Path.DirectorySeparatorChar.ToString()))
      {
        certificateOutputLocation = OutPutLocationTxt.Text;
      }
      else
      {
        certificateOutputLocation = OutPutLocationTxt.Text + Path.DirectorySeparatorChar;
      }

      // Store cert info in objects
      PrivateKeyData certPVK = new PrivateKeyData(CertName, PassPhraseTxt.Text);
      // The field values go into the config file as typed, one per line, after the key names.
      CSRData certCSR =  new CSRData(CountryCodeTxt.Text, StateTxt.Text, LocalityTxt.Text, OrganizationTxt.Text, OrganizationalUnitTxt.Text, CommonNameTxt.Text, EmailAddressTxt.Text);

      NextBtn.Enabled = false;

      // Create config file
      FileInfo fi = new FileInfo("Certificate.config");
      // A relative path, so the file is created or overwritten in the current working directory.
      // The req step passes the same relative name to -config, so both resolve against that
      // directory.
      StreamWriter sw = fi.CreateText();
      // "prompt = no" makes openssl req take the subject from req_distinguished_name instead of
      // asking for each field.
      sw.Write("[ req ]\n" +
        "\tdefault_bits = 2048\n" +
        "\tdefault_keyfile = " + certPVK.PrivateKeyName + ".pem\n" + 
        "\tdistinguished_name = req_distinguished_name\n" + 
        "\tattributes = req_attributes\n" +
        "\tprompt = no\n");
      sw.Write("[req_distinguished_name]\n"+
        "\tC = "+certCSR.CountryCode+"\n" + 
        "\tST = "+certCSR.State+"\n" + 
        "\tL = "+certCSR.Locality+"\n" + 
        "\tO = "+certCSR.Organization+"\n" + 
        "\tOU = "+certCSR.OrganizationalUnit+"\n" + 
        "\tCN = "+certCSR.CommonName+"\n" + 
        "\temailAddress = "+certCSR.EmailAddress+"\n");
      // Writes a fixed challenge password attribute into every request.
      sw.Write("[ req_attributes ]\n" + "\tchallengePassword = challenge");
      sw.Close();        

      // Create key file
      string exeLocation = GetType().Assembly.Location;
      // The folder of the assembly is the program folder; openssl.exe and pvk.exe are expected
      // relative to it.
      string exeFolder = Path.GetDirectoryName(exeLocation);
      // The OpenSSL executable is looked for in an "OpenSSL" subfolder of the program folder.
      string openSSLPath = Path.Combine(exeFolder, "OpenSSL", "openssl.exe");
      
      Process p = new Process();
      p.StartInfo.FileName = openSSLPath;
      // The passphrase reaches openssl through the PEM_PASSPHRASE environment variable set below,
      // not the command line, so it never appears in the argument list; genrsa writes a 2048-bit
      // key encrypted with triple DES into the output folder.
      p.StartInfo.Arguments = "genrsa -des3 -passout env:PEM_PASSPHRASE -out \"" + certificateOutputLocation + certPVK.PrivateKeyName + ".pem\" 2048";
      p.StartInfo.CreateNoWindow = true;
      p.StartInfo.UseShellExecute = false;
      // Reaches genrsa through the env: source named in its -passout argument.
      p.StartInfo.EnvironmentVariables["PEM_PASSPHRASE"] = certPVK.Passphrase;
      p.StartInfo.RedirectStandardError = true;
      p.StartInfo.RedirectStandardOutput = true;
      p.StartInfo.RedirectStandardInput = true;
      p.Start();
      p.StandardInput.AutoFlush = true;
      // Standard input is redirected and closed at once, so openssl reads end-of-file instead of
      // waiting on a console it doesn't have.
      p.StandardInput.Close();
      // Waits for the key file before the req step, which reads that file.
      p.WaitForExit();
      p.Dispose();

      // Create request file
      Process p1 = new Process();
      p1.StartInfo.FileName = openSSLPath;
      // Decrypts the key through the same environment variable. The CSR takes its name from
      // CertName, while the key file takes its name from PrivateKeyName.
      p1.StartInfo.Arguments = "req -new -passin env:PEM_PASSPHRASE -key \"" + certificateOutputLocation + certPVK.PrivateKeyName + ".pem\" -out \"" + certificateOutputLocation + CertName + ".csr\" -config Certificate.config";
      p1.StartInfo.CreateNoWindow = true;
      p1.StartInfo.UseShellExecute = false;
      p1.StartInfo.EnvironmentVariables["PEM_PASSPHRASE"] = certPVK.Passphrase;
      p1.StartInfo.RedirectStandardError = true;
      p1.StartInfo.RedirectStandardOutput = true;
      p1.StartInfo.RedirectStandardInput = true;
      p1.Start();
      p1.StandardInput.AutoFlush = true;
      p1.StandardInput.Close();
      p1.WaitForExit();
      p1.Dispose();

      // Done with console; return to cursor to normal
      Cursor = Cursors.Default;
      Cursor.Show();
      BackBtn.Enabled = true;
      CancelBtn.Enabled = true;

      // Create the private key file
      MessageBox.Show("About to create private key files.\n\nPLEASE BE SURE TO ENTER PASSWORDS CORRECTLY WHEN PROMPTED.", "Certificate Manager");
      try 
      { 
        Process p2 = new Process();
        // Unlike openssl, pvk.exe is expected directly in the program folder.
        p2.StartInfo.FileName = Path.Combine(exeFolder, "pvk.exe");
          
        // Reads the encrypted .pem and writes a .pvk beside it. The user types the passwords in
        // pvk.exe's own prompts.
        p2.StartInfo.Arguments = "-in \"" + certificateOutputLocation + certPVK.PrivateKeyName + ".pem\" -out \""+ certificateOutputLocation + certPVK.PrivateKeyName + ".pvk\" -topvk -strong";
        p2.Start();
        SetFocus(p2.MainWindowHandle.ToInt32());
        p2.WaitForExit();
        p2.Dispose();

        // Verify that the private key file was created
        if (!File.Exists(certificateOutputLocation + certPVK.PrivateKeyName + ".pvk") ||
          new FileInfo(certificateOutputLocation + certPVK.PrivateKeyName + ".pvk").Length == 0)
        {
          // Key file wasn't created; clean up and let the user try again
          if (File.Exists(certificateOutputLocation + certPVK.PrivateKeyName + ".pem") != false)
          {
            File.Delete(certificateOutputLocation + certPVK.PrivateKeyName + ".pem");
          }
          if (File.Exists(certificateOutputLocation + CertName + ".csr") != false)
          {
            File.Delete(certificateOutputLocation + CertName + ".csr");
          }    
          if (File.Exists(certificateOutputLocation + certPVK.PrivateKeyName + ".pvk") != false)
          {
            File.Delete(certificateOutputLocation + certPVK.PrivateKeyName + ".pvk");
          }
          MessageBox.Show("Please click Finish again and retype passwords correctly.", "Certificate Manager");
        }
        else
        {
          MessageBox.Show("Following files have been created:\n\n"
            + "Private Key File (.pem): " + certificateOutputLocation + certPVK.PrivateKeyName + ".pem" + "\n"
            + "Private Key File (.pvk): " + certificateOutputLocation + certPVK.PrivateKeyName + ".pvk" + "\n"
            + "Certificate Signing Request (.csr): " + certificateOutputLocation + CertName + ".csr" 
            + "\n\nPLEASE SEND " + certificateOutputLocation + CertName + ".csr TO THE DATA CENTER FOR SIGNING.\n\n", "Certificate Manager");
          
          // After success the whole application ends, not just this form.
          Application.Exit();
        }
      }
      catch(System.InvalidOperationException)
      {
        MessageBox.Show("Output location Access denied!","Certificate Manager",MessageBoxButtons.OK,MessageBoxIcon.Error);
        BackBtn_Click(sender, e);
        OutPutLocationTxt.Focus();
      }
      catch(Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show(ex.StackTrace);
      }
    }
    /// <summary>
    /// CancelBtn is also the form's CancelButton, so pressing Esc runs this handler.
    /// </summary>
    private void CancelBtn_Click(object sender, System.EventArgs e)
    {
      // The wizard is only hidden, not closed, and a new Main is created each time.
      Visible = false;
      Main mainForm = new Main();
      mainForm.Visible = true;
    }
    
    private static void process_Exited(object sender, EventArgs e)
		{
		}

    /// <summary>
    /// Ends the whole application.
    /// </summary>
    private void ExitMenuItem_Click(object sender, System.EventArgs e)
    {
      Application.Exit();
    }

    /// <summary>
    /// Hides this form and opens an ImportCertificate form in its place.
    /// </summary>
    private void ImportMenuItem_Click(object sender, System.EventArgs e)
    {
      Hide();
      ImportCertificate iCert = new ImportCertificate();
      iCert.Show();
		}

    /// <summary>
    /// Also handles the form's Closed event. Each call hides this form and shows a new Main
    /// instance.
    /// </summary>
    private void CloseMenuItem_Click(object sender, System.EventArgs e)
    {
      Hide();
      Main mFrm=new Main();
      mFrm.Visible=true;
    }

    private void CertificateManagerPnl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
    
    }

    /// <summary>
    /// The handler the designer wires to the browse button. It fills the read-only output box only
    /// when the dialog returns OK.
    /// </summary>
    private void OutputLocationBtn_Click_1(object sender, System.EventArgs e)
    {
      BrowseFolderDialog.ShowNewFolderButton = true;
      BrowseFolderDialog.SelectedPath = "";
      if (DialogResult.OK == BrowseFolderDialog.ShowDialog(this))
      {
        OutPutLocationTxt.Text = BrowseFolderDialog.SelectedPath;
      }
    }

    }
}
