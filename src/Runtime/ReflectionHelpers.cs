/*
 * Builds paths relative to the folder of the running program or of this library's assembly, and
 * can make the program folder the current directory.
 */
using System;
using System.IO;
using System.Reflection;

namespace TorveTia.ValraDex.Runtime
{
    public static class ReflectionHelpers
    {
        public static String GetApplicationExecutionPath()
        {
            // Uses the assembly that holds this code, which can sit in a different folder from the
            // program that started; the GetApplicationPath overloads use the entry assembly
            // instead.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        public static String GetApplicationExecutionPath(String subPath)
        {
            return Path.Combine(GetApplicationExecutionPath(), subPath);
        }

        public static String GetApplicationPath()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }

        public static String GetApplicationPath(String subPath)
        {
            // Keeps only the file name, so "conf\a.xml" becomes "a.xml" in the program folder.
            subPath = new FileInfo(subPath).Name;
            subPath = Path.Combine(GetApplicationPath(), subPath);
            return subPath;
        }

        public static String GetApplicationPath(String subFolder, String filename)
        {
            filename = new FileInfo(filename).Name;
            subFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), subFolder);
            return Path.Combine(subFolder, filename);
        }

        public static String GetApplicationParentPath(String subPath)
        {
            subPath = new FileInfo(subPath).Name;
            // The assembly location is a file, so Parent is its folder and Parent.Parent the
            // folder above it. For C:\app\bin\x.exe the result is C:\app\ followed by the file
            // name.
            subPath = Path.Combine(new DirectoryInfo(Assembly.GetEntryAssembly().Location).Parent.Parent.FullName, subPath);
            return subPath;
        }

        public static void SetCurrentDirectory()
        {
            Environment.CurrentDirectory = GetApplicationPath();
        }
    }
}
