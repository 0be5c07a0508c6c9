using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TorveTia.ValraDex.Configuration;
using ZXing;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace QRCodeGenerator.Tests
{
    /// <summary>
    /// Opens the program's window on a settings file of the test's own, answers the modal dialogs
    /// that open meanwhile, and decodes the QR codes written.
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
        /// Runs action; each modal dialog that opens meanwhile is noted as "caption: message" and
        /// handed to answer, which must close it.
        /// </summary>
        public static List<String> Answer(Action action, Action<Form> answer)
        {
            List<String> seen = new List<String>();
            HashSet<Form> handled = new HashSet<Form>();
            Timer timer = new Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !handled.Contains(f)).ToList())
                {
                    handled.Add(f);
                    seen.Add(f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f));
                    try
                    {
                        answer(f);
                    }
                    catch (Exception)
                    {
                        f.Close();
                        throw;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return seen;
        }

        public static List<String> AnswerOK(Action action)
        {
            return Answer(action, f => f.AcceptButton.PerformClick());
        }

        /// <summary>
        /// Types text into the first text or combo box of the dialog, then presses its OK button.
        /// </summary>
        public static void Enter(Form dialog, String text)
        {
            AllControls(dialog).First(c => c is TextBox || c is ComboBox).Text = text;
            dialog.AcceptButton.PerformClick();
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

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }

        public static String Decode(String pngFile)
        {
            using (Bitmap bitmap = new Bitmap(pngFile))
            {
                return Decode(bitmap);
            }
        }

        public static String Decode(Bitmap bitmap)
        {
            Result result = new BarcodeReader().Decode(bitmap);
            return result == null ? null : result.Text;
        }

        public static String TempPng()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
        }
    }
}
