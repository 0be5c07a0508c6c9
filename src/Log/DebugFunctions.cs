/*
 * Keeps two independent switchable log channels, info and dev, each holding a file name and an
 * on/off flag in static fields. Setters fill those fields, and the write overloads check the
 * channel's flag before doing anything. They then fall through to the five-argument form, which
 * prefixes the current time and hands the text to FileSystemFunctions.WriteToTextFile. Both
 * channels are off and their file names null until SetLogFileNameInfo, SetLogFileNameDev or
 * setDebugInfo is called.
 */
using System;

namespace TorveTia.ValraDex.Log
{

    /// <summary>
    /// All members are static, so every caller in the process shares one configuration.
    /// </summary>
    public class DebugFunctions
    {
        /// <summary>
        /// Null until SetLogFileNameInfo runs, and the single-argument info overload then passes
        /// null as the file name.
        /// </summary>
        private static String _logFileNameInfo;
        private static String _logFileNameDev;
        /// <summary>
        /// Both flags default to false, so nothing is written before they are switched on.
        /// </summary>
        private static bool _writeInfo;
        private static bool _writeDev;

        /// <summary>
        /// Dev entries are stamped as "time: text", while info entries use a space, "time text";
        /// the last argument to WriteToTextFile is always false here.
        /// </summary>
        public static void WriteToLogFileDev(String filename, String text, bool append, bool writeLine, bool writeCondition)
        {
            if (_writeDev)
            {
                FileSystem.FileSystemFunctions.WriteToTextFile(filename, DateTime.Now + ": " + text, append, writeLine, writeCondition, false);
            }
        }

        /// <summary>
        /// Uses true for all three flags, the same values every shorter overload ends up passing.
        /// </summary>
        public static void WriteToLogFileDev(String filename, String text)
        {
            if (_writeDev)
            {
                WriteToLogFileDev(filename, text, true, true, true);
            }
        }

        /// <summary>
        /// Writes to whatever file name was last set for the dev channel.
        /// </summary>
        public static void WriteToLogFileDev(String text)
        {
            if (_writeDev)
            {
                WriteToLogFileDev(GetLogFileNameDev(), text);
            }
        }

        /// <summary>
        /// The text gets a line break, then one "key=value" line per entry, before it goes to the
        /// dev file; for example "req" with a=1 becomes "req\r\na=1\r\n". An empty collection
        /// leaves only the added line break.
        /// </summary>
        public static void WriteToLogFileDev(String text, System.Collections.Specialized.NameValueCollection collection)
        {
            if (_writeDev)
            {
                text += "\r\n";
                foreach (String key in collection.Keys)
                {
                    text += key + "=" + collection[key] + "\r\n";
                }
                WriteToLogFileDev(text);
            }
        }
        public static void WriteToLogFileInfo(String filename, String text, bool append, bool writeLine, bool writeCondition)
        {
            if (_writeInfo)
            {
                // The timestamp comes from DateTime.Now's default string form, so its layout
                // follows the current culture.
                FileSystem.FileSystemFunctions.WriteToTextFile(filename, DateTime.Now + " " + text, append, writeLine, writeCondition, false);
            }
        }

        public static void WriteToLogFileInfo(String filename, String text)
        {
            if (_writeInfo)
            {
                WriteToLogFileInfo(filename, text, true, true, true);
            }
        }

        public static void WriteToLogFileInfo(String text)
        {
            if (_writeInfo)
            {
                WriteToLogFileInfo(GetLogFileNameInfo(), text);
            }
        }

        /// <summary>
        /// Setting a name also sets that channel's flag, so passing false here silences the
        /// channel.
        /// </summary>
        public static void SetLogFileNameDev(String filename, bool writeDevInfos)
        {
            _logFileNameDev = filename;
            _writeDev = writeDevInfos;
        }

        public static void SetLogFileNameInfo(String filename, bool writeInfos)
        {
            _logFileNameInfo = filename;
            _writeInfo = writeInfos;
        }

        public static String GetLogFileNameInfo()
        {
            return _logFileNameInfo;
        }

        public static String GetLogFileNameDev()
        {
            return _logFileNameDev;
        }

        /// <summary>
        /// Changes only the flags and keeps the file names already set.
        /// </summary>
        public static void setDebugInfo(bool writeInfo, bool writeDev)
        {
            _writeInfo = writeInfo;
            _writeDev = writeDev;
        }

    }
}
