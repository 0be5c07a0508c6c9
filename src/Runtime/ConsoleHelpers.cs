using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;

namespace TorveTia.ValraDex.Runtime
{
    /// <summary>
    /// Lets a windowed program talk to the console it was started from.
    /// </summary>
    public static class ConsoleHelpers
    {
        private const int ATTACH_PARENT_PROCESS = -1;

        [DllImport("kernel32.dll")]
        private static extern bool AttachConsole(int processId);

        [DllImport("kernel32.dll")]
        private static extern bool FreeConsole();

        /// <summary>
        /// Only Windows starts a windowed program without a console; elsewhere it already has the
        /// one it was started from.
        /// </summary>
        private static bool IsWindows()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT;
        }

        public static void InitConsoleHandles()
        {
            if (IsWindows())
                AttachConsole(ATTACH_PARENT_PROCESS);
        }

        /// <summary>
        /// sendEnter presses Enter in the console, so that the prompt shows again after the
        /// program's output (Windows only).
        /// </summary>
        public static void ReleaseConsoleHandles(bool sendEnter)
        {
            Console.Out.Flush();
            if (IsWindows())
            {
                if (sendEnter)
                    System.Windows.Forms.SendKeys.SendWait("{ENTER}");
                FreeConsole();
            }
        }

        /// <summary>
        /// The values of the given keys in the program's arguments, written as /key:value or
        /// -key:value; keys are matched without regard to case, and other arguments are left out.
        /// </summary>
        public static NameValueCollection GetCommandLineArgs(String[] keys)
        {
            NameValueCollection collection = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            String[] args = Environment.GetCommandLineArgs();

            // Element 0 is the executable itself.
            for (int i = 1; i < args.Length; i++)
            {
                String arg = args[i].TrimStart('/', '-');
                int split = arg.IndexOf(':');
                String key = split < 0 ? arg : arg.Substring(0, split);
                String value = split < 0 ? "" : arg.Substring(split + 1);

                foreach (String k in keys)
                {
                    if (k.Equals(key, StringComparison.OrdinalIgnoreCase))
                        collection[k] = value;
                }
            }

            return collection;
        }
    }
}
