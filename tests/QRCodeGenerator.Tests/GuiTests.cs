using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TorveTia.QRCodeLibrary.Encoding;
using TorveTia.QRCodeLibrary.Encoding.Windows.Forms;
using TestSupport;
using Xunit;
using static QRCodeGenerator.Tests.Harness;
using static TestSupport.Dialogs;

namespace QRCodeGenerator.Tests
{
    /// <summary>
    /// The window's jobs, driven through its own controls under Xvfb.
    /// </summary>
    public class GuiTests
    {
        private const String Caption = "QR-Code Generator";

        [Fact]
        public void StartShowsTitleNewSecretFilledListsAndLevelM()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                Assert.Equal("QR-Code Generator for OTP Authenticator v1.0.0", form.Text);
                Assert.Matches("^[0-9A-F]{16}$", Get<TextBox>(form, "tbOTPSecret").Text);
                Assert.Equal(2, Get<ComboBox>(form, "cboPINType").Items.Count);
                Assert.Equal(2, Get<ComboBox>(form, "cboPINSecurity").Items.Count);
                Assert.Equal(9, Get<ComboBox>(form, "cboAlgorithmMode").Items.Count);
                Assert.Equal(ErrorCorrectionLevel.M, Get<ComboBox>(form, "cboQRCodeCorrectionLevel").SelectedValue);
                Assert.False(Get<Button>(form, "btnTest").Visible);
                Assert.NotNull(Get<PictureBox>(form, "pictureBoxLogo").Image);
            }
        }

        [Fact]
        public void GenerateQRCodeWritesTheProfileXmlAndDrawsItsCode()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                Get<TextBox>(form, "tbProfileName").Text = "Tom & <Jerry>";
                Get<ComboBox>(form, "cboPINType").SelectedIndex = 1;
                String otpSecret = Get<TextBox>(form, "tbOTPSecret").Text;

                Assert.Empty(AnswerOK(() => Get<Button>(form, "buttonGenerateQRCodeByControls").PerformClick()));

                String xml = Get<TextBox>(form, "tbXML").Text;
                Assert.Equal(QRCodeGeneratorHelpers.buildOTPXML("Tom & <Jerry>", "1", "0", otpSecret, 0, ""), xml);
                String png = TempPng();
                Get<QrCodeGraphicControl>(form, "qrCodeGraphicControl1").saveToImagePng(png);
                Assert.Equal(xml, Decode(png));
            }
        }

        [Fact]
        public void GenerateQRCodeWarnsOfAMissingOtpOrCompanySecret()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                Button generate = Get<Button>(form, "buttonGenerateQRCodeByControls");
                Get<TextBox>(form, "tbOTPSecret").Text = "";
                Assert.Equal(new[] { Caption + ": Please define a OTP Secret first!" }, AnswerOK(generate.PerformClick));

                Get<TextBox>(form, "tbOTPSecret").Text = "0123456789ABCDEF";
                Get<ComboBox>(form, "cboAlgorithmMode").SelectedIndex = 5;
                Assert.Equal(new[] { Caption + ": Please define a Company Secret first!" }, AnswerOK(generate.PerformClick));
                Assert.False(Get<QrCodeGraphicControl>(form, "qrCodeGraphicControl1").QrCode.isContainMatrix);

                Get<TextBox>(form, "tbCompanySecret").Text = "ACME";
                Assert.Empty(AnswerOK(generate.PerformClick));
                Assert.Contains("<CompanySecret>ACME</CompanySecret>", Get<TextBox>(form, "tbXML").Text);
            }
        }

        [Fact]
        public void GenerateByTextDrawsTheXmlBoxTextOrWarnsWhenEmpty()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                Button generateByText = Get<Button>(form, "buttonGenerateQRCodeByText");
                QrCodeGraphicControl control = Get<QrCodeGraphicControl>(form, "qrCodeGraphicControl1");
                Assert.Equal(new[] { Caption + ": Please define a text first!" }, AnswerOK(generateByText.PerformClick));
                Assert.False(control.QrCode.isContainMatrix);

                Get<TextBox>(form, "tbXML").Text = "any text at all";
                generateByText.PerformClick();
                Assert.Equal("any text at all", control.Text);
                Assert.True(control.QrCode.isContainMatrix);
            }
        }

        [Fact]
        public void NewOtpSecretButtonRedrawsWithANewSecret()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                TextBox tbOTPSecret = Get<TextBox>(form, "tbOTPSecret");
                String old = tbOTPSecret.Text;
                Get<Button>(form, "btnGenerateOTP").PerformClick();

                Assert.Matches("^[0-9A-F]{16}$", tbOTPSecret.Text);
                Assert.NotEqual(old, tbOTPSecret.Text);
                Assert.Contains("<OTPSecret>" + tbOTPSecret.Text + "</OTPSecret>", Get<QrCodeGraphicControl>(form, "qrCodeGraphicControl1").Text);
            }
        }

        [Fact]
        public void CorrectionLevelChangeRedrawsAtThatLevel()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                QrCodeGraphicControl control = Get<QrCodeGraphicControl>(form, "qrCodeGraphicControl1");
                Get<Button>(form, "buttonGenerateQRCodeByControls").PerformClick();
                bool[,] atM = control.QrCode.Matrix;

                Get<ComboBox>(form, "cboQRCodeCorrectionLevel").SelectedIndex = 3;

                Assert.Equal(ErrorCorrectionLevel.H, control.ErrorCorrectLevel);
                Assert.True(control.QrCode.Matrix.GetLength(0) > atM.GetLength(0));
                Assert.Equal(Get<TextBox>(form, "tbXML").Text, control.Text);
            }
        }

        [Fact]
        public void CompanySecretBoxIsEnabledForModesFiveToEightOnly()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                ComboBox cboAlgorithmMode = Get<ComboBox>(form, "cboAlgorithmMode");
                TextBox tbCompanySecret = Get<TextBox>(form, "tbCompanySecret");
                for (int mode = 0; mode <= 8; mode++)
                {
                    cboAlgorithmMode.SelectedIndex = mode;
                    Assert.Equal(mode >= 5, tbCompanySecret.Enabled);
                }
            }
        }

        [Fact]
        public void SaveWritesThePngOrWarnsBeforeTheFirstCode()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                Button save = Get<Button>(form, "btnSaveQRCode");
                Assert.Equal(new[] { Caption + ": Please generate a QR-Code first!" }, AnswerOK(save.PerformClick));

                Get<Button>(form, "buttonGenerateQRCodeByControls").PerformClick();
                String png = TempPng();
                Answer(save.PerformClick, dialog => SaveAs(dialog, png));
                Assert.Equal(Get<TextBox>(form, "tbXML").Text, Decode(png));
            }
        }

        [Fact]
        public void MailSendsThePngToTheRecipientThroughTheSmtpServer()
        {
            using (SmtpSink sink = new SmtpSink())
            using (QRCodeGeneratorGUI form = Open(Setting(QRCodeGeneratorHelpers.SmtpHost, "127.0.0.1"), Setting(QRCodeGeneratorHelpers.SmtpPort, sink.Port.ToString())))
            {
                Button mail = Get<Button>(form, "btnMailQRCode");
                Assert.Equal("Please generate a QR-Code first!", AnswerOK(mail.PerformClick).Single().Split(new[] { ": " }, StringSplitOptions.None).Last());

                Get<Button>(form, "buttonGenerateQRCodeByControls").PerformClick();
                Answer(mail.PerformClick, dialog => Enter(dialog, "user@example.com"));

                String message = sink.Messages.Single();
                Assert.Contains("To: user@example.com", message);
                String png = TempPng();
                File.WriteAllBytes(png, SmtpSink.Attachment(message));
                Assert.Equal(Get<TextBox>(form, "tbXML").Text, Decode(png));
            }
        }

        [Fact]
        public void MailFailureIsLoggedInTheLogFolderAndShown()
        {
            TcpListener unused = new TcpListener(IPAddress.Loopback, 0);
            unused.Start();
            int closedPort = ((IPEndPoint)unused.LocalEndpoint).Port;
            unused.Stop();

            using (QRCodeGeneratorGUI form = Open(Setting(QRCodeGeneratorHelpers.SmtpHost, "127.0.0.1"), Setting(QRCodeGeneratorHelpers.SmtpPort, closedPort.ToString())))
            {
                Get<Button>(form, "buttonGenerateQRCodeByControls").PerformClick();
                var seen = Answer(Get<Button>(form, "btnMailQRCode").PerformClick, dialog =>
                {
                    if (dialog.GetType().Name == "MessageBoxForm")
                        dialog.AcceptButton.PerformClick();
                    else
                        Enter(dialog, "user@example.com");
                });

                Assert.Contains(seen, s => s.Contains("Failed to send QR Code to 'user@example.com'!"));
                String log = File.ReadAllText(Path.Combine(QRCodeGeneratorHelpers.ProgramFolder, "log", "logError.txt"));
                Assert.Contains("Failed to send QR Code to 'user@example.com'!", log);
            }
        }

        [Fact]
        public void SettingsDialogShowsAndSavesTheSettings()
        {
            using (QRCodeGeneratorGUI form = Open(Setting(QRCodeGeneratorHelpers.SmtpHost, "mail.test")))
            {
                String shown = null;
                Answer(Get<ToolStripMenuItem>(form, "tsmiSettings").PerformClick, dialog =>
                {
                    TextBox host = (TextBox)AllControls(dialog).Single(c => c.Name == "tbSmtpHost");
                    shown = host.Text;
                    host.Text = "smtp.changed.test";
                    ((CheckBox)AllControls(dialog).Single(c => c.Name == "cbDevMode")).Checked = true;
                    dialog.AcceptButton.PerformClick();
                });

                Assert.Equal("mail.test", shown);
                Assert.Equal("smtp.changed.test", QRCodeGeneratorHelpers.GetSetting(QRCodeGeneratorHelpers.SmtpHost));
                Assert.True(QRCodeGeneratorHelpers.isDevMode());
            }
        }

        [Fact]
        public void ExitAsksAndClosesOnlyOnYes()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                ToolStripMenuItem exit = Get<ToolStripMenuItem>(form, "tsmiExit");
                Assert.Single(Answer(exit.PerformClick, dialog => dialog.CancelButton.PerformClick()));
                Assert.True(form.Visible);

                Answer(exit.PerformClick, dialog => dialog.AcceptButton.PerformClick());
                Assert.True(form.IsDisposed || !form.Visible);
            }
        }

        [Fact]
        public void HelpSaysWhenTheManualIsMissingAndOpensItWhenThere()
        {
            using (Opener opener = new Opener())
            using (QRCodeGeneratorGUI form = Open())
            {
                ToolStripMenuItem help = Get<ToolStripMenuItem>(form, "tsmiHelp");
                String manual = QRCodeGeneratorHelpers.GetManualPath();
                Assert.Contains("not found!", AnswerOK(help.PerformClick).Single());

                File.WriteAllText(manual, "manual");
                Assert.Empty(AnswerOK(help.PerformClick));
                Assert.Equal(manual, opener.Opened());
            }
        }

        [Fact]
        public void VisitOnTheWebOpensTheManufacturerUrl()
        {
            using (Opener opener = new Opener())
            using (QRCodeGeneratorGUI form = Open(Setting(QRCodeGeneratorHelpers.ManufacturerUrl, "https://maker.example.org/")))
            {
                Get<ToolStripMenuItem>(form, "tsmiVisitTorveTiaOnTheWeb").PerformClick();
                Assert.Equal("https://maker.example.org/", opener.Opened());
            }
        }

        [Fact]
        public void AboutShowsProductVersionAndCopyright()
        {
            using (QRCodeGeneratorGUI form = Open())
            {
                String about = null;
                Answer(Get<ToolStripMenuItem>(form, "tsmiAbout").PerformClick, dialog =>
                {
                    about = AllControls(dialog).Single(c => c.Name == "lblAbout").Text;
                    dialog.AcceptButton.PerformClick();
                });

                Assert.Contains("QR-Code Generator for OTP Authenticator", about);
                Assert.Contains("Version 1.0.0 Build 135", about);
                Assert.Contains("Copyright", about);
            }
        }

        [Fact]
        public void DevModeTestButtonCopiesTheBuildNumber()
        {
            using (QRCodeGeneratorGUI form = Open(Setting(QRCodeGeneratorHelpers.DevMode, "1")))
            {
                Button test = Get<Button>(form, "btnTest");
                Assert.True(test.Visible);

                String buildNumber = QRCodeGeneratorHelpers.getProductInfo().CalcBuildNumber();
                Assert.Equal(": BuildNumber '" + buildNumber + "' copied to clipboard!", AnswerOK(test.PerformClick).Single());
                Assert.Equal(buildNumber, Clipboard.GetText());
                Assert.Equal((DateTime.Today - new DateTime(2026, 8, 1)).Days.ToString(), buildNumber);
            }
        }

        /// <summary>
        /// A desktop opener of the test's own, first on the PATH, that notes what it is asked to
        /// open.
        /// </summary>
        private sealed class Opener : IDisposable
        {
            private readonly String folder = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"));
            private readonly String path = Environment.GetEnvironmentVariable("PATH");

            public Opener()
            {
                Directory.CreateDirectory(folder);
                String script = Path.Combine(folder, "xdg-open");
                File.WriteAllText(script, "#!/bin/sh\nprintf '%s' \"$1\" > \"" + folder + "/opened.txt\"\n");
                System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
                Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            }

            public String Opened()
            {
                String file = Path.Combine(folder, "opened.txt");
                for (int i = 0; i < 100 && !File.Exists(file); i++)
                    System.Threading.Thread.Sleep(50);
                return File.ReadAllText(file);
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
