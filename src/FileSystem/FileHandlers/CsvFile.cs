#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Text;

using TorveTia.ValraDex.Container;

#endregion

namespace TorveTia.ValraDex.FileSystem.FileHandlers
{
	/// <summary>
	/// Description of CsvFile.
	/// </summary>
	public class CsvFile
	{
		/// <summary>
		/// Rows keyed by the key column. Filled by Load, or on the first call to Values.
		/// </summary>
		private Dictionary<string, List<string>> lines = null;
		
		/// <summary>
		/// Path of the csv file.
		/// </summary>
		public string Filename { get; set; }
		
		/// <summary>
		/// Column separator.
		/// </summary>
		public string Seperator { get; set; }
		
		/// <summary>
		/// Encoding of the file.
		/// </summary>
		public Encoding Encoding { get; set; }
		
		/// <summary>
		/// Line break used when saving.
		/// </summary>
		public string NewLine { get; set; }
		
		/// <summary>
		/// Constructor
		/// </summary>
		public CsvFile(string filename, string seperator) {
			this.Filename = filename;
			this.Seperator = seperator;
			this.Encoding = Encoding.Default;
			this.NewLine = "\r\n";	// = Environment.NewLine in windows
		}
		
		/// <summary>
		/// Constructor
		/// </summary>
		public CsvFile(string filename, string seperator, Encoding encoding, string NewLine) {
			this.Filename = filename;
			this.Seperator = seperator;
			this.Encoding = encoding;
			this.NewLine = NewLine;
		}
		
		/// <summary>
		/// Load
		/// </summary>
		public void Load(bool includeHeaderRow) {

			lines = this.GetAsDictionary(includeHeaderRow);
		}
		
		/// <summary>
		/// Exists
		/// </summary>
		public bool Exists() {
			return FileSystemFunctions.FileExists(this.Filename);
		}
		
		/// <summary>
		/// GetAsDictionary
		/// </summary>
		public Dictionary<string, List<string>> GetAsDictionary(bool includeHeaderRow) {
			return this.GetAsDictionary(0, 0, includeHeaderRow);
		}
		
		/// <summary>
		/// GetAsDictionary
		/// </summary>
		/// <param name="KeyColumn">Index of the Column to build the Dictionary index. Zero-based index!</param>
		/// <param name="KeyColumnMode">0 = noCase, -1 = lowerCase, 1 = upperCase, 2 = Numerical only. Item[KeyColumnMode==2] = 1..n, else searthable token like "Schwarz".</param>
		/// <param name="IncludeHeaderRow">false</param>
		public Dictionary<string, List<string>> GetAsDictionary(int KeyColumn, int KeyColumnMode, bool IncludeHeaderRow) {
			Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();
			
			string line = null;
			List<string> row = null;
			int idx = 0;
			try {
				using (StreamReader sr = new StreamReader(Filename, Encoding)) {
					bool isRow2 = false;
					while ((line = sr.ReadLine()) != null) {
						// Empty lines are skipped and not counted, so idx is the 1-based number of
						// non-empty lines. With mode 2 the third such line gets key "3".
						if (line.Length == 0)
							continue;
						
						idx++;
						isRow2 = false;
						// Plain split with no quote handling: a quoted field containing the
						// separator is split too.
						row = line.Split(new string[] { Seperator }, StringSplitOptions.None).ToList();
						// A row shorter than KeyColumn throws. The outer catch then returns the
						// rows read so far.
						string key = row[KeyColumn];
						switch (KeyColumnMode) {
							case -1: // LowerCase
								key = key.ToLower();
								break;
							case 1:  // toUpperCase
								key = key.ToUpper();
								break;
							case 2:  // Numerical only
								key = idx.ToString();
								break;
							default: // 0 oder alles andere: noCase
								break;
						}
						
						// The first non-empty line is treated as the header.
						if (idx == 1) {
							if (IncludeHeaderRow) {
								dict.Add(key, row);
							}
						} else {
							isRow2 = true;
						}
						
						if (isRow2) {
							try {
								// With duplicate keys the first row wins, and later ones are
								// dropped without notice.
								dict.Add(key, row);
							} catch {}
						}
					}
					sr.Close();
				}
			} catch (Exception) {
			}
			
			// A missing file or a read error yields an empty or partial dictionary, never an
			// exception.
			return dict;
		}

		/// <summary>
		/// Save-Methode
		/// </summary>
		public void Save(Dictionary<string, List<string>> content) {
			using TextWriter tw = new StreamWriter(Filename, false, Encoding);
			tw.NewLine = NewLine;

			// Only the row values are written, in dictionary enumeration order. The key itself is
			// not written.
			foreach(KeyValuePair<string, List<string>> kvp in content) {
				tw.WriteLine(string.Join(Seperator, kvp.Value.ToArray()));
			}
			tw.Close();
		}
		
		/// <summary>
		/// SaveAs-Methode
		/// </summary>
		public void SaveAs(string Filename, string Seperator, Dictionary<string, List<string>> content, List<int> columnIndeces) {
			using TextWriter tw = new StreamWriter(Filename, false, Encoding);
			tw.NewLine = NewLine;

			string line = null;
			List<string> row = null;
			foreach(KeyValuePair<string, List<string>> kvp in content) {
				row = kvp.Value.Reduce(columnIndeces);
				line = string.Join(Seperator, row.ToArray());
				tw.Write(line + NewLine);
			}
			tw.Close();
		}
		
		/// <summary>
		/// Values
		/// </summary>
		/// <param name="includeHeaderRow">Should the header row be included?</param>
		public IEnumerable<List<string>> Values(bool includeHeaderRow) {
			// Loaded only once. includeHeaderRow of later calls has no effect after that.
			if (this.lines == null)
				this.Load(includeHeaderRow);
			
			foreach (KeyValuePair<string, List<string>> kvp in this.lines) {
				yield return kvp.Value;
			} 
		}
	}
}
