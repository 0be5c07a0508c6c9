using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TorveTia.ValraDex.Configuration;
using ZXing;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace QRCodeGenerator.Tests
{
    /// <summary>
    /// Opens the program's window on a settings file of the test's own, answers its file dialog and
    /// decodes the QR codes written.
    /// </summary>
    internal static class Harness
    {
        public static readonly String ExeFolder = Path.GetDirectoryName(typeof(QRCodeGeneratorGUI).Assembly.Location);

        /// <summary>
        /// A new program folder holding a copy of the shipped settings file, with the given changes.
        /// </summary>
        public static String NewProgramFolder(params KeyValuePair<CustomProperties, String>[] settings)
        {
            String folder = Path.Combine(Path.GetTempPath(), "qrcodegenerator-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(ExeFolder, "QRCodeGenerator.settings.config"), Path.Combine(folder, "QRCodeGenerator.settings.config"));
            QRCodeGeneratorHelpers.ProgramFolder = folder;
            foreach (KeyValuePair<CustomProperties, String> setting in settings)
                QRCodeGeneratorHelpers.GetSettings().SetValueString(setting.Key, setting.Value);
            return folder;
        }

        public static KeyValuePair<CustomProperties, String> Setting(CustomProperties property, String value)
        {
            return new KeyValuePair<CustomProperties, String>(property, value);
        }

        public static QRCodeGeneratorGUI Open(params KeyValuePair<CustomProperties, String>[] settings)
        {
            NewProgramFolder(settings);
            QRCodeGeneratorGUI form = new QRCodeGeneratorGUI();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Get<T>(object o, String field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Mono's file dialog: types the file name into its name box and presses Save.
        /// </summary>
        public static void SaveAs(Form fileDialog, String fileName)
        {
            object owner = fileDialog.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fileDialog);
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).Text = fileName;
            fileDialog.AcceptButton.PerformClick();
        }

        public static String Decode(String pngFile)
        {
            using (Bitmap bitmap = new Bitmap(pngFile))
            {
                return Decode(bitmap);
            }
        }

        /// <summary>
        /// The PNGs hold only the QR code on white, so they are read as pure QR codes: ZXing's
        /// finder-pattern search misses a few valid codes, and its 1D readers may take a row for
        /// another barcode.
        /// </summary>
        public static String Decode(Bitmap bitmap)
        {
            BarcodeReader reader = new BarcodeReader();
            reader.Options.PureBarcode = true;
            reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
            Result result = reader.Decode(bitmap);
            return result == null ? null : result.Text;
        }

        public static String TempPng()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
        }
    }
}
