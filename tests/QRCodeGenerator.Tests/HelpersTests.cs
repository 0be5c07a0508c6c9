using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Xml.Linq;
using Xunit;
using static QRCodeGenerator.Tests.Harness;

namespace QRCodeGenerator.Tests
{
    /// <summary>
    /// The rules the window and the command line share: the profile XML, the company-secret modes,
    /// the settings file and the command-line mode.
    /// </summary>
    public class HelpersTests
    {
        [Fact]
        public void ProfileXmlEscapesValuesAndHoldsTheCompanySecretOnlyForModesFiveToEight()
        {
            String xml = QRCodeGeneratorHelpers.buildOTPXML("A&B <C>", "1", "0", "0123456789ABCDEF", 4, "ACME");
            Assert.Contains("<ProfileName>A&amp;B &lt;C&gt;</ProfileName>", xml);
            XElement profile = XElement.Parse(xml);
            Assert.Equal("A&B <C>", profile.Element("ProfileName").Value);
            Assert.Equal("1", profile.Element("PINType").Value);
            Assert.Equal("0", profile.Element("PINSecurity").Value);
            Assert.Equal("0123456789ABCDEF", profile.Element("OTPSecret").Value);
            Assert.Equal("4", profile.Element("AlgorithmMode").Value);
            Assert.Null(profile.Element("CompanySecret"));

            Assert.Equal("ACME", XElement.Parse(QRCodeGeneratorHelpers.buildOTPXML("P", "0", "0", "S", 5, "ACME")).Element("CompanySecret").Value);
        }

        [Fact]
        public void CompanySecretIsRequiredForModesFiveToEightOnly()
        {
            Assert.False(QRCodeGeneratorHelpers.isInvalidCompanySecretMode(4, ""));
            Assert.True(QRCodeGeneratorHelpers.isInvalidCompanySecretMode(5, ""));
            Assert.True(QRCodeGeneratorHelpers.isInvalidCompanySecretMode(8, null));
            Assert.False(QRCodeGeneratorHelpers.isInvalidCompanySecretMode(9, ""));
            Assert.False(QRCodeGeneratorHelpers.isInvalidCompanySecretMode(6, "ACME"));
        }

        [Fact]
        public void SettingsRoundTripAndAMissingFileGivesTheDefaults()
        {
            String folder = NewProgramFolder();
            QRCodeGeneratorHelpers.GetSettings().SetValueString(QRCodeGeneratorHelpers.SmtpHost, "smtp.round.trip");
            Assert.Equal("smtp.round.trip", QRCodeGeneratorHelpers.GetSetting(QRCodeGeneratorHelpers.SmtpHost));

            File.Delete(Path.Combine(folder, "QRCodeGenerator.settings.config"));
            Assert.Equal("localhost", QRCodeGeneratorHelpers.GetSetting(QRCodeGeneratorHelpers.SmtpHost));
            Assert.False(QRCodeGeneratorHelpers.isDevMode());
            Assert.Equal(Path.Combine(folder, "manual.pdf"), QRCodeGeneratorHelpers.GetManualPath());
        }

        [Fact]
        public void CommandLineRefusesMissingOrInvalidArgumentsAndReportsWriteFailures()
        {
            NewProgramFolder();
            QRCodeGeneratorHelpers.InitLogger();
            String png = TempPng();

            Assert.Equal(1, Run(new NameValueCollection { { "output", png } }));
            Assert.Equal(1, Run(new NameValueCollection { { "otpsecret", "S" } }));
            Assert.Equal(1, Run(new NameValueCollection { { "otpsecret", "S" }, { "output", png }, { "algorithmmode", "6" } }));
            Assert.Equal(1, Run(new NameValueCollection { { "otpsecret", "S" }, { "output", png }, { "correctionlevel", "X" } }));
            Assert.False(File.Exists(png));

            String unwritable = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "missing-folder", "code.png");
            Assert.Equal(2, Run(new NameValueCollection { { "otpsecret", "S" }, { "output", unwritable } }));
            Assert.Contains(unwritable, File.ReadAllText(Path.Combine(QRCodeGeneratorHelpers.ProgramFolder, "log", "logError.txt")));
        }

        private static int Run(NameValueCollection parms)
        {
            return QRCodeGeneratorHelpers.GenerateQRCodeByParms(parms);
        }

        [Fact]
        public void CommandLineModeWritesThePngWithExitCodeZero()
        {
            String png = TempPng();
            String output;
            int exitCode = RunProgram("/otpsecret:0123456789ABCDEF /output:\"" + png + "\" /profilename:\"My Profile\" /algorithmmode:7 /companysecret:ACME /correctionlevel:Q", out output);

            Assert.Equal(0, exitCode);
            Assert.Equal(QRCodeGeneratorHelpers.buildOTPXML("My Profile", "0", "0", "0123456789ABCDEF", 7, "ACME"), Decode(png));

            Assert.NotEqual(0, RunProgram("/output:\"" + png + "\"", out output));
            Assert.Contains("otpsecret", output);
            Assert.Equal(2, RunProgram("/otpsecret:0123456789ABCDEF /output:\"" + png + "\" /profilename:\"A\u0001B\"", out output));
            Assert.Contains("0x01", output);
        }

        private static int RunProgram(String arguments, out String output)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(ExeFolder, "QRCodeGenerator.exe") + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (Process process = Process.Start(startInfo))
            {
                output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
