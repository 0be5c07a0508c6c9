using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Xml;
using TorveTia.QRCodeLibrary.Encoding;
using TorveTia.QRCodeLibrary.Encoding.Windows.Forms;
using TorveTia.QRCodeLibrary.Encoding.Windows.Render;
using TorveTia.ValraDex.Configuration;
using TorveTia.ValraDex.Conversion;
using TorveTia.ValraDex.Forms.Dialogs;
using TorveTia.ValraDex.Log;
using TorveTia.ValraDex.Network.Smtp;
using TorveTia.ValraDex.Text;

namespace QRCodeGenerator
{
    /// <summary>
    /// The program's settings, logging, OTP profile XML, mail and command-line mode, shared by the
    /// window and the command line.
    /// </summary>
    public static class QRCodeGeneratorHelpers
    {
        /// <summary>
        /// Day 0 of the build numbers that the test button computes (ProductInfo.CalcBuildNumber).
        /// </summary>
        private const String ProductBuildStart = "2026-08-01";

        public static readonly CustomProperties SmtpHost = new CustomProperties("SmtpHost", "localhost");
        public static readonly CustomProperties SmtpPort = new CustomProperties("SmtpPort", "25");
        public static readonly CustomProperties MailFrom = new CustomProperties("MailFrom", "qrcode@localhost");
        public static readonly CustomProperties SmtpUsername = new CustomProperties("SmtpUsername", "");
        public static readonly CustomProperties SmtpPassword = new CustomProperties("SmtpPassword", "");
        public static readonly CustomProperties DevMode = new CustomProperties("DevMode", "0");
        public static readonly CustomProperties LogLevel = new CustomProperties("LogLevel", "0");
        public static readonly CustomProperties ManualPath = new CustomProperties("ManualPath", "manual.pdf");
        public static readonly CustomProperties ManufacturerUrl = new CustomProperties("ManufacturerUrl", "https://www.example.com/");

        /// <summary>
        /// Every setting, in the order the settings dialog shows them.
        /// </summary>
        public static readonly CustomProperties[] Settings = { SmtpHost, SmtpPort, MailFrom, SmtpUsername, SmtpPassword, DevMode, LogLevel, ManualPath, ManufacturerUrl };

        /// <summary>
        /// The program's own folder, which holds its settings file and log folder.
        /// </summary>
        public static String ProgramFolder = Path.GetDirectoryName(typeof(QRCodeGeneratorHelpers).Assembly.Location);

        /// <summary>
        /// The private settings file; it is created empty, so that the defaults apply, when missing.
        /// </summary>
        public static SettingsHandler GetSettings()
        {
            return new SettingsHandler(Path.Combine(ProgramFolder, "QRCodeGenerator.settings.config"), true);
        }

        public static String GetSetting(CustomProperties property)
        {
            return GetSettings().GetValueString(property, property.DefaultValue);
        }

        public static void InitLogger()
        {
            SettingsHandler settings = GetSettings();
            LogFileHandler.setLogSetting(
                Path.Combine(ProgramFolder, "log"),
                settings.GetValueInt(LogLevel, LogLevel.GetDefaultValueAsInt()),
                true,
                settings.GetValueBoolean(DevMode));
        }

        public static bool isDevMode()
        {
            return GetSettings().GetValueBoolean(DevMode);
        }

        public static ProductInfo getProductInfo()
        {
            return new ProductInfo(new AssemblyInfo(typeof(QRCodeGeneratorHelpers).Assembly), ProductBuildStart);
        }

        /// <summary>
        /// Product name and version, e.g. "QR-Code Generator for OTP Authenticator v1.0.0".
        /// </summary>
        public static String GetVersion()
        {
            ProductInfo productInfo = getProductInfo();
            return productInfo.GetProductVersion(ProductInfo.PRODUCT_INFO_MODE.NAME_ONLY) + " v" + productInfo.GetProductVersion(ProductInfo.PRODUCT_INFO_MODE.VERSION_ONLY);
        }

        public static String GetDialogCaption()
        {
            return GetDialogCaption(null);
        }

        public static String GetDialogCaption(String method)
        {
            return MessageBoxX.GetDialogCaption(GetVersion(), method);
        }

        /// <summary>
        /// A relative manual path counts from the program's folder.
        /// </summary>
        public static String GetManualPath()
        {
            return Path.Combine(ProgramFolder, GetSetting(ManualPath));
        }

        public static String GetManufacturerUrl()
        {
            return GetSetting(ManufacturerUrl);
        }

        /// <summary>
        /// Opens a file or web address with the desktop's opener. Mono on Linux no longer hands
        /// Process.Start(target) on to it, so xdg-open is started there directly.
        /// </summary>
        public static void OpenWithDesktop(String target)
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false });
            else
                Process.Start(target);
        }

        /// <summary>
        /// Modes 5 to 8 are the algorithm modes whose formula holds the company secret.
        /// </summary>
        public static bool isCompanySecretMode(int algorithmMode)
        {
            return algorithmMode >= 5 && algorithmMode <= 8;
        }

        public static bool isInvalidCompanySecretMode(int algorithmMode, String companySecret)
        {
            return isCompanySecretMode(algorithmMode) && companySecret.isEmptyString();
        }

        /// <summary>
        /// The OTP profile as XML, each value in its own element and escaped by the XML writer. The
        /// company secret is only written for the modes that use it.
        /// </summary>
        public static String buildOTPXML(String profileName, String pinType, String pinSecurity, String otpSecret, int algorithmMode, String companySecret)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;
            settings.NewLineChars = "\r\n";

            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                writer.WriteStartElement("OTPProfile");
                writer.WriteElementString("ProfileName", profileName);
                writer.WriteElementString("PINType", pinType);
                writer.WriteElementString("PINSecurity", pinSecurity);
                writer.WriteElementString("OTPSecret", otpSecret);
                writer.WriteElementString("AlgorithmMode", algorithmMode.ToString());
                if (isCompanySecretMode(algorithmMode))
                    writer.WriteElementString("CompanySecret", companySecret);
                writer.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Mails the QR code PNG as an attachment through the SMTP server of the settings; throws
        /// when sending fails.
        /// </summary>
        public static void SendQRCodeTo(String recipient, String attachmentPath)
        {
            SettingsHandler settings = GetSettings();
            MailManager.testEmailSettings(
                recipient,
                settings.GetValueString(MailFrom, MailFrom.DefaultValue),
                "QR-Code",
                "The QR code of your OTP profile is attached.",
                MailPriority.Normal,
                new List<String>() { attachmentPath },
                settings.GetValueString(SmtpHost, SmtpHost.DefaultValue),
                settings.GetValueInt(SmtpPort, SmtpPort.GetDefaultValueAsInt()),
                settings.GetValueString(SmtpUsername, SmtpUsername.DefaultValue),
                settings.GetValueString(SmtpPassword, SmtpPassword.DefaultValue));
        }

        public const String ARG_PROFILE_NAME = "profilename";
        public const String ARG_PIN_TYPE = "pintype";
        public const String ARG_PIN_SECURITY = "pinsecurity";
        public const String ARG_OTP_SECRET = "otpsecret";
        public const String ARG_ALGORITHM_MODE = "algorithmmode";
        public const String ARG_COMPANY_SECRET = "companysecret";
        public const String ARG_CORRECTION_LEVEL = "correctionlevel";
        public const String ARG_OUTPUT = "output";

        public static String[] GetCommandLineArgumentKeys()
        {
            return new String[] { ARG_PROFILE_NAME, ARG_PIN_TYPE, ARG_PIN_SECURITY, ARG_OTP_SECRET, ARG_ALGORITHM_MODE, ARG_COMPANY_SECRET, ARG_CORRECTION_LEVEL, ARG_OUTPUT };
        }

        /// <summary>
        /// The command-line mode: writes the QR code of the profile XML as a PNG file. Returns the
        /// exit code: 0 when written, 1 for a missing or invalid argument, 2 when writing fails.
        /// </summary>
        public static int GenerateQRCodeByParms(NameValueCollection parms)
        {
            String otpSecret = parms[ARG_OTP_SECRET];
            String output = parms[ARG_OUTPUT];
            String companySecret = parms[ARG_COMPANY_SECRET];
            int algorithmMode = ConversionFunctions.toInt32(parms[ARG_ALGORITHM_MODE], 0);
            ErrorCorrectionLevel level;

            if (otpSecret.isEmptyString())
                return Fail(1, "Missing argument /" + ARG_OTP_SECRET + ":<OTP secret>");
            if (output.isEmptyString())
                return Fail(1, "Missing argument /" + ARG_OUTPUT + ":<PNG file>");
            if (isInvalidCompanySecretMode(algorithmMode, companySecret))
                return Fail(1, "Missing argument /" + ARG_COMPANY_SECRET + ":<company secret> for algorithm mode " + algorithmMode);
            if (!Enum.TryParse(parms[ARG_CORRECTION_LEVEL] ?? "M", true, out level) || !Enum.IsDefined(typeof(ErrorCorrectionLevel), level))
                return Fail(1, "Invalid argument /" + ARG_CORRECTION_LEVEL + ": use L, M, Q or H");

            String xml = buildOTPXML(
                parms[ARG_PROFILE_NAME] ?? "",
                parms[ARG_PIN_TYPE] ?? "0",
                parms[ARG_PIN_SECURITY] ?? "0",
                otpSecret,
                algorithmMode,
                companySecret);

            try
            {
                using (QrCodeGraphicControl control = new QrCodeGraphicControl())
                {
                    control.Size = new Size(350, 350);
                    control.QuietZoneModule = QuietZoneModules.Two;
                    control.ErrorCorrectLevel = level;
                    control.Text = xml;
                    control.saveToImagePng(output);
                }
            }
            catch (Exception ex)
            {
                LogFileHandler.writeToLogFileError("GenerateQRCodeByParms(): failed to write '" + output + "'", ex);
                return Fail(2, "Failed to write '" + output + "': " + ex.Message);
            }

            Console.WriteLine("QR code written to '" + output + "'.");
            return 0;
        }

        private static int Fail(int exitCode, String message)
        {
            Console.Error.WriteLine(message);
            return exitCode;
        }
    }
}
