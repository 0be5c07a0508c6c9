/*
 * Starts the QR code generator either as a command-line tool or as a window. With arguments it
 * attaches console handles, parses them against the known keys, generates the code and uses the
 * generator's result as the exit code; without arguments it runs the GUI form.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using TorveTia.ValraDex.Text;
using TorveTia.ValraDex.Runtime;

namespace QRCodeGenerator
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {            

            try
            {
                // Both calls must come before the first window is created.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                string[] args = Environment.GetCommandLineArgs();                

                QRCodeGeneratorHelpers.InitLogger();

                // GetCommandLineArgs puts the program path at index 0, so Length > 1 means at
                // least one real argument.
                if (args != null && args.Length > 1)
                {
                    ConsoleHelpers.InitConsoleHandles();

                    NameValueCollection outputCollection = ConsoleHelpers.GetCommandLineArgs(QRCodeGeneratorHelpers.GetCommandLineArgumentKeys());
                    int iCheck = QRCodeGeneratorHelpers.GenerateQRCodeByParms(outputCollection);

                    Environment.ExitCode = iCheck;
                    ConsoleHelpers.ReleaseConsoleHandles(false);

                }
                else
                {
                    Application.Run(new QRCodeGeneratorGUI());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // A failure outside GenerateQRCodeByParms must not end with exit code 0.
                Environment.ExitCode = 2;
            }
        }

       
    }
}
