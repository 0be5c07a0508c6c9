/*
 * Lists running processes, and counts or kills those whose main-module path contains a pattern.
 * Both pattern methods take their list from GetAllProcesses, which leaves out the idle and System
 * entries, and dispose each Process object after checking it. A process whose main module cannot
 * be read is skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TorveTia.ValraDex.Log;

namespace TorveTia.ValraDex.Runtime
{
    public static class ProcessHelpers
    {
        public static List<Process> GetAllProcesses()
        {
            List<Process> ret = new List<Process>();
            Process[] pRes = Process.GetProcesses();
            foreach (Process p in pRes)
            {
                try
                {
                    if (!p.ProcessName.Equals("System Idle Process") && !p.ProcessName.Equals("Idle") && !p.ProcessName.Equals("System"))
                    {
                        ret.Add(p);
                    }
                }
                catch (InvalidOperationException)
                {
                    // The process ended after the list was taken; Mono reads the name only now.
                }
            }
            return ret;
        }

        public static int KillProcess(String mainModuleNamePattern, StringComparison comparisonType)
        {
            List<Process> processes = GetAllProcesses();
            int ret = 0;
            foreach (Process process in processes)
            {
                try
                {
                    // IndexOf must be above 0, so the pattern must start after the first character
                    // of the path: "app.exe" matches in "C:\bin\app.exe". Only processes where
                    // Kill returned without throwing are counted.
                    if (process.MainModule.FileName.IndexOf(mainModuleNamePattern, comparisonType) > 0)
                    {
                        process.Kill();
                        ret+=1;
                    }
                }
                catch (Exception)
                {
                    LogFileHandler.writeToLogFileError(process.ProcessName);
                }
                finally
                {
                    process.Dispose();
                }
            }
            return ret;
        }

        /// <summary>
        /// Uses the same match rule as KillProcess but counts instead of killing; any error on a
        /// process is ignored.
        /// </summary>
        public static int GetNumberOfRunningProcesses(String mainModuleNamePattern, StringComparison comparisonType)
        {
            int ret = 0;

            List<Process> processes = GetAllProcesses();
            foreach (Process process in processes)
            {
                try
                {
                    if (process.MainModule.FileName.IndexOf(mainModuleNamePattern, comparisonType) > 0)
                    {
                        ret += 1;
                    }
                }
                catch (Exception)
                {
                    
                }
                finally
                {
                    process.Dispose();
                }
            }
            return ret;
        }
    }
}
