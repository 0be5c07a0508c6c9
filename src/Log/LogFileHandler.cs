/*
 * Writes text to info, error and dev log files kept in one base folder, and can also echo the text
 * to the console. The configuration lives in static fields: file names, the base folder, a numeric
 * level, a timestamp flag and a dev switch. Every path goes through getLogBaseFolder, which
 * creates a "log" folder beside the application if no folder was set. Leveled writes go ahead only
 * when the configured level is at least the message's level. All file output goes through
 * FileSystemFunctions.WriteToTextFile, and the timestamp setting is passed as its last argument.
 */
using System;
using TorveTia.ValraDex.FileSystem;
using TorveTia.ValraDex.Runtime;
using System.Collections.Specialized;
using System.IO;

namespace TorveTia.ValraDex.Log
{

    /// <summary>
    /// The class is static and its state is process-wide, so a setter changes the behaviour for
    /// every caller.
    /// </summary>
    public static class LogFileHandler
    {
        /// <summary>
        /// These names are relative; getLogFileInfo, getLogFileError and getLogFileDev join them to
        /// the base folder.
        /// </summary>
        private static String log_file_dev = "logDev.txt";
        private static String log_file_error = "logError.txt";
        private static String log_file_info = "logInfo.txt";
        /// <summary>
        /// Null means not yet chosen, and getLogBaseFolder fills it in on first use.
        /// </summary>
        private static String log_base_folder = null;

        /// <summary>
        /// The default level 0 lets through only leveled messages whose level is 0 or lower. It
        /// also makes writeToLogFileError(message, exception) log only the exception message.
        /// </summary>
        private static int log_level = 0;
        private static bool write_timestamp = false;

        /// <summary>
        /// Dev writes stay off until setLogSetting passes true; no other member changes this flag.
        /// </summary>
        private static bool write_to_dev = false;

        /// <summary>
        /// Sets the folder first, which creates it on disk when it does not exist, and then stores
        /// the other settings.
        /// </summary>
        public static void setLogSetting(String logBaseFolder, int logLevel, bool writeTimeStamp, bool writeToDev)
        {
            setLogBaseFolder(logBaseFolder);
            LogFileHandler.log_level = logLevel;
            LogFileHandler.write_timestamp = writeTimeStamp;
            LogFileHandler.write_to_dev = writeToDev;
        }
        public static void setWriteTimeStamp(bool writeTimeStamp)
        {
            write_timestamp = writeTimeStamp;
        }
        public static bool writeTimeStamp()
        {
            return write_timestamp;
        }

        public static void setLogLevel(int logLevel)
        {
            log_level = logLevel;
        }
        public static int getLogLevel()
        {
            return log_level;
        }

        /// <summary>
        /// The folder is created immediately if missing, so a null argument makes
        /// Directory.CreateDirectory throw before anything is stored beyond the field.
        /// </summary>
        public static void setLogBaseFolder(String logBaseFolder)
        {
            LogFileHandler.log_base_folder = logBaseFolder;
            if (!Directory.Exists(LogFileHandler.log_base_folder))
            {
                Directory.CreateDirectory(LogFileHandler.log_base_folder);
            }
        }

        /* always use this function to get log_base_folder */
        public static String getLogBaseFolder()
        {
            /* if not set, let log_base_folder be the "log" folder inside the folder of the application */
            if (LogFileHandler.log_base_folder == null)
            {
                // The folder is resolved from ReflectionHelpers.GetApplicationExecutionPath,
                // created if needed and then cached in the field.
                LogFileHandler.log_base_folder = Path.Combine(ReflectionHelpers.GetApplicationExecutionPath(), "log");
                if (!Directory.Exists(LogFileHandler.log_base_folder))
                {
                    Directory.CreateDirectory(LogFileHandler.log_base_folder);
                }
            }
            return LogFileHandler.log_base_folder;
        }

        public static void createLogBaseFolder()
        {
            FileSystemFunctions.CreateFullPath(getLogBaseFolder());
        }

        public static void setLogFileNameDev(String filename)
        {
            log_file_dev = filename;
        }

        public static void setLogFileNameError(String filename)
        {
            log_file_error = filename;
        }

        public static void setLogFileNameInfo(String filename)
        {
            log_file_info = filename;
        }

        public enum LOG_FILE_TYPES
        {
            INFO, ERROR, DEV
        }

        /// <summary>
        /// Builds a name from the prefix and a type suffix, separate from the fixed file names the
        /// write methods use. For example, prefix "app" with ERROR gives "appError.log", and with
        /// asAbsolutePath true that name is joined to the base folder.
        /// </summary>
        public static String GetLogFileName(String prefix, LOG_FILE_TYPES logFileType, bool asAbsolutePath)
        {
            String filename = prefix;
            switch (logFileType)
            {
                case LOG_FILE_TYPES.DEV:
                    filename += "Dev.log";
                    break;
                case LOG_FILE_TYPES.ERROR:
                    filename += "Error.log";
                    break;
                // Any value outside the three named cases also falls back to the Info suffix.
                case LOG_FILE_TYPES.INFO:
                default:
                    filename += "Info.log";
                    break;
            }
            if (asAbsolutePath)
            {
                filename = Path.Combine(getLogBaseFolder(), filename);
            }
            return filename;
        }

        public static String GetLogFileInfoNameOnly()
        {
            return LogFileHandler.log_file_info;
        }

        public static String GetLogFileErrorNameOnly()
        {
            return LogFileHandler.log_file_error;
        }

        public static String GetLogFileDevNameOnly()
        {
            return LogFileHandler.log_file_dev;
        }

        /// <summary>
        /// The three path getters may create the base folder as a side effect, through
        /// getLogBaseFolder.
        /// </summary>
        public static String getLogFileInfo()
        {
            return Path.Combine(getLogBaseFolder(), LogFileHandler.log_file_info);
        }

        public static String getLogFileError()
        {
            return Path.Combine(getLogBaseFolder(), LogFileHandler.log_file_error);
        }

        public static String getLogFileDev()
        {
            return Path.Combine(getLogBaseFolder(), LogFileHandler.log_file_dev);
        }

        /// <summary>
        /// Clears the file by writing empty text with the append argument false, where the append
        /// methods pass true.
        /// </summary>
        public static void clearLogFileInfo()
        {
            String s = getLogFileInfo();
            FileSystemFunctions.WriteToTextFile(s, "", false, false, true, false);
        }

        public static void clearLogFileError()
        {
            String s = getLogFileError();
            FileSystemFunctions.WriteToTextFile(s, "", false, false, true, false);
        }

        public static void clearLogFileDev()
        {
            String s = getLogFileDev();
            FileSystemFunctions.WriteToTextFile(s, "", false, false, true, false);
        }

        /// <summary>
        /// Returns whatever FileSystemFunctions.DeleteFile reports for the info file's full path.
        /// </summary>
        public static bool killLogFileInfo()
        {
            return FileSystemFunctions.DeleteFile(getLogFileInfo());
        }

        public static bool killLogFileDev()
        {
            return FileSystemFunctions.DeleteFile(getLogFileDev());
        }

        public static bool killLogFileError()
        {
            return FileSystemFunctions.DeleteFile(getLogFileError());
        }

        /// <summary>
        /// Appends an empty line with the timestamp argument false, so it adds only a separator.
        /// </summary>
        public static void writeToLogFileInfo()
        {
            String s = getLogFileInfo();
            FileSystemFunctions.WriteToTextFile(s, "", true, true, true, false);
        }

        /// <summary>
        /// Builds the entry as "Class.Method: content", for example "Job.Run: started", and writes
        /// it without any level check.
        /// </summary>
        public static void writeToLogFileInfo(String ClassName, String MethodName, String Content)
        {
            Content = ClassName + "." + MethodName + ": " + Content;
            writeToLogFileInfo(Content);
        }

        public static void writeToLogFileInfo(String strContent)
        {
            String s = getLogFileInfo();
            FileSystemFunctions.WriteToTextFile(s, strContent, true, true, true, LogFileHandler.writeTimeStamp());
        }

        /// <summary>
        /// Level gate: with a configured level of 2, a message of level 1 or 2 is written and one
        /// of level 3 is skipped.
        /// </summary>
        public static void writeToLogFileInfo(String strContent, int intLogLevel)
        {
            if (LogFileHandler.getLogLevel() >= intLogLevel)
            {
                String s = getLogFileInfo();
                FileSystemFunctions.WriteToTextFile(s, strContent, true, true, true, LogFileHandler.writeTimeStamp());
            }
        }

        public static void writeToLogFileInfo(String strContent, int intLogLevel, bool blnWriteLine)
        {
            if (LogFileHandler.getLogLevel() >= intLogLevel)
            {
                String s = getLogFileInfo();
                FileSystemFunctions.WriteToTextFile(s, strContent, true, blnWriteLine, true, LogFileHandler.writeTimeStamp());
            }
        }

        /// <summary>
        /// This overload takes its own timestamp flag and ignores the stored write_timestamp
        /// setting.
        /// </summary>
        public static void writeToLogFileInfo(String strContent, int intLogLevel, bool blnWriteLine, bool writeTimeStamp)
        {
            if (LogFileHandler.getLogLevel() >= intLogLevel)
            {
                String s = getLogFileInfo();
                FileSystemFunctions.WriteToTextFile(s, strContent, true, blnWriteLine, true, writeTimeStamp);
            }
        }

        /// <summary>
        /// Either target can be switched off alone, and with both false nothing happens.
        /// </summary>
        public static void writeToLogFileInfoAndConsole(bool writeToLog, bool writeToConsole)
        {
            if (writeToLog) writeToLogFileInfo();
            if (writeToConsole) Console.WriteLine();
        }

        public static void writeToLogFileInfoAndConsole(String content, bool writeToLog, bool writeToConsole)
        {
            if (writeToLog) writeToLogFileInfo(content);
            if (writeToConsole) Console.WriteLine(content);
        }

        /// <summary>
        /// Writes to the error file and the console without any level check.
        /// </summary>
        public static void writeToLogFileErrorAndConsole(String content)
        {
            writeToLogFileError(content);
            Console.WriteLine(content);
        }

        public static void writeToLogFileError()
        {
            String s = getLogFileError();
            // Appends an empty line only, like writeToLogFileInfo().
            FileSystemFunctions.WriteToTextFile(s, "", true, true, true, false);
        }

        public static void writeToLogFileError(String strContent)
        {
            String s = getLogFileError();
            FileSystemFunctions.WriteToTextFile(s, strContent, true, true, true, LogFileHandler.writeTimeStamp());
        }

        /// <summary>
        /// Always writes the full ex.ToString(), which includes the stack trace, whatever the
        /// level.
        /// </summary>
        public static void writeToLogFileErrorFullException(String strMessage, System.Exception ex)
        {
            String s = getLogFileError();
            String sContent = strMessage;

            sContent += "\r\n" + ex.ToString() + "\r\n";

            FileSystemFunctions.WriteToTextFile(s, sContent, true, true, true, LogFileHandler.writeTimeStamp());
        }
        public static void writeToLogFileError(String ClassName, String MethodName, String Message)
        {
            Message = ClassName + "." + MethodName + ": " + Message;
            writeToLogFileError(Message);
        }

        public static void writeToLogFileError(String ClassName, String MethodName, String Message, System.Exception ex)
        {
            Message = ClassName + "." + MethodName + ": " + Message;
            writeToLogFileError(Message, ex);
        }

        /// <summary>
        /// The amount of exception detail depends on the level: at level 0 only ex.Message is added
        /// on a new line, and at any other level the full ex.ToString() is added.
        /// </summary>
        public static void writeToLogFileError(String strMessage, System.Exception ex)
        {
            String s = getLogFileError();
            String sContent = strMessage;
            // No level filter applies here, so the entry is always written and only its detail
            // varies.
            if (getLogLevel() == 0)
            {
                sContent += "\r\n" + ex.Message;
            }
            else
            {
                sContent += "\r\n" + ex.ToString() + "\r\n";
            }

            FileSystemFunctions.WriteToTextFile(s, sContent, true, true, true, LogFileHandler.writeTimeStamp());
        }

        /// <summary>
        /// The level-0 branch is reached only when intLogLevel is 0 or lower, and then ex.Message
        /// is joined to the message with no separator.
        /// </summary>
        public static void writeToLogFileError(String strMessage, System.Exception ex, int intLogLevel)
        {
            if (LogFileHandler.getLogLevel() >= intLogLevel)
            {
                String s = getLogFileError();
                String sContent = strMessage;
                if (getLogLevel() == 0)
                {
                    sContent += ex.Message;
                }
                else
                {
                    sContent += "\r\n" + ex.ToString() + "\r\n";
                }
                FileSystemFunctions.WriteToTextFile(s, sContent, true, true, true, LogFileHandler.writeTimeStamp());
            }
        }

        /// <summary>
        /// This overload without arguments reports the dev switch and writes nothing.
        /// </summary>
        public static bool writeToLogFileDev()
        {
            return write_to_dev;
        }

        public static bool writeToLogFileDev(String ClassName, String MethodName, String strContent, int intLogLevel)
        {
            strContent = ClassName + "." + MethodName + ": " + strContent;
            return writeToLogFileDev(strContent, intLogLevel);
        }

        /// <summary>
        /// Returns true when the entry is skipped because dev output is off or the level is too
        /// low; otherwise it returns WriteToTextFile's result.
        /// </summary>
        public static bool writeToLogFileDev(String strContent, int intLogLevel)
        {
            if (writeToLogFileDev() && LogFileHandler.getLogLevel() >= intLogLevel)
            {
                String s = getLogFileDev();
                return FileSystemFunctions.WriteToTextFile(s, strContent, true, true, true, LogFileHandler.writeTimeStamp());
            }
            // A skipped entry counts as success, so callers cannot tell it apart from a completed
            // write.
            return true;
        }

        /// <summary>
        /// Appends one "key=value" line per entry straight after the content and then passes the
        /// result through the same dev gate again.
        /// </summary>
        public static void writeToLogFileDev(String strContent, NameValueCollection collection, int intLogLevel)
        {
            if (writeToLogFileDev() && LogFileHandler.getLogLevel() >= intLogLevel)
            {
                foreach (String key in collection.Keys)
                {
                    strContent += key + "=" + collection[key] + "\r\n";
                }
                writeToLogFileDev(strContent, intLogLevel);
            }
        }

        /// <summary>
        /// Writes to the console only, never to a file, gated by the same level check as the
        /// leveled file writes.
        /// </summary>
        public static void writeToGagi(String strContent, int intLogLevel, bool blnWriteTimestamp)
        {
            if (LogFileHandler.getLogLevel() >= intLogLevel)
            {
                if (blnWriteTimestamp) Console.WriteLine(DateTime.Now + ": " + strContent);
                else Console.WriteLine(strContent);
            }
        }

        /// <summary>
        /// Checks the resolved full path, so the call can create the base folder even though the
        /// file is only queried.
        /// </summary>
        public static bool ExistsLogFileInfo()
        {
            return FileSystemFunctions.FileExists(getLogFileInfo());
        }

        public static bool ExistsLogFileError()
        {
            return FileSystemFunctions.FileExists(getLogFileError());
        }

        public static bool ExistsLogFileDev()
        {
            return FileSystemFunctions.FileExists(getLogFileDev());
        }
    }
}
