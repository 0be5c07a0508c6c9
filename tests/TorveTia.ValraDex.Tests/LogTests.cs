/*
 * Checks that LogFileHandler and DebugFunctions write only what their level and switches allow,
 * and that EventLogHandler reaches Mono's local event log. Both file loggers keep static settings
 * that each setter changes for all later writes, so the order of calls inside a test matters.
 * DebugFunctions is switched off again at the end so the setting does not carry into other tests.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TorveTia.ValraDex.Log;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class LogTests
    {
        [Fact]
        public void LogFilesReceiveWhatTheLevelAndSwitchesAllow()
        {
            String folder = Path.Combine(Temp.NewFolder(), "log");
            // Level 1 with both switches off: creates the folder, writes level-1 messages and
            // drops level 2.
            LogFileHandler.setLogSetting(folder, 1, false, false);
            Assert.True(Directory.Exists(folder));

            LogFileHandler.writeToLogFileInfo("shown", 1);
            LogFileHandler.writeToLogFileInfo("hidden", 2);
            // The three-part overload writes "Class.Method: named".
            LogFileHandler.writeToLogFileInfo("Class", "Method", "named");
            Assert.Equal(new[] { "shown", "Class.Method: named" }, File.ReadAllLines(LogFileHandler.getLogFileInfo()));

            LogFileHandler.writeToLogFileError("failed", new InvalidOperationException("boom"));
            // The parameterless call appends an empty line after the exception text.
            LogFileHandler.writeToLogFileError();
            String[] errors = File.ReadAllLines(LogFileHandler.getLogFileError());
            Assert.Equal("failed", errors[0]);
            Assert.StartsWith("System.InvalidOperationException: boom", errors[1]);
            Assert.Equal("", errors.Last());

            // Dev logging is off here, so the call reports true yet creates no file.
            Assert.True(LogFileHandler.writeToLogFileDev("dev", 0));
            Assert.False(LogFileHandler.ExistsLogFileDev());
            LogFileHandler.setLogSetting(folder, 0, true, true);
            // The pairs are written straight after the message, giving "devk=v".
            LogFileHandler.writeToLogFileDev("dev", new NameValueCollection { { "k", "v" } }, 0);
            Assert.Contains("devk=v", File.ReadAllText(LogFileHandler.getLogFileDev()));
            LogFileHandler.writeToLogFileError("short", new InvalidOperationException("boom"));
            // With the switches on, an error line gets a prefix before ": short", followed by only
            // the exception's message.
            Assert.EndsWith(": short\r\nboom" + Environment.NewLine, File.ReadAllText(LogFileHandler.getLogFileError()));

            // The name is the folder plus the prefix plus "Error.log" for the error type.
            Assert.Equal(Path.Combine(folder, "appError.log"), LogFileHandler.GetLogFileName("app", LogFileHandler.LOG_FILE_TYPES.ERROR, true));
            // Clearing empties the info file but keeps it; killing it deletes it.
            LogFileHandler.clearLogFileInfo();
            Assert.Equal(0, new FileInfo(LogFileHandler.getLogFileInfo()).Length);
            Assert.True(LogFileHandler.killLogFileInfo());
            Assert.False(LogFileHandler.ExistsLogFileInfo());
        }

        [Fact]
        public void DebugFunctionsWriteOnlyWhenSwitchedOn()
        {
            String folder = Temp.NewFolder();
            String dev = Path.Combine(folder, "dev.txt");
            String info = Path.Combine(folder, "info.txt");
            // Dev output is off and info output is on, so only the info file is written below.
            DebugFunctions.SetLogFileNameDev(dev, false);
            DebugFunctions.SetLogFileNameInfo(info, true);

            DebugFunctions.WriteToLogFileDev("not written");
            DebugFunctions.WriteToLogFileInfo("written");
            Assert.False(File.Exists(dev));
            Assert.EndsWith(" written", File.ReadAllText(info).TrimEnd());

            DebugFunctions.setDebugInfo(false, true);
            DebugFunctions.WriteToLogFileDev("pairs", new NameValueCollection { { "a", "1" } });
            // Each pair goes on its own line after the message.
            Assert.Contains(": pairs\r\na=1", File.ReadAllText(dev));
            DebugFunctions.setDebugInfo(false, false);
        }

        [Fact]
        public void EventLogEntriesReachMonosLocalEventLog()
        {
            String folder = Temp.NewFolder();
            // MONO_EVENTLOG_TYPE with "local:" keeps Mono's event log in files under the new
            // folder, so the single entry read back is the one written here; the finally block
            // clears it for other tests.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + folder);
            try
            {
                EventLogHandler.WriteToEventLog("ValraDexTest", "Application", "an entry", EventLogEntryType.Warning, 7);

                EventLogEntry entry = new EventLog("Application").Entries.Cast<EventLogEntry>().Single();
                Assert.Equal("an entry", entry.Message);
                Assert.Equal("ValraDexTest", entry.Source);
                Assert.Equal(EventLogEntryType.Warning, entry.EntryType);
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            }
        }
    }
}
