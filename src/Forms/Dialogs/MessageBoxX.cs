/*
 * Wraps Windows Forms message boxes for plain, information, warning and error messages. The
 * information, warning and one error overload build their caption with GetDialogCaption; the other
 * error overloads use the method name alone as the caption. Every error overload also passes the
 * exception to LogFileHandler with a "sender(method): " prefix. Logging happens only after the
 * user closes the box, because MessageBox.Show blocks until it is dismissed. The error overloads
 * differ in what they show: the exception message, the full exception text, or a caller's message.
 */
using System;
using System.Windows.Forms;
using TorveTia.ValraDex.Log;

namespace TorveTia.ValraDex.Forms.Dialogs
{
	public static class MessageBoxX
	{
		/// <summary>
		/// Shows Messagebox with specified text.
		/// </summary>
		/// <param name="text"></param>
		public static void Show(string text)
		{
            MessageBox.Show(text);
		}

        /// <summary>
        /// Returns ProductVersion alone when caption is null or empty; otherwise it joins the two,
        /// so "App 1.0" and "Save" give "App 1.0 :: Save". A null ProductVersion with a caption
        /// gives " :: Save", since concatenation treats null as empty.
        /// </summary>
        public static string GetDialogCaption(string ProductVersion, string caption)
        {
            string ret = "";
            ret = ProductVersion;
            if (!String.IsNullOrEmpty(caption)) {
                ret = ret + " :: " + caption;
            }
            return ret;
        }

		/// <summary>
		/// Shows given message as information
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="method"></param>
		/// <param name="message"></param>
        public static void ShowApplicationInfo(string sender, string method, string message)
		{
            string sCaption = GetDialogCaption(sender, method);
            MessageBox.Show(message, sCaption, MessageBoxButtons.OK , MessageBoxIcon.Asterisk);
		}
        
		/// <summary>
		/// Shows given message aa warning
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="method"></param>
		/// <param name="message"></param>
		public static void ShowApplicationWarning(string sender, string method, string message)
		{
            string sCaption = GetDialogCaption(sender, method);
            MessageBox.Show(message, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

        /// <summary>
        /// Shows only ex.Message, captioned by the method name, while the log entry receives the
        /// whole exception.
        /// </summary>
        public static void ShowApplicationException(string sender, string method, Exception ex)
		{
			// ex.Message is a format argument, not the format itself, so braces in it are shown as
			// they are.
			string message = string.Format("An error has occured:\r\n\r\n{0}", ex.Message);
			MessageBox.Show(message, method, MessageBoxButtons.OK, MessageBoxIcon.Error);
			LogFileHandler.writeToLogFileErrorFullException(sender + "(" + method + "): ", ex);
		}

        public static void ShowApplicationException(string sender, string method, string message, Exception ex)
        {
            // message is not used as a format string, so braces in it are shown as they are.
            message = message + "\r\n\r\n" + ex.Message;
            string sCaption = GetDialogCaption(sender, method);
            MessageBox.Show(message, sCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Unlike the other overloads, the log prefix here includes the combined message text
            // as well.
            LogFileHandler.writeToLogFileErrorFullException(sender + "(" + method + "): " + message, ex);
        }

		public static void ShowApplicationException(IWin32Window owner, string sender, string method, Exception ex)
		{
			// ex.ToString() includes the exception type and stack trace, so the user sees far more
			// than in the overload without an owner.
			string message = string.Format("An error has occured:\r\n\r\n{0}", ex.ToString());
			MessageBox.Show(owner, message, method, MessageBoxButtons.OK, MessageBoxIcon.Error);
			LogFileHandler.writeToLogFileErrorFullException(sender + "(" + method + "): ", ex);
		}

        /// <summary>
        /// The caller's message is shown unchanged; ex goes only to the log and is not displayed.
        /// </summary>
        public static void ShowApplicationException(IWin32Window owner, string sender, string method, string message, Exception ex)
        {
            MessageBox.Show(owner, message, method, MessageBoxButtons.OK, MessageBoxIcon.Error);
            LogFileHandler.writeToLogFileErrorFullException(sender + "(" + method + "): ", ex);
        }
	}
}
