/*
 * Builds an OTP profile text from the form's inputs and shows it as a QR code that can be saved or
 * mailed as a PNG. On load, the combo boxes are bound to sorted dictionaries and a random hex
 * secret is placed in the secret box. generateQRCode checks the two secret fields, gets the text
 * from QRCodeGeneratorHelpers.buildOTPXML, copies it into tbXML and passes it with the chosen
 * error-correction level to the graphic control. Changing the correction level or drawing a new
 * secret re-renders without warnings, and "Generate by Text" renders whatever tbXML holds. Saving
 * and mailing both require the graphic control to hold a matrix before they write a PNG.
 */
using System;
using System.Windows.Forms;
using TorveTia.QRCodeLibrary.Encoding;
using TorveTia.QRCodeLibrary.Encoding.Windows.Render;
using System.Collections.Generic;
using TorveTia.ValraDex.Conversion;
using TorveTia.ValraDex.Text;
using System.Linq;
using TorveTia.ValraDex.FileSystem;
using System.Diagnostics;
using System.Security.Cryptography;

namespace QRCodeGenerator
{
  public class QRCodeGeneratorGUI : Form
  {
    System.ComponentModel.IContainer components;
    private Button buttonGenerateQRCodeByControls;
    private TextBox tbProfileName;
    private PictureBox pictureBoxQRCode;
    private TextBox tbOTPSecret;
    private ComboBox cboPINType;
    private ComboBox cboPINSecurity;
    private ComboBox cboAlgorithmMode;
    private Label lblPINType;
    private Label lblPINSecurity;
    private Label lblAlgorithmMode;
    private Label lblOTPSecret;
    private Label lblProfileName;
    private PictureBox pictureBoxLogo;
    private TextBox tbXML;
    private Button btnGenerateOTP;
    private Button btnSaveQRCode;
    private TextBox tbCompanySecret;
    private Label lblCompanySecret;
    private Button buttonGenerateQRCodeByText;
    private Button btnTest;
    private ComboBox cboQRCodeCorrectionLevel;
    private TorveTia.QRCodeLibrary.Encoding.Windows.Forms.QrCodeGraphicControl qrCodeGraphicControl1;
    private MenuStrip menuStrip1;
    private ToolStripMenuItem tsmiMain;
    private ToolStripMenuItem tsmiSettings;
    private Button btnMailQRCode;
    private ToolStripMenuItem tsmiQuestionMark;
    private ToolStripMenuItem tsmiHelp;
    private ToolStripMenuItem tsmiVisitTorveTiaOnTheWeb;
    private ToolStripMenuItem tsmiAbout;
    private ToolStripMenuItem tsmiExit;

    public QRCodeGeneratorGUI()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The controls are filled before the logger is set up. The secret is assigned last in
    /// initControlValues, so any silent refresh fired while the combos are bound finds an empty
    /// secret and renders nothing.
    /// </summary>
    private void QRCodeGenerator_Load(object sender, EventArgs e)
    {
      initControlValues();
    	initApp();
      initGUI();
    }

    void initApp()
    {
      QRCodeGeneratorHelpers.InitLogger();
    }

    void initGUI()
    {
      // Hides the placeholder picture box. The graphic control placed over nearly the same spot is
      // what shows the code.
      pictureBoxQRCode.Visible = false;
      pictureBoxQRCode.Height = 10;
      pictureBoxQRCode.Width = 10;
    }

    void initControlValues()
    {
      this.Text = QRCodeGeneratorHelpers.GetVersion();
      if (QRCodeGeneratorHelpers.isDevMode())
      {
        btnTest.Visible = true;
      }

      // A SortedDictionary lists items in key order, not in initializer order. ValueMember "Key"
      // makes SelectedValue the int key, which buildOTPXML later receives as a string.
      SortedDictionary<int, string> pinTypes = new SortedDictionary<int, string>
      {
        { 0, "numeric (only 4 digits)" },
        { 1, "alphanumeric" }
      };
      cboPINType.DataSource = new BindingSource(pinTypes, null);
      cboPINType.DisplayMember = "Value";
      cboPINType.ValueMember = "Key";

      // Because entries are sorted by key, "keep generating" (key 0) is listed first and is the
      // default selection.
      SortedDictionary<int, string> pinSecurity = new SortedDictionary<int, string>
      {
        { 1, "generate only 1 OTP" },
        { 0, "keep generating" }
      };
      cboPINSecurity.DataSource = new BindingSource(pinSecurity, null);
      cboPINSecurity.DisplayMember = "Value";
      cboPINSecurity.ValueMember = "Key";

      // Keys 5 to 8 are the modes that include the company secret. isCompanySecretMode and the
      // company-secret check depend on that range, so new modes must keep this numbering.
      SortedDictionary<int, string> algorithmModes = new SortedDictionary<int, string>
      {
        { 0,  "epochTime + secret + pin" },
        { 1,  "epochTime + secret + pin + deviceID" },
        { 2,  "epochTime + secret + deviceID + pin" },
        { 3,  "epochTime + deviceID + secret + pin" },
        { 4,  "deviceID + epochTime + secret + pin" },
        { 5,  "epochTime + secret + pin + companySecret" },
        { 6,  "epochTime + secret + companySecret + pin" },
        { 7,  "epochTime + companySecret + secret + pin" },
        { 8,  "companySecret + epochTime + secret + pin" }
      };
      cboAlgorithmMode.DataSource = new BindingSource(algorithmModes, null);
      cboAlgorithmMode.DisplayMember = "Value";
      cboAlgorithmMode.ValueMember = "Key";

      // The entries are ordered by the enum's underlying values, not by how they are written here.
      SortedDictionary<ErrorCorrectionLevel, string> errorCorrectLevels = new SortedDictionary<ErrorCorrectionLevel, string>
      {
        { ErrorCorrectionLevel.H, "H" },
        { ErrorCorrectionLevel.Q, "Q" },
        { ErrorCorrectionLevel.M, "M" },
        { ErrorCorrectionLevel.L, "L" }
      };
      cboQRCodeCorrectionLevel.DataSource = new BindingSource(errorCorrectLevels, null);
      cboQRCodeCorrectionLevel.DisplayMember = "Value";
      cboQRCodeCorrectionLevel.ValueMember = "Key";
      // Index 1 selects the second entry in that key order. Setting it raises
      // SelectedValueChanged, which calls the silent refresh.
      cboQRCodeCorrectionLevel.SelectedIndex = 1;

      // 16 requests 8 random bytes, which give 16 uppercase hex characters. This is within the
      // box's MaxLength of 32.
      tbOTPSecret.Text = generateOTP(16);
    }

    private void buttonGenerateQRCode_Click(object sender, EventArgs e)
    {
      generateQRCode(false);
    }

    /// <summary>
    /// silent suppresses the warning boxes for automatic refreshes (correction level change, new OTP
    /// secret), so only an explicit button click reports missing input. The OTP secret is checked
    /// before the company secret.
    /// </summary>
    void generateQRCode(bool silent)
    {
      if (tbOTPSecret.Text.isEmptyString())
      {
        if (!silent)
        {
          MessageBox.Show("Please define a OTP Secret first!", "QR-Code Generator", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      else if (QRCodeGeneratorHelpers.isInvalidCompanySecretMode(cboAlgorithmMode.SelectedValue.ToString().toInt32(), tbCompanySecret.Text))
      {
        if (!silent)
        {
          MessageBox.Show("Please define a Company Secret first!", "QR-Code Generator", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      else
      {
        // The algorithm key goes through toInt32, while the PIN keys are passed as their string
        // form. The company secret is passed even when its box is disabled.
        string OTPXML = QRCodeGeneratorHelpers.buildOTPXML(
          tbProfileName.Text,
          cboPINType.SelectedValue.ToString(),
          cboPINSecurity.SelectedValue.ToString(),
          tbOTPSecret.Text,
          cboAlgorithmMode.SelectedValue.ToString().toInt32(),
          tbCompanySecret.Text);

        tbXML.Text = OTPXML;
        // SelectedItem is the dictionary's KeyValuePair exposed by the BindingSource, so the cast
        // yields the enum key directly.
        ErrorCorrectionLevel ecl = ((KeyValuePair<ErrorCorrectionLevel, string>)cboQRCodeCorrectionLevel.SelectedItem).Key;
        renderQRCodeGraphicControl(OTPXML, ecl);
      }
    }

    private void buttonGenerateQRCodeByText_Click(object sender, EventArgs e)
    {
      // The text box content is rendered as typed. The secret checks in generateQRCode are
      // skipped, so hand edits to the text reach the code unchanged.
      var plaintext = tbXML.Text;
      if (plaintext.isEmptyString())
      {
        MessageBox.Show("Please define a text first!", "QR-Code Generator", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        ErrorCorrectionLevel ecl = ((KeyValuePair<ErrorCorrectionLevel, string>)cboQRCodeCorrectionLevel.SelectedItem).Key;
        renderQRCodeGraphicControl(plaintext, ecl);
      }
    }

    private void cboQRCodeCorrectionLevel_SelectedValueChanged(object sender, EventArgs e)
    {
      // Runs on every selection change, including those made while the combo is being bound. That
      // is why warnings are suppressed here.
      generateQRCode(true);
    }

    private void btnGenerateOTP_Click(object sender, EventArgs e)
    {
      // The new secret is rendered right away. If the algorithm mode needs a company secret and
      // none is set, the silent path leaves the old code in place.
      tbOTPSecret.Text = generateOTP(16);
      generateQRCode(true);
    }

    /// <summary>
    /// One random generator is shared by all calls for the life of the process.
    /// </summary>
    private static RandomNumberGenerator _random = new RNGCryptoServiceProvider();
    static string generateOTP(int digits)
    {
      // Each byte gives two hex characters, so digits / 2 bytes cover the even part. For example,
      // digits = 5 gives 2 bytes and "A1F0", then one extra nibble such as "7" makes "A1F07".
      // digits = 0 gives an empty string.
      byte[] randomBytes = new byte[digits / 2];
      _random.GetBytes(randomBytes);

      string hex = String.Concat(
          randomBytes
          .Select(x => x.ToString("X2"))
          .ToArray()
      );

      if (digits % 2 == 0)
        return hex;
      else
      {
        byte[] extra = new byte[1];
        _random.GetBytes(extra);
        // Masking with 0x0F keeps one nibble, so the "X" format always yields exactly one
        // character.
        return hex + (extra[0] & 0x0F).ToString("X");
      }
    }

    void renderQRCodeGraphicControl(string plaintext, ErrorCorrectionLevel eccLevel)
    {
      qrCodeGraphicControl1.ErrorCorrectLevel = eccLevel;
      qrCodeGraphicControl1.Text = plaintext;
    }

    private void btnSaveQRCode_Click(object sender, EventArgs e)
    {
      saveGma();
    }

    void saveGma()
    {
      string filename = null;
      // isContainMatrix is false until the control has rendered text, so saving before any
      // generation only warns.
      if (qrCodeGraphicControl1.QrCode.isContainMatrix)
      {
        if (promptFileName(out filename) == DialogResult.OK)
        {
          qrCodeGraphicControl1.saveToImagePng(filename);
        }
      }
      else
      {
        MessageBox.Show("Please generate a QR-Code first!", "QR-Code Generator", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// The suggested name is the profile name plus ".png", so an empty profile suggests ".png".
    /// filename is null for any result but OK, and callers act only on OK.
    /// </summary>
    DialogResult promptFileName(out string filename)
    {
      SaveFileDialog sfd = new SaveFileDialog();
      sfd.Filter = "Portable Network Graphics|*.png";
      sfd.DefaultExt = "png";
      sfd.FileName = tbProfileName.Text + ".png";
      DialogResult result = sfd.ShowDialog(this);
      if (result == DialogResult.OK)
      {
        filename = sfd.FileName;
      }
      else
      {
        filename = null;
      }
      sfd.Dispose();
      return result;
    }

    private void cboAlgorithmMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      // tbCompanySecret starts disabled. This keeps it usable only for modes 5 to 8, matching the
      // range that isCompanySecretMode checks.
      tbCompanySecret.Enabled = isCompanySecretMode();
    }
    bool isCompanySecretMode()
    {
      int AlgorithmMode = cboAlgorithmMode.SelectedValue.ToString().toInt32();
      return AlgorithmMode >= 5 && AlgorithmMode <= 8;
    }

    private void tbXML_KeyDown(object sender, KeyEventArgs e)
    {
      // The multiline tbXML gets Ctrl+A select-all from this handler.
      if (e.Control && e.KeyCode.ToString() == "A")
      {
        tbXML.SelectAll();
      }
    }

    private void btnTest_Click(object sender, EventArgs e)
    {
      // btnTest is shown only in dev mode. Any failure here is shown in full instead of
      // propagating.
      try
      {
        calcBuildNumber();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.ToString(), "Button Test");
      }
    }

    void calcBuildNumber()
    {
      // The build number is put on the clipboard and then shown to the user.
      string buildNumber = QRCodeGeneratorHelpers.getProductInfo().CalcBuildNumber();
      System.Windows.Forms.Clipboard.SetText(buildNumber);
      MessageBox.Show("BuildNumber '" + buildNumber + "' copied to clipboard!");
    }

    private void btnMailQRCode_Click(object sender, EventArgs e)
    {
      string dialogMethodName = "SendQRCodeTo()";
      string recipient = null;
      // A temp PNG path is taken before the matrix check, so it is obtained even when nothing is
      // sent.
      string AttachmentPath = FileSystemFunctions.GetTempFileNameWithExtension(".png");
      try
      {
        if (qrCodeGraphicControl1.QrCode.isContainMatrix)
        {
          // The recipient is whatever the input box returns and is not validated here. The PNG is
          // written to the temp path before it is sent.
          recipient = TorveTia.ValraDex.Forms.Dialogs.InputBox.Show("Mail Recipient:", QRCodeGeneratorHelpers.GetDialogCaption(dialogMethodName), "");
          qrCodeGraphicControl1.saveToImagePng(AttachmentPath);
          QRCodeGeneratorHelpers.SendQRCodeTo(recipient, AttachmentPath);
        }
        else
        {
          MessageBox.Show("Please generate a QR-Code first!", QRCodeGeneratorHelpers.GetDialogCaption(dialogMethodName), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      catch (Exception ex)
      {
        TorveTia.ValraDex.Log.LogFileHandler.writeToLogFileErrorFullException("Failed to send QR Code to '" + recipient + "'!", ex);
        MessageBox.Show("Failed to send QR Code to '" + recipient + "'!':\r\n\r\n" + ex.Message, QRCodeGeneratorHelpers.GetDialogCaption(dialogMethodName), MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void tsmiSettings_Click(object sender, EventArgs e)
    {
      // The dialog is modal to this window and is disposed once it closes. The About handler
      // follows the same pattern.
      QRCodeGeneratorSettings qrCodeGeneratorSettings = new QRCodeGeneratorSettings();
      qrCodeGeneratorSettings.ShowDialog(this);
      qrCodeGeneratorSettings.Dispose();
    }

    private void tsmiExit_Click(object sender, EventArgs e)
    {
      // The window closes only after the user confirms with Yes.
      if (MessageBox.Show("Exit?", QRCodeGeneratorHelpers.GetDialogCaption(), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
      {
        this.Close();
      }
    }

    private void tsmiHelp_Click(object sender, EventArgs e)
    {
      string manualPath = QRCodeGeneratorHelpers.GetManualPath();
      // The manual is opened only if the file exists. Otherwise its expected path is shown.
      if (FileSystemFunctions.FileExists(manualPath))
      {
        QRCodeGeneratorHelpers.OpenWithDesktop(manualPath);
      }
      else
      {
        MessageBox.Show("Manual\r\n\r\n'" + manualPath + "'\r\n\r\nnot found!", QRCodeGeneratorHelpers.GetDialogCaption(), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    private void tsmiVisitTorveTiaOnTheWeb_Click(object sender, EventArgs e)
    {
      QRCodeGeneratorHelpers.OpenWithDesktop(QRCodeGeneratorHelpers.GetManufacturerUrl());
    }

    private void tsmiAbout_Click(object sender, EventArgs e)
    {
      QRCodeGeneratorAbout qrCodeGeneratorAbout = new QRCodeGeneratorAbout();
      qrCodeGeneratorAbout.ShowDialog(this);
      qrCodeGeneratorAbout.Dispose();
    }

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

    /// <summary>
    /// Creates, places and wires every control and attaches all the handlers above. The graphic
    /// control starts at level M with a two-module quiet zone, btnTest starts hidden and
    /// tbCompanySecret starts disabled. Load is attached here, so QRCodeGenerator_Load runs after
    /// this layout is complete.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QRCodeGeneratorGUI));
      this.buttonGenerateQRCodeByControls = new System.Windows.Forms.Button();
      this.tbProfileName = new System.Windows.Forms.TextBox();
      this.tbOTPSecret = new System.Windows.Forms.TextBox();
      this.cboPINType = new System.Windows.Forms.ComboBox();
      this.cboPINSecurity = new System.Windows.Forms.ComboBox();
      this.cboAlgorithmMode = new System.Windows.Forms.ComboBox();
      this.lblPINType = new System.Windows.Forms.Label();
      this.lblPINSecurity = new System.Windows.Forms.Label();
      this.lblAlgorithmMode = new System.Windows.Forms.Label();
      this.lblOTPSecret = new System.Windows.Forms.Label();
      this.lblProfileName = new System.Windows.Forms.Label();
      this.tbXML = new System.Windows.Forms.TextBox();
      this.tbCompanySecret = new System.Windows.Forms.TextBox();
      this.lblCompanySecret = new System.Windows.Forms.Label();
      this.buttonGenerateQRCodeByText = new System.Windows.Forms.Button();
      this.btnTest = new System.Windows.Forms.Button();
      this.cboQRCodeCorrectionLevel = new System.Windows.Forms.ComboBox();
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.tsmiMain = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiExit = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiQuestionMark = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiVisitTorveTiaOnTheWeb = new System.Windows.Forms.ToolStripMenuItem();
      this.tsmiAbout = new System.Windows.Forms.ToolStripMenuItem();
      this.btnMailQRCode = new System.Windows.Forms.Button();
      this.btnSaveQRCode = new System.Windows.Forms.Button();
      this.btnGenerateOTP = new System.Windows.Forms.Button();
      this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
      this.pictureBoxQRCode = new System.Windows.Forms.PictureBox();
      this.qrCodeGraphicControl1 = new TorveTia.QRCodeLibrary.Encoding.Windows.Forms.QrCodeGraphicControl();
      this.menuStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQRCode)).BeginInit();
      this.SuspendLayout();
      // 
      // buttonGenerateQRCodeByControls
      // 
      this.buttonGenerateQRCodeByControls.Location = new System.Drawing.Point(15, 212);
      this.buttonGenerateQRCodeByControls.Name = "buttonGenerateQRCodeByControls";
      this.buttonGenerateQRCodeByControls.Size = new System.Drawing.Size(120, 23);
      this.buttonGenerateQRCodeByControls.TabIndex = 8;
      this.buttonGenerateQRCodeByControls.Text = "Generate QR-Code";
      this.buttonGenerateQRCodeByControls.UseVisualStyleBackColor = true;
      this.buttonGenerateQRCodeByControls.Click += new System.EventHandler(this.buttonGenerateQRCode_Click);
      // 
      // tbProfileName
      // 
      this.tbProfileName.Location = new System.Drawing.Point(103, 39);
      this.tbProfileName.MaxLength = 32;
      this.tbProfileName.Name = "tbProfileName";
      this.tbProfileName.Size = new System.Drawing.Size(262, 20);
      this.tbProfileName.TabIndex = 1;
      this.tbProfileName.Text = "Swiss SafeLab";
      // 
      // tbOTPSecret
      // 
      this.tbOTPSecret.Location = new System.Drawing.Point(103, 146);
      this.tbOTPSecret.MaxLength = 32;
      this.tbOTPSecret.Name = "tbOTPSecret";
      this.tbOTPSecret.Size = new System.Drawing.Size(262, 20);
      this.tbOTPSecret.TabIndex = 5;
      // 
      // cboPINType
      // 
      this.cboPINType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboPINType.FormattingEnabled = true;
      this.cboPINType.Location = new System.Drawing.Point(103, 65);
      this.cboPINType.Name = "cboPINType";
      this.cboPINType.Size = new System.Drawing.Size(136, 21);
      this.cboPINType.TabIndex = 2;
      // 
      // cboPINSecurity
      // 
      this.cboPINSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboPINSecurity.FormattingEnabled = true;
      this.cboPINSecurity.Location = new System.Drawing.Point(103, 92);
      this.cboPINSecurity.Name = "cboPINSecurity";
      this.cboPINSecurity.Size = new System.Drawing.Size(136, 21);
      this.cboPINSecurity.TabIndex = 3;
      // 
      // cboAlgorithmMode
      // 
      this.cboAlgorithmMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboAlgorithmMode.FormattingEnabled = true;
      this.cboAlgorithmMode.Location = new System.Drawing.Point(103, 119);
      this.cboAlgorithmMode.Name = "cboAlgorithmMode";
      this.cboAlgorithmMode.Size = new System.Drawing.Size(262, 21);
      this.cboAlgorithmMode.TabIndex = 4;
      this.cboAlgorithmMode.SelectedIndexChanged += new System.EventHandler(this.cboAlgorithmMode_SelectedIndexChanged);
      // 
      // lblPINType
      // 
      this.lblPINType.AutoSize = true;
      this.lblPINType.Location = new System.Drawing.Point(12, 68);
      this.lblPINType.Name = "lblPINType";
      this.lblPINType.Size = new System.Drawing.Size(55, 13);
      this.lblPINType.TabIndex = 7;
      this.lblPINType.Text = "PIN Type:";
      // 
      // lblPINSecurity
      // 
      this.lblPINSecurity.AutoSize = true;
      this.lblPINSecurity.Location = new System.Drawing.Point(12, 95);
      this.lblPINSecurity.Name = "lblPINSecurity";
      this.lblPINSecurity.Size = new System.Drawing.Size(69, 13);
      this.lblPINSecurity.TabIndex = 8;
      this.lblPINSecurity.Text = "PIN Security:";
      // 
      // lblAlgorithmMode
      // 
      this.lblAlgorithmMode.AutoSize = true;
      this.lblAlgorithmMode.Location = new System.Drawing.Point(12, 122);
      this.lblAlgorithmMode.Name = "lblAlgorithmMode";
      this.lblAlgorithmMode.Size = new System.Drawing.Size(83, 13);
      this.lblAlgorithmMode.TabIndex = 9;
      this.lblAlgorithmMode.Text = "Algorithm Mode:";
      // 
      // lblOTPSecret
      // 
      this.lblOTPSecret.AutoSize = true;
      this.lblOTPSecret.Location = new System.Drawing.Point(12, 149);
      this.lblOTPSecret.Name = "lblOTPSecret";
      this.lblOTPSecret.Size = new System.Drawing.Size(66, 13);
      this.lblOTPSecret.TabIndex = 10;
      this.lblOTPSecret.Text = "OTP Secret:";
      // 
      // lblProfileName
      // 
      this.lblProfileName.AutoSize = true;
      this.lblProfileName.Location = new System.Drawing.Point(12, 42);
      this.lblProfileName.Name = "lblProfileName";
      this.lblProfileName.Size = new System.Drawing.Size(70, 13);
      this.lblProfileName.TabIndex = 11;
      this.lblProfileName.Text = "Profile Name:";
      // 
      // tbXML
      // 
      this.tbXML.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tbXML.Location = new System.Drawing.Point(17, 617);
      this.tbXML.Multiline = true;
      this.tbXML.Name = "tbXML";
      this.tbXML.Size = new System.Drawing.Size(731, 173);
      this.tbXML.TabIndex = 11;
      this.tbXML.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbXML_KeyDown);
      // 
      // tbCompanySecret
      // 
      this.tbCompanySecret.Enabled = false;
      this.tbCompanySecret.Location = new System.Drawing.Point(103, 172);
      this.tbCompanySecret.MaxLength = 32;
      this.tbCompanySecret.Name = "tbCompanySecret";
      this.tbCompanySecret.Size = new System.Drawing.Size(262, 20);
      this.tbCompanySecret.TabIndex = 7;
      // 
      // lblCompanySecret
      // 
      this.lblCompanySecret.AutoSize = true;
      this.lblCompanySecret.Location = new System.Drawing.Point(12, 175);
      this.lblCompanySecret.Name = "lblCompanySecret";
      this.lblCompanySecret.Size = new System.Drawing.Size(88, 13);
      this.lblCompanySecret.TabIndex = 17;
      this.lblCompanySecret.Text = "Company Secret:";
      // 
      // buttonGenerateQRCodeByText
      // 
      this.buttonGenerateQRCodeByText.Location = new System.Drawing.Point(245, 212);
      this.buttonGenerateQRCodeByText.Name = "buttonGenerateQRCodeByText";
      this.buttonGenerateQRCodeByText.Size = new System.Drawing.Size(120, 23);
      this.buttonGenerateQRCodeByText.TabIndex = 9;
      this.buttonGenerateQRCodeByText.Text = "Generate by Text";
      this.buttonGenerateQRCodeByText.UseVisualStyleBackColor = true;
      this.buttonGenerateQRCodeByText.Click += new System.EventHandler(this.buttonGenerateQRCodeByText_Click);
      // 
      // btnTest
      // 
      this.btnTest.ForeColor = System.Drawing.Color.Red;
      this.btnTest.Location = new System.Drawing.Point(290, 68);
      this.btnTest.Name = "btnTest";
      this.btnTest.Size = new System.Drawing.Size(75, 23);
      this.btnTest.TabIndex = 0;
      this.btnTest.Text = "test";
      this.btnTest.UseVisualStyleBackColor = true;
      this.btnTest.Visible = false;
      this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
      // 
      // cboQRCodeCorrectionLevel
      // 
      this.cboQRCodeCorrectionLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboQRCodeCorrectionLevel.FormattingEnabled = true;
      this.cboQRCodeCorrectionLevel.Location = new System.Drawing.Point(142, 213);
      this.cboQRCodeCorrectionLevel.Name = "cboQRCodeCorrectionLevel";
      this.cboQRCodeCorrectionLevel.Size = new System.Drawing.Size(97, 21);
      this.cboQRCodeCorrectionLevel.TabIndex = 9;
      this.cboQRCodeCorrectionLevel.SelectedValueChanged += new System.EventHandler(this.cboQRCodeCorrectionLevel_SelectedValueChanged);
      // 
      // menuStrip1
      // 
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMain,
            this.tsmiQuestionMark});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Size = new System.Drawing.Size(760, 24);
      this.menuStrip1.TabIndex = 19;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // tsmiMain
      // 
      this.tsmiMain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiSettings,
            this.tsmiExit});
      this.tsmiMain.Name = "tsmiMain";
      this.tsmiMain.Size = new System.Drawing.Size(41, 20);
      this.tsmiMain.Text = "Main";
      // 
      // tsmiSettings
      // 
      this.tsmiSettings.Name = "tsmiSettings";
      this.tsmiSettings.Size = new System.Drawing.Size(113, 22);
      this.tsmiSettings.Text = "Settings";
      this.tsmiSettings.Click += new System.EventHandler(this.tsmiSettings_Click);
      // 
      // tsmiExit
      // 
      this.tsmiExit.Name = "tsmiExit";
      this.tsmiExit.Size = new System.Drawing.Size(113, 22);
      this.tsmiExit.Text = "Exit";
      this.tsmiExit.Click += new System.EventHandler(this.tsmiExit_Click);
      // 
      // tsmiQuestionMark
      // 
      this.tsmiQuestionMark.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiHelp,
            this.tsmiVisitTorveTiaOnTheWeb,
            this.tsmiAbout});
      this.tsmiQuestionMark.Name = "tsmiQuestionMark";
      this.tsmiQuestionMark.Size = new System.Drawing.Size(24, 20);
      this.tsmiQuestionMark.Text = "?";
      // 
      // tsmiHelp
      // 
      this.tsmiHelp.Name = "tsmiHelp";
      this.tsmiHelp.Size = new System.Drawing.Size(221, 22);
      this.tsmiHelp.Text = "Help";
      this.tsmiHelp.Click += new System.EventHandler(this.tsmiHelp_Click);
      // 
      // tsmiVisitTorveTiaOnTheWeb
      // 
      this.tsmiVisitTorveTiaOnTheWeb.Name = "tsmiVisitTorveTiaOnTheWeb";
      this.tsmiVisitTorveTiaOnTheWeb.Size = new System.Drawing.Size(221, 22);
      this.tsmiVisitTorveTiaOnTheWeb.Text = "Visit Swiss SafeLab on the web";
      this.tsmiVisitTorveTiaOnTheWeb.Click += new System.EventHandler(this.tsmiVisitTorveTiaOnTheWeb_Click);
      // 
      // tsmiAbout
      // 
      this.tsmiAbout.Name = "tsmiAbout";
      this.tsmiAbout.Size = new System.Drawing.Size(221, 22);
      this.tsmiAbout.Text = "About";
      this.tsmiAbout.Click += new System.EventHandler(this.tsmiAbout_Click);
      // 
      // btnMailQRCode
      // 
      this.btnMailQRCode.Image = global::QRCodeGenerator.Properties.Resources.envelope_16x16;
      this.btnMailQRCode.Location = new System.Drawing.Point(371, 568);
      this.btnMailQRCode.Name = "btnMailQRCode";
      this.btnMailQRCode.Size = new System.Drawing.Size(34, 23);
      this.btnMailQRCode.TabIndex = 20;
      this.btnMailQRCode.UseVisualStyleBackColor = true;
      this.btnMailQRCode.Click += new System.EventHandler(this.btnMailQRCode_Click);
      // 
      // btnSaveQRCode
      // 
      this.btnSaveQRCode.Image = global::QRCodeGenerator.Properties.Resources.save_16x16;
      this.btnSaveQRCode.Location = new System.Drawing.Point(371, 539);
      this.btnSaveQRCode.Name = "btnSaveQRCode";
      this.btnSaveQRCode.Size = new System.Drawing.Size(34, 23);
      this.btnSaveQRCode.TabIndex = 10;
      this.btnSaveQRCode.UseVisualStyleBackColor = true;
      this.btnSaveQRCode.Click += new System.EventHandler(this.btnSaveQRCode_Click);
      // 
      // btnGenerateOTP
      // 
      this.btnGenerateOTP.Image = global::QRCodeGenerator.Properties.Resources.generate_16x16;
      this.btnGenerateOTP.Location = new System.Drawing.Point(371, 144);
      this.btnGenerateOTP.Name = "btnGenerateOTP";
      this.btnGenerateOTP.Size = new System.Drawing.Size(34, 23);
      this.btnGenerateOTP.TabIndex = 6;
      this.btnGenerateOTP.UseVisualStyleBackColor = true;
      this.btnGenerateOTP.Click += new System.EventHandler(this.btnGenerateOTP_Click);
      // 
      // pictureBoxLogo
      // 
      this.pictureBoxLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.pictureBoxLogo.Image = global::QRCodeGenerator.Properties.Resources.unnamed;
      this.pictureBoxLogo.Location = new System.Drawing.Point(411, 39);
      this.pictureBoxLogo.Name = "pictureBoxLogo";
      this.pictureBoxLogo.Size = new System.Drawing.Size(335, 552);
      this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pictureBoxLogo.TabIndex = 12;
      this.pictureBoxLogo.TabStop = false;
      // 
      // pictureBoxQRCode
      // 
      this.pictureBoxQRCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
      this.pictureBoxQRCode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.pictureBoxQRCode.Location = new System.Drawing.Point(15, 241);
      this.pictureBoxQRCode.Name = "pictureBoxQRCode";
      this.pictureBoxQRCode.Size = new System.Drawing.Size(10, 10);
      this.pictureBoxQRCode.TabIndex = 2;
      this.pictureBoxQRCode.TabStop = false;
      // 
      // qrCodeGraphicControl1
      // 
      this.qrCodeGraphicControl1.ErrorCorrectLevel = TorveTia.QRCodeLibrary.Encoding.ErrorCorrectionLevel.M;
      this.qrCodeGraphicControl1.Location = new System.Drawing.Point(17, 241);
      this.qrCodeGraphicControl1.Name = "qrCodeGraphicControl1";
      this.qrCodeGraphicControl1.QuietZoneModule = TorveTia.QRCodeLibrary.Encoding.Windows.Render.QuietZoneModules.Two;
      this.qrCodeGraphicControl1.Size = new System.Drawing.Size(350, 350);
      this.qrCodeGraphicControl1.TabIndex = 18;
      // 
      // QRCodeGeneratorGUI
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(760, 802);
      this.Controls.Add(this.btnMailQRCode);
      this.Controls.Add(this.qrCodeGraphicControl1);
      this.Controls.Add(this.cboQRCodeCorrectionLevel);
      this.Controls.Add(this.btnTest);
      this.Controls.Add(this.buttonGenerateQRCodeByText);
      this.Controls.Add(this.lblCompanySecret);
      this.Controls.Add(this.tbCompanySecret);
      this.Controls.Add(this.btnSaveQRCode);
      this.Controls.Add(this.btnGenerateOTP);
      this.Controls.Add(this.tbXML);
      this.Controls.Add(this.pictureBoxLogo);
      this.Controls.Add(this.lblProfileName);
      this.Controls.Add(this.lblOTPSecret);
      this.Controls.Add(this.lblAlgorithmMode);
      this.Controls.Add(this.lblPINSecurity);
      this.Controls.Add(this.lblPINType);
      this.Controls.Add(this.cboAlgorithmMode);
      this.Controls.Add(this.cboPINSecurity);
      this.Controls.Add(this.cboPINType);
      this.Controls.Add(this.tbOTPSecret);
      this.Controls.Add(this.pictureBoxQRCode);
      this.Controls.Add(this.tbProfileName);
      this.Controls.Add(this.buttonGenerateQRCodeByControls);
      this.Controls.Add(this.menuStrip1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MainMenuStrip = this.menuStrip1;
      this.MaximizeBox = false;
      this.MinimumSize = new System.Drawing.Size(347, 361);
      this.Name = "QRCodeGeneratorGUI";
      this.Text = "Swiss SafeLab QR-Code Generator for OTP Authenticator v1.0.0";
      this.Load += new System.EventHandler(this.QRCodeGenerator_Load);
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxQRCode)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
