/*
 * Creates a fresh folder under the system temp folder for each call, named with a new GUID, and
 * writes files into such folders; the assembly attribute turns off parallel runs of the test
 * collections.
 */
using System;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TorveTia.ValraDex.Tests
{
    /// <summary>
    /// Folders of a test's own under the system's temp folder.
    /// </summary>
    internal static class Temp
    {
        public static String NewFolder()
        {
            String folder = Path.Combine(Path.GetTempPath(), "valradex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static String NewFile(String name, String content)
        {
            // Each file gets its own folder, so two files with the same name never clash.
            String file = Path.Combine(NewFolder(), name);
            File.WriteAllText(file, content);
            return file;
        }
    }
}
