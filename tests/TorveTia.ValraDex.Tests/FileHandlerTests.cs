/*
 * Facts for the file handlers: CfgFile for sectioned key=value text, CsvFile, TxtFile line
 * utilities, and CommonFile split and merge. Input comes from Temp.NewFile or Temp.NewFolder.
 * Results are checked on disk or through a freshly opened handler after each save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using TorveTia.ValraDex.FileSystem.FileHandlers;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class FileHandlerTests
    {
        /// <summary>
        /// The fixture has a key before any section, a trailing " # web" after a value, and a
        /// commented-out host line.
        /// </summary>
        private const String Cfg = "top=1\n[Main]\nport=80 # web\n#host=old\n[Other]\nname=x\n";

        [Fact]
        public void CfgFileReadsAndEditsValuesInSections()
        {
            String file = Temp.NewFile("settings.cfg", Cfg);
            CfgFile cfg = new CfgFile(file);

            // Section and key lookups ignore case. The text after the value is kept, and lookups
            // stay within one section, so "name" is not found in Main.
            Assert.Equal("80 # web", cfg.getValue("main", "port", false));
            Assert.Null(cfg.getValue("main", "name", false));
            Assert.True(cfg.SectionExists("OTHER"));
            // Captions keep their original case, and the sectionless "top" is not listed.
            Assert.Equal(new List<String> { "Main", "Other" }, cfg.getAllCaptions());
            Assert.Equal("x", cfg.GetAllKeysOfSection("other")["name"]);

            // Setting a key that exists only in a comment still succeeds and makes it readable.
            Assert.True(cfg.setValue("Main", "host", "old", false));
            Assert.Equal("old", cfg.getValue("main", "host", false));
            Assert.True(cfg.setValue("Main", "port", "8080", false));
            // Setting into an unknown section creates that section.
            Assert.True(cfg.setValue("New", "key", "v", false));
            // Commenting a key hides it from getValue. A second delete of the same key returns
            // false.
            Assert.True(cfg.commentValue("other", "name", false));
            Assert.Null(cfg.getValue("other", "name", false));
            Assert.True(cfg.deleteValue("main", "host", false));
            Assert.False(cfg.deleteValue("main", "host", false));
            Assert.True(cfg.Save());

            CfgFile saved = new CfgFile(file);
            Assert.Equal("8080", saved.getValue("main", "port", false));
            Assert.Equal("v", saved.getValue("new", "key", false));
            Assert.Equal(7, saved.Count());
            Assert.Throws<IOException>(() => new CfgFile(file + ".none"));
            // A CfgFile without a file cannot save and returns false.
            Assert.False(new CfgFile().Save());
        }

        [Fact]
        public void CfgFileExportsSectionsAndEntriesAsXml()
        {
            XmlDocument xml = new CfgFile(Temp.NewFile("settings.cfg", "top=1\n[Main]\nport=80\nrule=a<b&c\n")).exportToXml();

            // The root element is named after the file, settings.cfg giving "settings". The
            // sectionless key becomes a direct child, and < and & are escaped.
            Assert.Equal("<settings><top>1</top><Main><port>80</port><rule>a&lt;b&amp;c</rule></Main></settings>", xml.OuterXml);
        }

        [Fact]
        public void CfgFileEditsOnlyTheWholeKeyAndExportsNoComments()
        {
            CfgFile cfg = new CfgFile(Temp.NewFile("net.cfg", "[Net]\nportal=intranet\nport=80\n[Old]\n;portal=81\n"));

            // Setting "port" leaves "portal" alone. In [Old] the commented ";portal=81" is not
            // taken as port, a new line is added, and the comment is not exported.
            Assert.True(cfg.setValue("Net", "port", "81", false));
            Assert.True(cfg.setValue("Old", "port", "81", false));
            Assert.Equal("<net><Net><portal>intranet</portal><port>81</port></Net><Old><port>81</port></Old></net>", cfg.exportToXml().OuterXml);
        }

        [Fact]
        public void CsvFileKeysRowsAndSavesChosenColumns()
        {
            // The fixture has a header row, a blank line and a duplicate Id of 1.
            String file = Temp.NewFile("people.csv", "Id;Name;Town\n1;Anna;Bern\n\n2;Beat;Chur\n1;Dup;Sion\n");
            CsvFile csv = new CsvFile(file, ";");

            // Keys come from column 1 in upper case, and the header is excluded.
            Dictionary<String, List<String>> byName = csv.GetAsDictionary(1, 1, false);
            Assert.Equal(new[] { "ANNA", "BEAT", "DUP" }, byName.Keys);
            // Keys from column 0 collapse the duplicate 1 into one entry. With the second argument
            // 2 the keys are 1 to 4, for the header and three data rows, with the blank line
            // skipped.
            Assert.Equal(new[] { "Id", "1", "2" }, csv.GetAsDictionary(0, 0, true).Keys);
            Assert.Equal(new[] { "1", "2", "3", "4" }, csv.GetAsDictionary(0, 2, true).Keys);
            Assert.Equal(new[] { "Id", "Name", "Town" }, csv.Values(true).First());
            // A missing file gives an empty dictionary rather than an exception.
            Assert.Empty(new CsvFile(file + ".none", ";").GetAsDictionary(false));

            String reduced = Path.Combine(Temp.NewFolder(), "reduced.csv");
            // Columns 2 and 1 are written in that order with the new separator and CRLF endings,
            // and there is no header because byName excluded it.
            csv.SaveAs(reduced, ",", byName, new List<int> { 2, 1 });
            Assert.Equal("Bern,Anna\r\nChur,Beat\r\nSion,Dup\r\n", File.ReadAllText(reduced));

            CsvFile copy = new CsvFile(Path.Combine(Temp.NewFolder(), "copy.csv"), "|", Encoding.UTF8, "\n");
            copy.Save(byName);
            Assert.Equal("1|Anna|Bern\n2|Beat|Chur\n1|Dup|Sion\n", File.ReadAllText(copy.Filename));
            Assert.True(copy.Exists());
        }

        [Fact]
        public void TxtFileWritesConcatsStripsCutsAndReplacesLines()
        {
            String folder = Temp.NewFolder();
            String a = Path.Combine(folder, "a.txt");
            String b = Path.Combine(folder, "b.txt");
            // WriteLines overwrites when the flag is false and appends when it is true, so b ends
            // with "b" and "c".
            TxtFile.WriteLines(a, new List<String> { "keep 1", "  # comment", "", "keep 2 // note" }, false);
            TxtFile.WriteLines(b, new List<String> { "b" }, false);
            TxtFile.WriteLines(b, new List<String> { "c" }, true);

            String all = Path.Combine(folder, "all.txt");
            // File a is held open for reading with FileShare.Read, and concatenation must still
            // read it. Its 4 lines plus 2 from b give 6.
            using (new FileStream(a, FileMode.Open, FileAccess.Read, FileShare.Read))
                TxtFile.ConcatTextFiles(new List<String> { a, b }, all);
            Assert.Equal(6, File.ReadAllLines(all).Length);

            String stripped = Path.Combine(folder, "stripped.txt");
            // The comment line and the empty line are dropped, and "keep" becomes "kept" in both
            // remaining lines.
            TxtFile.StripLinesWithPatterns(a, stripped, Encoding.UTF8, new[] { "#" }, 0, -1, true, 2, new[] { new[] { "keep", "kept" } });
            Assert.Equal(new[] { "kept 1", "kept 2 // note" }, File.ReadAllLines(stripped));
            // With these arguments only the line containing "2" remains.
            TxtFile.StripLinesWithPatterns(a, stripped, Encoding.UTF8, new[] { "2" }, 1, 0, false, 0, null);
            Assert.Equal(new[] { "keep 2 // note" }, File.ReadAllLines(stripped));

            String cut = Path.Combine(folder, "cut.txt");
            // Each line is cut at "//", which leaves the space before it in "keep 2 ".
            TxtFile.CutLinesAfterPatterns(a, cut, Encoding.UTF8, new[] { "//" });
            Assert.Equal("keep 2 ", File.ReadAllLines(cut)[3]);

            String replaced = Path.Combine(folder, "replaced.txt");
            // The replacement matches across the line break, joining "b" and "c" into "bc".
            TxtFile.Replace(b, replaced, Encoding.UTF8, new[] { new[] { "b" + Environment.NewLine + "c", "bc" } });
            String content;
            Assert.True(TxtFile.ReadAll(replaced, out content, null));
            Assert.Equal("bc" + Environment.NewLine, content);
            // For a missing file ReadAll returns false and puts the passed default into content.
            Assert.False(TxtFile.ReadAll(replaced + ".none", out content, "default"));
            Assert.Equal("default", content);
        }

        [Fact]
        public void CommonFileSplitsAndMergesBackToTheSameBytes()
        {
            String folder = Temp.NewFolder();
            String source = Path.Combine(folder, "data.bin");
            byte[] data = Enumerable.Range(0, 2500).Select(i => (byte)i).ToArray();
            CommonFile.Save(source, data);

            // A size of 1 means 1024-byte parts, so 1024, 1024 and 452 sum to 2500. Part names
            // carry a five-digit index and the given suffix.
            List<String> parts = CommonFile.SplitFileBySize(source, folder, 1, "part");
            Assert.Equal(new long[] { 1024, 1024, 452 }, parts.Select(p => new FileInfo(p).Length));
            Assert.EndsWith("data.bin.part.00002.part", parts[2]);
            String merged = Path.Combine(folder, "merged.bin");
            // Passing true deletes the parts after merging.
            Assert.True(CommonFile.MergeFile(parts, merged, true));
            Assert.Equal(data, CommonFile.ToByteArray(merged));
            Assert.False(File.Exists(parts[0]));

            String partsFolder = Temp.NewFolder();
            List<String> thirds = CommonFile.SplitFileByNumber(source, partsFolder, 3);
            // Three parts of 2500 bytes give 834, 834 and 832, that is 2500/3 rounded up, with the
            // last part taking the rest. All parts go into the given folder.
            Assert.Equal(new long[] { 834, 834, 832 }, thirds.Select(p => new FileInfo(p).Length));
            Assert.All(thirds, p => Assert.Equal(partsFolder, Path.GetDirectoryName(p)));
            // The target is prefilled with 3000 zero bytes. The merged result is still exactly the
            // 2500 source bytes, so the merge replaces the old content rather than appending.
            File.WriteAllBytes(merged, new byte[3000]);
            CommonFile.MergeFile(thirds, merged, false);
            Assert.Equal(data, CommonFile.ToByteArray(merged));
            // A missing part throws FileNotFoundException, and no file is created under that
            // missing name.
            Assert.Throws<FileNotFoundException>(() => CommonFile.MergeFile(new List<String> { thirds[0], thirds[0] + ".none" }, merged, false));
            Assert.False(File.Exists(thirds[0] + ".none"));
            Assert.Throws<ArgumentException>(() => CommonFile.SplitFileByNumber(source + ".none", folder, 3));
        }
    }
}
