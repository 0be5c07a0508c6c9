/*
 * Static helpers over System.IO build and combine paths, copy, create and delete files and
 * folders, poll for file locks, form timestamped backup names, convert byte units and check file
 * signatures. Several helpers (CombineX, CreateFullPath, DeleteFiles, ChangeFolderRelative) accept
 * an existing file path where a folder is expected and use the file's containing folder instead.
 * Both CopyFile overloads call CreateFullPath before copying so the destination folder exists.
 * Backup naming runs from a mode number through GetBackupAdditionPatterns into the template-based
 * GetBackupFileName, which fills {0}, {1}, {fn} and {fe}. Some methods catch exceptions and return
 * false, while others let System.IO exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Threading;
using System.Diagnostics;

using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

using TorveTia.ValraDex.Text;
using TorveTia.ValraDex.Conversion;

using TorveTia.ValraDex.Log;
using System.Linq;
using TorveTia.ValraDex.FileSystem.FileHandlers;

namespace TorveTia.ValraDex.FileSystem
{
    /// <summary>
    /// Holds no state and every member is static, so calls need no setup and can come in any order.
    /// </summary>
    public class FileSystemFunctions
    {
        /// <summary>
        /// Joins two path parts with a backslash, unlike Path.Combine, which lets an absolute
        /// second part replace the first.
        /// </summary>
        public static String Combine(String path1, String path2, bool appendSlash)
        {
            String p = path1;
            // When one part is null the other is returned untouched and untrimmed, and when both
            // are null the result is null.
            if (path1 != null && path2 != null)
            {
                path1 = path1.Trim();
                path2 = path2.Trim();
                // Both parts are trimmed and stripped at the seam first, so the single backslash
                // added below is the only separator between them.
                path1 = path1.removeEndingString("\\",true);
                path2 = path2.removeBeginningString("\\", true);
                p = path1 + "\\" + path2;
                if (appendSlash)
                    p = p + "\\";

            }
            else if (path1 == null)
                return path2;
            else if (path2 == null)
                return path1;

            return p;
        }

        /// <summary>
        /// Path.Combine is used for each subfolder in turn, so a rooted entry in subFolders
        /// discards everything combined before it.
        /// </summary>
        public static String CombineX(String rootFolder, params String[] subFolders)
        {
            String p = rootFolder;
            // An existing file given as root is replaced by its folder, so a caller may pass a
            // file such as a config file and get paths beside it.
            if (FileExists(p))
                p = new FileInfo(p).DirectoryName;
            foreach (String s in subFolders)
                p = Path.Combine(p, s);
            return p;
        }

        public static void CopyFile(String source, String destination, bool overwrite)
        {
            // GetParentDirectory takes the folder part of destination, and that folder is created
            // with any missing parents before File.Copy runs.
            CreateFullPath(GetParentDirectory(destination).FullName);
            File.Copy(source, destination, overwrite);
        }

        /// <summary>
        /// Destination folder is created is not found.
        /// </summary>
        /// <param name="sourceFolder"></param>
        /// <param name="sourceFileName"></param>
        /// <param name="destinationFolder"></param>
        /// <param name="overwrite"></param>
        public static void CopyFile(String sourceFolder, String sourceFileName, String destinationFolder, bool overwrite)
        {
            // The file keeps its name, and only the folder changes.
            CreateFullPath(destinationFolder);
            File.Copy(Path.Combine(sourceFolder, sourceFileName), Path.Combine(destinationFolder, sourceFileName), overwrite);

        }

        /// <summary>
        /// destinationFolder must already exist because this overload does not create it. With
        /// overwrite false, the first file that already exists at the destination throws and stops
        /// the loop, and files copied before it stay copied.
        /// </summary>
        public static void CopyFiles(String sourceFolder, String filter, String destinationFolder, bool overwrite)
        {
            // Get directory info.
            DirectoryInfo dir = new DirectoryInfo(sourceFolder);
            // Get all files.
            FileInfo[] files = dir.GetFiles(filter);

            // Loop over files.
            foreach (FileInfo file in files)
            {
                File.Copy(Path.Combine(file.DirectoryName, file.Name), Path.Combine(destinationFolder, file.Name), overwrite);
            }
        }

        public static void CreateFullPath(String path)
        {


            // A null path is reported as FileNotFoundException, not ArgumentNullException, so
            // callers catching that type also see this case.
            if (path == null)
                throw new FileNotFoundException("The path cannot be null!");



            // For an existing file the folder holding it is created instead of a folder with the
            // file's name. A path that does not exist yet is always treated as a folder.
            if (FileExists(path))
                path = GetParentDirectory(path).FullName;

            // Directory.CreateDirectory creates every missing level and does nothing when the
            // folder already exists.
            Directory.CreateDirectory(path);


        }

        public static void CreateFolders(List<String> folders)
        {
            foreach (String s in folders)
                CreateFullPath(s);
        }

        /// <summary>
        /// Walks up through Parent until an existing ancestor is found, then creates each level on
        /// the way back down, top to bottom.
        /// </summary>
        public static void CreateDirectory(DirectoryInfo directory)
        {
            if (directory.Parent.Exists == false)
                CreateDirectory(directory.Parent);
            directory.Create();
        }

        public static bool FolderExists(String folderPath)
        {
            return Directory.Exists(folderPath);
        }

        public static bool FileExists(String filename)
        {
            return File.Exists(filename);
        }

        public static bool FileExists(String path, String filename)
        {
            return File.Exists(Path.Combine(path, filename));
        }

        public static bool IsDirectory(string Path)
        {
            // Any failure to read attributes, such as a missing path or denied access, leaves the
            // result false. A nonexistent path is therefore neither a directory nor a file.
            bool ret = false;
            try
            {
                FileAttributes attr = File.GetAttributes(Path);
                ret = (attr & FileAttributes.Directory) == FileAttributes.Directory;
            }
            catch { }
            return ret;
        }



        public static bool IsFile(string Path)
        {
            bool ret = false;
            try
            {
                FileAttributes attr = File.GetAttributes(Path);
                ret = (attr & FileAttributes.Directory) != FileAttributes.Directory;
            }
            catch { }
            return ret;
        }

        public static bool IsFileLocked(String filename)
        {
            return IsFileLocked(new FileInfo(filename));
        }

        /// <summary>
        /// A file counts as locked only when opening it for exclusive read/write throws
        /// IOException. Other exceptions from Open, such as UnauthorizedAccessException, reach the
        /// caller.
        /// </summary>
        public static bool IsFileLocked(FileInfo file)
        {
            // A missing file is reported as not locked, so callers waiting on it proceed at once.
            if (FileExists(file.FullName) == true)
            {
                FileStream stream = null;

                try
                {
                    stream = file.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException)
                {
                    return true; //file is locked 
                }
                finally
                {
                    // The probe stream is closed in every case, so the check itself does not keep
                    // the file locked.
                    if (stream != null)
                        stream.Close();
                }

                return false;
            }
            else
                return false;
        }

        /// <summary>
        /// retry is the pause between checks and timeout the total wait, both in milliseconds. For
        /// example, retry 100 and timeout 1000 gives about ten checks before false is returned.
        /// </summary>
        public static bool WaitWhileFileIsLocked(String fullPath, int retry, int timeout)
        {


            DateTime startDate = DateTime.Now;
            DateTime endDate = startDate.AddMilliseconds(timeout);

            // A timeout of zero or less skips the loop, so false is returned without checking the
            // file even once.
            while (DateTime.Now < endDate)
            {
                try
                {
                    // Exceptions from the check are swallowed and count as still locked, so
                    // polling continues until the deadline.
                    if (IsFileLocked(fullPath) == false)
                        return true;
                }
                catch { }
                try
                {
                    Thread.Sleep(retry);
                }
                catch { }
            }

            return false;
        }

        public static long GetFileSize(String filename)
        {
            // FileInfo.Length throws FileNotFoundException for a missing file, so the caller must
            // check existence first.
            return new FileInfo(filename).Length;
        }

        public static bool DeleteFile(String filename)
        {
            bool res = true;
            try
            {
                // File.Delete does not throw for a missing file, so deleting a file that is absent
                // still returns true. Only locked files, denied access or bad paths give false.
                File.Delete(filename);
            }
            catch
            {
                res = false;
            }
            return res;

        }

        public static void DeleteFiles(String baseFolder, String[] filenames)
        {

            if (baseFolder != null)
            {

                // Passing a file as baseFolder makes the names resolve against that file's folder.
                // A null baseFolder deletes nothing.
                if (FileExists(baseFolder))
                    baseFolder = GetParentDirectory(baseFolder).FullName;

                // Each name goes through DeleteFile, so one failing file does not stop the rest,
                // and no failure is reported.
                foreach (String s in filenames)
                    DeleteFile(Path.Combine(baseFolder, s));
            }
        }

        public static void DeleteFiles(String[] filenames)
        {
            foreach (String s in filenames)
                DeleteFile(s);
        }

        public static bool DeleteFilesByPattern(String folder, String searchPattern)
        {
            bool res = true;

            try
            {
                // Only the top folder is searched. The first delete that throws ends the loop with
                // false, and files already deleted stay deleted.
                String[] files = Directory.GetFiles(folder, searchPattern);

                foreach (String s in files)
                {
                    File.Delete(s);
                }
            }
            catch (Exception)
            {
                res = false;
            }

            return res;
        }

        public static bool FileHasBeenModified(String fileName, DateTime previousLastTimeWrite)
        {
            FileInfo info = new FileInfo(fileName);

            // Equality is exact to the tick, so a time that was stored with less precision counts
            // as modified.
            return info.LastWriteTime.Equals(previousLastTimeWrite) == false;

        }

        public static long GetFilesCountOfFolder(String folder, String searchPattern, SearchOption searchOption)
        {
            return new DirectoryInfo(folder).GetFiles(searchPattern, searchOption).Length;
        }
        public static long GetFolderCountOfFolder(String folder, String searchPattern, SearchOption searchOption)
        {
            DirectoryInfo info = new DirectoryInfo(folder);

            return info.GetDirectories(searchPattern, searchOption).Length;
        }

        public static List<String> GetFilesOfFolders(String folder, String searchPattern, SearchOption searchOption)
        {

            // Only file names are collected, not paths, so with SearchOption.AllDirectories the
            // same name from different subfolders appears more than once.
            FileInfo[] items = new DirectoryInfo(folder).GetFiles(searchPattern, searchOption);

            List<String> files = new List<string>();

            foreach (FileInfo s in items)
                files.Add(s.Name);

            return files;
        }

        public static bool WriteToTextFile(string filename, String text, bool append, bool writeLine, bool writeCondition, bool writeTimeStamp)
        {
            bool res = true;

            // When writeCondition is false nothing is written and the call still reports success.
            if (writeCondition == false)
                return res;

            if (writeTimeStamp == true)
                text = DateTime.Now + ": " + text;

            StreamWriter writer = null;

            try
            {
                if (File.Exists(filename) == false)
                {
                    writer =
                        File.CreateText(filename);
                }
                else if (File.Exists(filename) == true && append == false)
                {
                    // Without append an existing file is deleted and recreated instead of being
                    // truncated, so it also gets a new creation time.
                    File.Delete(filename);
                    writer =
                        File.CreateText(filename);
                }
                else
                {
                    writer =
                        File.AppendText(filename);
                }

                if (writeLine == true)
                    writer.WriteLine(text);
                else
                    writer.Write(text);
                // On success the writer is closed here. On failure it is disposed in the catch, so
                // the handle is released in both cases.
                writer.Close();

                res = true;

            }
            catch (Exception x)
            {
                res = false;
                // The handle is released also when writing fails; a second error on closing is ignored.
                try { writer?.Dispose(); } catch { }
                try
                {
                    // Any write error is logged to the Windows event log under the source
                    // ValraDex. A failure to log is ignored, so the method still returns false
                    // rather than throwing.
                    EventLogHandler.WriteToEventLog("ValraDex", "Application", x.ToString(), EventLogEntryType.Error, 0);
                }
                catch { }
            }

            return res;
        }

        public static void WriteToTextFile(String filename, String text)
        {
            // Appends text as a whole line, writes unconditionally and adds no timestamp.
            WriteToTextFile(filename, text, true, true, true,false);
        }

        public static void WriteToTextFile(String filename, String text, bool append)
        {
            WriteToTextFile(filename, text, append, true, true,false);
        }

        public static String GetFileNameOnly(String filename)
        {
            return new FileInfo(filename).Name;
        }

        public static string GetFileNameOnlyWithoutExtension(string filename)
        {
            return Path.GetFileNameWithoutExtension(filename);
        }

        public static String GetParentParentDirectoryName(String filename)
        {
            // Gives the grandparent folder: for C:\a\b\f.txt it returns C:\a.
            return new FileInfo(filename).Directory.Parent.FullName;
        }

        public static String GetParentDirectoryName(String filename)
        {
            return new FileInfo(filename).DirectoryName;
        }

        public static DirectoryInfo GetParentDirectory(String filename)
        {
            return new FileInfo(filename).Directory;

        }



        public static String GetBackupFileName(String filename, bool returnFullPath, int mode)
        {
            return GetBackupFileName(filename, null, returnFullPath, mode);
        }

        public static String ReplaceFilenameInPath(String path, String newFilename)
        {
            String ret = null;

            // An empty path yields null rather than a bare file name.
            if (TextFunctions.isEmptyString(path) == false)
                ret = Path.Combine(GetParentDirectoryName(path), newFilename);


            return ret;
        }

        public static String GetBackupFileName(String filename, String newFileExtension, bool returnFullPath, int mode)
        {
            String prefixPattern = "";
            String suffixPattern = "";


            // Modes 1 and the default put the timestamp in front of the name, and modes 2 and 3
            // put it after the name. The other side stays empty, so its placeholder is removed
            // from the template.
            switch (mode)
            {
                case 1:
                    prefixPattern = GetBackupAdditionPatterns(mode);
                    break;
                case 2:
                    suffixPattern = GetBackupAdditionPatterns(mode);
                    break;
                case 3:
                    suffixPattern = GetBackupAdditionPatterns(mode);
                    break;
                default:
                    prefixPattern = GetBackupAdditionPatterns(mode);
                    break;
            }


            // {0} takes the prefix, {fn} the name without extension, {1} the suffix and {fe} the
            // extension. For report.txt in mode 3 the result is report_ followed by
            // yyyyMMdd_HHmmss, then .txt.
            String def = "{0}{fn}{1}{fe}";
            String bck = GetBackupFileName(filename, newFileExtension, returnFullPath, def, prefixPattern, suffixPattern);

            return bck;
        }

        /// <summary>
        /// Each call reads the clock, so two calls within the same second produce the same text and
        /// therefore the same backup name.
        /// </summary>
        public static String GetBackupAdditionPatterns(int mode)
        {
            String res = "";

            switch (mode)
            {
                case 1:
                    res = String.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now) + "_";
                    break;

                case 2:
                    res = "_" + String.Format("{0:yyyy_MM_dd_HH_mm_ss}", DateTime.Now);
                    break;
                case 3:
                    res = "_" + String.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now);
                    break;
                default:
                    res = String.Format("{0:yyyy_MM_dd_HH_mm_ss}", DateTime.Now) + "_";
                    break;
            }

            return res;
        }

        /// <summary>
        /// Plain concatenation without a clock: backupFolder C:\bak, filename a\data.csv and prefix
        /// old_ give C:\bak\old_data.csv. A null prefix or suffix is skipped.
        /// </summary>
        public static String GetBackupFileName(String backupFolder, String filename, String prefix, String suffix)
        {
            String fn = Path.GetFileNameWithoutExtension(filename);

            if (prefix != null)
                fn = prefix + fn;

            if (suffix != null)
                fn = fn + suffix;

            fn = fn + Path.GetExtension(filename);

            if (backupFolder != null)
                fn = Path.Combine(backupFolder, fn);

            return fn;

        }

        public static String GetBackupFileName(
            String filename,
            String newFileExtension,
            bool returnFullPath,
            String backupFilenamePattern,
            params String[] patterns)
        {
            String fn = Path.GetFileNameWithoutExtension(filename);
            // newFileExtension is passed through ConversionFunctions.toString with the file's own
            // extension, which includes the dot, as the second argument.
            String fe = Conversion.ConversionFunctions.toString(newFileExtension, new FileInfo(filename).Extension);



            String s = backupFilenamePattern;

            // Numbered placeholders are filled by position in patterns, and placeholders with no
            // matching entry stay in the result as written.
            for (int x = 0; x < patterns.Length; x++)
                s = s.Replace("{" + x + "}", patterns[x]);

            s = s.Replace("{fn}", fn);
            // When the template has {fe} the extension text is inserted as given, so it needs its
            // own leading dot. Otherwise Path.ChangeExtension adds or replaces the extension and
            // supplies the dot itself.
            if (s.IndexOf("{fe}") != -1)
            {
                s = s.Replace("{fe}", fe);
            }
            else if (fe.Length > 0)
            {
                s = Path.ChangeExtension(s, fe);
            }

            if (returnFullPath)
                s = CombineX(GetParentDirectoryName(filename), s);


            return s;
        }

        public static String GetBackupFileName(String backupFolder, String filename, int mode)
        {
            // Only the bare backup name is built here, then placed in backupFolder instead of the
            // source file's folder.
            String fn = GetBackupFileName(filename, false, mode);
            return Path.Combine(backupFolder, fn);
        }



        /// <summary>
        /// Modes 0 to 3 mean bytes, KB, MB and GB in steps of 1024, and any other value is treated
        /// as 0. byteModeOut divides and then byteModeIn multiplies, so 5242880 with out 2 and in 0
        /// gives 5, and 3 with out 0 and in 2 gives 3145728.
        /// </summary>
        public static double ConvertBytes(double bytesIn, int byteModeOut, int byteModeIn, bool round)
        {
            switch (byteModeOut)
            {
                case 1:
                    bytesIn /= 1024;
                    break;

                case 2:
                    bytesIn = bytesIn / 1024 / 1024;
                    break;

                case 3:
                    bytesIn = bytesIn / 1024 / 1024 / 1024;
                    break;

                case 0:
                default:
                    break;
            }


            switch (byteModeIn)
            {
                case 1:
                    bytesIn *= 1024;
                    break;

                case 2:
                    bytesIn = bytesIn * 1024 * 1024;
                    break;

                case 3:
                    bytesIn = bytesIn * 1024 * 1024 * 1024;
                    break;

                case 0:
                default:
                    break;
            }

            // Ceiling always rounds up, so 1500 bytes to KB gives 1.46 and then 2.
            if (round == true)
                bytesIn = Math.Ceiling(bytesIn);

            return bytesIn;
        }

        /// <summary>
        /// Computes a path relative to a given base folder.
        /// </summary>
        /// <param name="baseFolder"></param>
        /// <param name="relativePath"></param>
        /// <returns></returns>
        public static string ChangeFolderRelative(String baseFolder, String relativePath)
        {
            if (TextFunctions.isEmptyString(baseFolder, true))
                throw new FileNotFoundException("The base folder cannot be empty!");

            if (TextFunctions.isEmptyString(relativePath, true))
                throw new FileNotFoundException("The relative path cannot be empty!");

            // A file given as base is replaced by its folder. A base that is neither an existing
            // file nor an existing folder throws.
            if (FileExists(baseFolder))
                baseFolder = new FileInfo(baseFolder).DirectoryName;
            else if (FolderExists(baseFolder) == false)
                throw new FileNotFoundException("The base folder does not exists!");


            string folder = baseFolder;

            // Path.Combine does not resolve .. segments, so C:\app with ../data becomes
            // C:\app\..\data after the slash replacement below. A rooted relativePath replaces the
            // base entirely.
            folder = Path.Combine(baseFolder, relativePath);
            folder = folder.Replace('/', '\\');

            return folder;
        }

        /// <summary>
        /// Changes only the filename of the given path, but not the folder path.
        /// </summary>
        /// <param name="oldFilename"></param>
        /// <param name="newFilename"></param>
        /// <returns></returns>
        public static string ChangeFileName(string oldFilename, string newFilename)
        {
            string newPath = oldFilename;

            // When either name is empty the old path is returned unchanged.
            if (TextFunctions.isEmptyString(oldFilename) == false &&
                TextFunctions.isEmptyString(newFilename) == false)
            {
                newPath = System.IO.Path.Combine(GetParentDirectoryName(oldFilename), newFilename);
            }

            return newPath;
        }

        /// <summary>
        /// Sets file times. Null parameters are left out.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="CreationTime"></param>
        /// <param name="LastWriteTime"></param>
        /// <param name="LastAccessTime"></param>
        public static void SetFileTimes(String filename, DateTime? CreationTime, DateTime? LastWriteTime, DateTime? LastAccessTime)
        {
            // Each time is set through its own call, so a failure on a later one leaves earlier
            // ones already applied.
            if (CreationTime.HasValue)
                File.SetCreationTime(filename, CreationTime.Value);

            if (LastWriteTime.HasValue)
                File.SetLastWriteTime(filename, LastWriteTime.Value);

            if (LastAccessTime.HasValue)
                File.SetLastAccessTime(filename, LastAccessTime.Value);
        }

        public static string GetVersion(string filename, int mode)
        {
            string ret = null;

            FileVersionInfo f = FileVersionInfo.GetVersionInfo(filename);
            int major = f.FileMajorPart;
            int minor = f.FileMinorPart;
            int patch = f.FileBuildPart;

            ret = major + "." + minor + "." + patch;


            return ret;


        }

        public static string GetTempFileNameWithExtension(string extension)
        {

            // GetRandomFileName only makes a name and creates no file. Its random extension is
            // replaced by the requested one before the name is placed in the temp folder.
            string path = Path.GetRandomFileName();
            path = Path.ChangeExtension(path, extension);
            path = Path.Combine(Path.GetTempPath(), path);

            return path;
        }

        public static bool IsSamePath(string path1, string path2, int mode)
        {
            bool ret = false;

            //full path: the folders count as well as the file name
            ret = Path.GetFullPath(path1).Equals(Path.GetFullPath(path2), StringComparison.InvariantCultureIgnoreCase);

            return ret;
        }

        public static string ChooseFilesByPattern(
            String SourceFolder,
            String FilePattern,
            String DialogCaption,
            String DialogLabel)
        {
            String source = null;
            if (FolderExists(SourceFolder))
            {
                FileInfo[] files;
                DirectoryInfo info = new DirectoryInfo(SourceFolder);
                files = info.GetFiles(FilePattern);



                ArrayList l = new ArrayList();
                foreach (FileInfo f in files)
                    l.Add(f.Name);

                // With no matching files, or a missing folder, no dialog is shown and null is
                // returned.
                if (l.Count != 0)
                {
                    // The names go to ComboBoxDialog.GetComboBoxValue, and its return value is
                    // passed through ConversionFunctions.toString with null as the second
                    // argument.
                    source = Conversion.ConversionFunctions.toString(
                        Forms.Dialogs.ComboBoxDialog.GetComboBoxValue(
                        DialogCaption, DialogLabel, l, false),
                        null);
                }
            }
            return source;
        }

        public static List<String> GetFilesRecursive(string path, bool includeDirectories)
        {
            List<String> b = new List<String>();
            // Folders are taken from an explicit stack instead of recursion. A folder whose
            // listing throws is skipped and the rest continue.
            Stack<string> stack = new Stack<string>();
            stack.Push(path);

            while (stack.Count > 0)
            {
                String dir = stack.Pop();

                try
                {
                    b.AddRange(Directory.GetFiles(dir, "*.*"));
                    // Directory paths are added to the result and pushed for further listing only
                    // when includeDirectories is true. Every entry is a full path.
                    if (includeDirectories)
                        b.AddRange(Directory.GetDirectories(dir));

                    if (includeDirectories)
                    {
                        foreach (string dn in Directory.GetDirectories(dir))
                        {
                            stack.Push(dn);
                        }
                    }
                }
                catch
                {
                }
            }
            return b;
        }


        public static bool OpenFileFolder(String path)
        {
            bool res = false;

            try
            {
                // For a file its containing folder is opened in Explorer. A path that does not
                // exist, or a failed start, gives false.
                if (FileExists(path))
                {
                    System.Diagnostics.Process.Start("explorer.exe", new FileInfo(path).DirectoryName);
                    res = true;
                }
                else if (FolderExists(path))
                {
                    System.Diagnostics.Process.Start("explorer.exe", path);
                    res = true;
                }
            }
            catch (Exception)
            {
                res = false;


            }

            return res;
        }
        public static bool SetFileSizeSave(String FileName, long FileSize)
        {

            bool res = false;

            try
            {
                // FileMode.Open requires the file to exist. SetLength shortens or lengthens it,
                // and any failure is reported as false.
                using (FileStream fs =
                    new FileStream(FileName, FileMode.Open, FileAccess.ReadWrite))
                {
                    fs.SetLength(FileSize);
                    fs.Close();
                    res = true;
                }



            }
            catch (Exception)
            {
                res = false;

            }

            return res;
        }

        public static bool FileMatchesMagicNumbers(
            String FileName,
            List<MagicNumber> MagicNumbers,
            out List<MagicNumber> MagicNumbersMatched)
        {
            bool res = false;

            MagicNumbersMatched = new List<MagicNumber>();

            try
            {
                if (FileExists(FileName))
                {


                    // Only the start of the file is compared: each signature is read from position
                    // 0, and the position is reset after every comparison.
                    using (FileStream fs = System.IO.File.OpenRead(FileName))
                    {
                        Byte[] test = null;

                        foreach (var mn in MagicNumbers)
                        {
                            // A MagicNumber is added once for each of its sequences that matches,
                            // so it can appear in the list more than once.
                            foreach (var m in mn.GetMagicNumbers())
                            {
                                test = new Byte[m.Length];

                                fs.Read(test, 0, m.Length);

                                if (test.SequenceEqual(m))
                                {
                                    res = true; // some magic number found
                                    MagicNumbersMatched.Add(mn);
                                }
                                fs.Position = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {

            }


            return res;
        }
    }
}
