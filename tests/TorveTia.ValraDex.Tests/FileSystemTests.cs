/*
 * Exercises FileSystemFunctions against real files and folders created under Temp, so every
 * assertion reads what actually landed on disk. The tests cover path building, copying into
 * folders that do not exist yet, counting, listing and deleting, lock detection, text writing,
 * backup-name patterns, size, time, version and magic-number checks. They also drive a combo box
 * dialog through the Dialogs support helpers. Expected strings are compared exactly, so they fix
 * separators, trailing backslashes and exception messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorveTia.ValraDex.FileSystem;
using TorveTia.ValraDex.FileSystem.FileHandlers;
using Xunit;
using static TestSupport.Dialogs;

namespace TorveTia.ValraDex.Tests
{
    public class FileSystemTests
    {
        [Fact]
        public void PathsAreCombinedAndChangedRelativeToAFolder()
        {
            // The expectation shows the blank after the first part is dropped, the two adjacent
            // backslashes collapse to one, and true ends the result with a backslash; a null first
            // part yields the second part alone.
            Assert.Equal("C:\\a\\b\\", FileSystemFunctions.Combine("C:\\a\\ ", "\\b", true));
            Assert.Equal("x", FileSystemFunctions.Combine(null, "x", false));
            String folder = Temp.NewFolder();
            String file = Path.Combine(folder, "f.txt");
            File.WriteAllText(file, "");
            // CombineX is given a file path, yet the result is its folder plus the extra parts, so
            // the file name itself is not kept.
            Assert.Equal(Path.Combine(folder, "sub", "g"), FileSystemFunctions.CombineX(file, "sub", "g"));
            // The expected value turns forward slashes into backslashes, so the result is built
            // with backslashes even where the temp path uses '/'.
            Assert.Equal(folder.Replace('/', '\\') + "\\docs", FileSystemFunctions.ChangeFolderRelative(file, "docs"));
            Assert.Equal(Path.Combine(folder, "new.txt"), FileSystemFunctions.ChangeFileName(file, "new.txt"));
            // An empty new name leaves the path unchanged instead of stripping the file name.
            Assert.Equal(file, FileSystemFunctions.ChangeFileName(file, ""));

            // The three failures raise FileNotFoundException with distinct fixed messages, and a
            // blank string counts as empty; rewording any message breaks these assertions.
            Assert.Equal("The base folder cannot be empty!", Assert.Throws<FileNotFoundException>(() => FileSystemFunctions.ChangeFolderRelative(" ", "docs")).Message);
            Assert.Equal("The relative path cannot be empty!", Assert.Throws<FileNotFoundException>(() => FileSystemFunctions.ChangeFolderRelative(folder, " ")).Message);
            Assert.Equal("The base folder does not exists!", Assert.Throws<FileNotFoundException>(() => FileSystemFunctions.ChangeFolderRelative(Path.Combine(folder, "none"), "docs")).Message);
        }

        [Fact]
        public void FilesAreCopiedCreatedDeletedAndListed()
        {
            String folder = Temp.NewFolder();
            String source = Path.Combine(folder, "a.txt");
            File.WriteAllText(source, "text");

            // The target folders x and y do not exist yet, so this copy must create them.
            FileSystemFunctions.CopyFile(source, Path.Combine(folder, "x", "y", "b.txt"), false);
            // This overload takes a source folder and a file name and keeps the name in the target
            // folder z.
            FileSystemFunctions.CopyFile(folder, "a.txt", Path.Combine(folder, "z"), true);
            Assert.True(FileSystemFunctions.FileExists(Path.Combine(folder, "x", "y"), "b.txt"));
            Assert.True(FileSystemFunctions.IsFile(Path.Combine(folder, "z", "a.txt")));
            Assert.True(FileSystemFunctions.IsDirectory(Path.Combine(folder, "z")));
            Assert.False(FileSystemFunctions.IsDirectory(Path.Combine(folder, "none")));

            FileSystemFunctions.CreateFolders(new List<String> { Path.Combine(folder, "c", "d") });
            // CreateFolders creates both c and c/d, so c holds exactly one subfolder.
            Assert.Equal(1, FileSystemFunctions.GetFolderCountOfFolder(Path.Combine(folder, "c"), "*", SearchOption.TopDirectoryOnly));
            // Three .txt files exist at this point: a.txt, x/y/b.txt and z/a.txt.
            Assert.Equal(3, FileSystemFunctions.GetFilesCountOfFolder(folder, "*.txt", SearchOption.AllDirectories));
            // Only the top-level a.txt matches, and it comes back as a bare name rather than a
            // full path.
            Assert.Equal(new[] { "a.txt" }, FileSystemFunctions.GetFilesOfFolders(folder, "*.txt", SearchOption.TopDirectoryOnly));
            Assert.Single(FileSystemFunctions.GetFilesRecursive(folder, false));
            // With true the result also lists folders: 3 files plus the 5 folders x, x/y, z, c and
            // c/d give 8.
            Assert.Equal(3 + 5, FileSystemFunctions.GetFilesRecursive(folder, true).Count);

            Assert.True(FileSystemFunctions.DeleteFilesByPattern(Path.Combine(folder, "z"), "*.txt"));
            // A missing folder yields false rather than an exception.
            Assert.False(FileSystemFunctions.DeleteFilesByPattern(Path.Combine(folder, "none"), "*"));
            // The first argument is the file path itself, and the assertion below shows the named
            // file beside it is deleted.
            FileSystemFunctions.DeleteFiles(source, new[] { "a.txt" });
            Assert.False(File.Exists(source));
            // A null path surfaces as FileNotFoundException, not ArgumentNullException.
            Assert.Throws<FileNotFoundException>(() => FileSystemFunctions.CreateFullPath(null));
        }

        [Fact]
        public void LocksAreDetectedAndWaitedFor()
        {
            String file = Temp.NewFile("locked.txt", "x");
            // FileShare.None makes any other open fail while this stream lives, which is what
            // IsFileLocked must detect.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.True(FileSystemFunctions.IsFileLocked(file));
                // While the lock is held, the wait gives up and reports false.
                Assert.False(FileSystemFunctions.WaitWhileFileIsLocked(file, 10, 100));
            }
            Assert.False(FileSystemFunctions.IsFileLocked(file));
            Assert.True(FileSystemFunctions.WaitWhileFileIsLocked(file, 10, 100));
            // With zero as the last argument the wait reports false even though the file is free.
            Assert.False(FileSystemFunctions.WaitWhileFileIsLocked(file, 10, 0));
        }

        [Fact]
        public void TextIsWrittenAppendedReplacedOrSkipped()
        {
            String file = Path.Combine(Temp.NewFolder(), "log.txt");
            FileSystemFunctions.WriteToTextFile(file, "one");
            // Each write ends with a newline, and the true flag appends instead of overwriting.
            FileSystemFunctions.WriteToTextFile(file, "two", true);
            Assert.Equal("one" + Environment.NewLine + "two" + Environment.NewLine, File.ReadAllText(file));

            // The next call overwrites the file, so only this call's true result is checked here.
            Assert.True(FileSystemFunctions.WriteToTextFile(file, "skipped", true, true, false, false));
            FileSystemFunctions.WriteToTextFile(file, "only", false);
            Assert.Equal("only" + Environment.NewLine, File.ReadAllText(file));
            // The target lies beneath a file, so no folder can be created; the call reports false
            // instead of throwing.
            Assert.False(FileSystemFunctions.WriteToTextFile(Path.Combine(file, "not a folder", "x.txt"), "x", true, true, true, false));
        }

        [Fact]
        public void BackupNamesFillPatternsAroundTheName()
        {
            // The stamp is cut to the hour so it can match the timestamp the generated names start
            // with or contain.
            String stamp = DateTime.Now.ToString("yyyyMMdd_HH");
            // {0} and {1} take the prefix and suffix, {fn} the name without extension and {fe} the
            // given extension: pre_ + data + _post + .bak.
            Assert.Equal("pre_data_post.bak", FileSystemFunctions.GetBackupFileName("/x/data.txt", ".bak", false, "{0}{fn}{1}{fe}", "pre_", "_post"));
            // The pattern has no {fe}, yet the result still ends in the given extension.
            Assert.Equal("data.csv", FileSystemFunctions.GetBackupFileName("/x/data.txt", ".csv", false, "{fn}"));
            // Only the part after the last dot is split off as the extension, so the inner dot
            // stays in the name between prefix and suffix.
            Assert.Equal(Path.Combine("bk", "p_data.2024_s.txt"), FileSystemFunctions.GetBackupFileName("bk", "/x/data.2024.txt", "p_", "_s"));
            Assert.StartsWith(stamp, FileSystemFunctions.GetBackupFileName("/x/data.txt", false, 1));
            Assert.EndsWith(".txt", FileSystemFunctions.GetBackupFileName("/x/data.txt", false, 1));
            // Mode 3 puts the bare name and an underscore before the stamp, while mode 1 starts
            // with the stamp.
            Assert.StartsWith("data_" + stamp, FileSystemFunctions.GetBackupFileName("/x/data.txt", false, 3));
            Assert.StartsWith(Path.Combine("bk", "data_"), FileSystemFunctions.GetBackupFileName("bk", "/x/data.txt", 2));
        }

        [Fact]
        public void ByteUnitsTimesVersionsTempNamesSizesAndMagicNumbers()
        {
            // Two units at level 2 become 2048 at level 1, one step of 1024.
            Assert.Equal(2048, FileSystemFunctions.ConvertBytes(2, 1, 2, false));
            // 100 at level 0 is under one unit at level 1, yet the result is 1, so the partial
            // unit counts as a whole.
            Assert.Equal(1, FileSystemFunctions.ConvertBytes(100, 1, 0, true));

            String file = Temp.NewFile("data.bin", "0123456789");
            DateTime written = new DateTime(2020, 5, 6, 7, 8, 9);
            // Only the middle time is set; the nulls leave the other two alone, and the checks
            // below compare against it.
            FileSystemFunctions.SetFileTimes(file, null, written, null);
            Assert.False(FileSystemFunctions.FileHasBeenModified(file, written));
            // Comparing with the exact written time gives false, with one second later gives true.
            Assert.True(FileSystemFunctions.FileHasBeenModified(file, written.AddSeconds(1)));

            // The ten-byte file is cut to 4 bytes, and a missing file gives false rather than an
            // exception.
            Assert.True(FileSystemFunctions.SetFileSizeSave(file, 4));
            Assert.Equal(4, FileSystemFunctions.GetFileSize(file));
            Assert.False(FileSystemFunctions.SetFileSizeSave(file + ".none", 4));

            Assert.Equal("1.0.0", FileSystemFunctions.GetVersion(typeof(FileSystemTests).Assembly.Location, 0));
            String temp = FileSystemFunctions.GetTempFileNameWithExtension(".png");
            // GetTempPath ends with a separator that GetDirectoryName drops, hence the trim before
            // comparing.
            Assert.Equal(Path.GetTempPath().TrimEnd('/'), Path.GetDirectoryName(temp));
            Assert.EndsWith(".png", temp);
            // Case differences and a "./" segment do not make the paths differ.
            Assert.True(FileSystemFunctions.IsSamePath("/a/X.TXT", "/a/./x.txt", 0));
            Assert.False(FileSystemFunctions.IsSamePath("/a/x.txt", "/b/x.txt", 0));

            String png = Path.Combine(Temp.NewFolder(), "image.dat");
            File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0 });
            List<MagicNumber> matched;
            // Of the two candidates, the out list receives only the matching entry, as the next
            // assertion shows.
            Assert.True(FileSystemFunctions.FileMatchesMagicNumbers(png, new List<MagicNumber> { MagicNumber.MN_PDF, MagicNumber.MN_PNG }, out matched));
            Assert.Equal(new[] { "PNG" }, matched.Select(m => m.FileType));
            // The digit-only text file does not match MN_JPG.
            Assert.False(FileSystemFunctions.FileMatchesMagicNumbers(file, new List<MagicNumber> { MagicNumber.MN_JPG }, out matched));
        }

        [Fact]
        public void ChooseFilesByPatternOffersTheMatchingFilesInADialog()
        {
            String folder = Temp.NewFolder();
            File.WriteAllText(Path.Combine(folder, "a.cfg"), "");
            File.WriteAllText(Path.Combine(folder, "b.cfg"), "");
            File.WriteAllText(Path.Combine(folder, "c.txt"), "");
            String chosen = null;
            String[] offered = null;

            // Answer runs the call while the handler works the dialog it opens, and returns one
            // string per message shown, here the title followed by a colon and space.
            List<String> seen = Answer(() => chosen = FileSystemFunctions.ChooseFilesByPattern(folder, "*.cfg", "Choose", "File:"), dialog =>
            {
                ComboBox files = AllControls(dialog).OfType<ComboBox>().Single();
                // The items are sorted before comparing, so the order the dialog lists them in
                // does not matter.
                offered = files.Items.Cast<String>().OrderBy(s => s).ToArray();
                files.SelectedItem = "b.cfg";
                dialog.AcceptButton.PerformClick();
            });

            Assert.Equal(new[] { "Choose: " }, seen);
            Assert.Equal(new[] { "a.cfg", "b.cfg" }, offered);
            Assert.Equal("b.cfg", chosen);
            // With no matching file no dialog text is recorded and the result stays null.
            Assert.Empty(Answer(() => chosen = FileSystemFunctions.ChooseFilesByPattern(folder, "*.xml", "Choose", "File:"), dialog => dialog.Close()));
            Assert.Null(chosen);
            // A missing folder returns null without showing anything.
            Assert.Null(FileSystemFunctions.ChooseFilesByPattern(Path.Combine(folder, "none"), "*", "Choose", "File:"));
        }

        [Fact]
        public void OpenFileFolderAnswersFalseForAPathThatIsNotThere()
        {
            // A missing path gives false.
            Assert.False(FileSystemFunctions.OpenFileFolder(Path.Combine(Temp.NewFolder(), "none")));
        }
    }
}
