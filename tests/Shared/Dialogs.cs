using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TestSupport
{
    /// <summary>
    /// Answers the modal dialogs that open while a test's action runs, so that no test waits on
    /// one.
    /// </summary>
    public static class Dialogs
    {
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

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                    yield return child;
            }
        }
    }
}
