#region Using Directives

using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using System.Xml;

using TorveTia.ValraDex.Text;


#endregion

namespace TorveTia.ValraDex.FileSystem.FileHandlers
{
	/// <summary>
	/// Reads and writes .cfg files. Entries behind the sign # or ; are comments and will be treated as comments.
	/// </summary>
	public class CfgFile
	{
		/// <summary>
		/// These patterns are used only by getAllCaptions and exportToXml; lookups and edits use
		/// plain string comparisons.
		/// </summary>
		private Regex regEntry = null;
		private Regex regCaption = null;
		
		private List<string> lines = new List<string>();
		private string FileName = "";
		
		/// <summary>
		/// The regexes are built from this in the constructor, so changing it later does not affect
		/// them. commentValue prepends the first character.
		/// </summary>
		private string CommentCharacters = "#;";

		private string regCommentStr = "";
		
		/// <summary>
		/// Konstruktor.
		/// </summary>
		public CfgFile() {
			// Optional trailing comment: whitespace, one comment character, then the rest as group
			// "comment". For "[main] ; x" the caption is "main" and the comment is " x".
			regCommentStr = "(\\s*[" + CommentCharacters + "](?<comment>.*))?";
			// The key runs up to the first '='. The value may contain neither '=' nor a comment
			// character, so "a=b=c" does not match. For "port=80 # n" the entry is "port" and the
			// value is "80 ".
			regEntry = new Regex("^[ \\t]*(?<entry>([^=])+)=(?<value>([^=" + CommentCharacters + "])+)" + regCommentStr + "$");
			// Exactly one bracketed name with no ']' inside it.
			regCaption = new Regex(@"^[ \t]*(\[(?<caption>([^\]])+)\]){1}" + regCommentStr + "$");
		}
		
		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="filename">Pfad zur .cfg Datei.</param>
		/// <exception cref="IOException">Exception oder IOException falls Datei nicht vorhanden ist.</exception>
		public CfgFile(string filename) : this() {
			if (!File.Exists(filename))
				throw new IOException("File '" + filename + "' not found");
			FileName = filename;
			this.Load();
		}

		#region Dateioperationen
		
		/// <summary>
		/// Load of file.
		/// </summary>
		public void Load() {
			// Lines are appended to the existing list without clearing it. Trailing whitespace is
			// dropped, and Encoding.Default is the system ANSI code page.
			using (StreamReader txtReader = new StreamReader(FileName, Encoding.Default)) {
				while (!txtReader.EndOfStream)
					lines.Add(txtReader.ReadLine().TrimEnd());
			}
		}
		
		/// <summary>
		/// Save of file.
		/// </summary>
		/// <exception cref="IOException">Exception oder IOException falls Datei nicht vorhanden ist.</exception>
		public bool Save() {
			// With no path set, nothing is written.
			if (FileName == "")
				return false;
			
			try {
				using (StreamWriter txtWriter = new StreamWriter(FileName, false, Encoding.Default)) {
					foreach (string zeile in lines) txtWriter.WriteLine(zeile);
				}
			} catch (IOException ex) {
				throw new IOException("Fehler beim Schreiben der Datei " + fileName, ex);
			} catch {
				throw new IOException("Fehler beim Schreiben der Datei " + fileName);
			}
			return true;
		}
		
		/// <summary>
		/// Setzen, bzw. lesen des geladenen Dateipfads.
		/// </summary>
		public string fileName {
			get {
				return FileName;
			}
			set {
				FileName = value;
			}
		}
		
		/// <summary>
		/// Holt das Verzeichnis des geladenen Dateipfads.
		/// </summary>
		public string getDirectory() {
			return Path.GetDirectoryName(FileName);
		}
		
		#endregion
		
		#region Private Helfer
		
		/// <summary>
		/// Finden der Zeile an der die Section anfängt.
		/// </summary>
		/// <returns>Index der Zeile wenn gefunden, ansonsten -1.</returns>
		private int SearchSectionLineNumber(string Caption, bool CaseSensitive) {
			// Only a line that is exactly "[Caption]" after trimming matches. A caption followed
			// by a comment is not found here, although regCaption accepts it.
			if (!CaseSensitive)
				Caption = Caption.ToLower();
			
			for (int i = 0; i < lines.Count; i++) {
				string s = lines[i].Trim();
				if (s != "") {
					if (!CaseSensitive)
						s = s.ToLower();
					if (s == "[" + Caption + "]")
						return i;
				}
			}
			
			return -1;
		}

		/// <summary>
		/// Finden der Eintragszeile.
		/// </summary>
		/// <returns>Index der Zeile falls gefunden, ansonsten -1.</returns>
		private int SearchEntryLine(string Caption, string Entry, bool CaseSensitive) {
			// Sections are always matched case-insensitively. CaseSensitive affects only the key.
			Caption = Caption.ToLower();
			
			if (!CaseSensitive)
				Entry = Entry.ToLower();
			
			int SectionLinenumber = SearchSectionLineNumber(Caption, false);
			if (SectionLinenumber < 0)
				return -1;
			
			// The scan ends at the next line starting with '['. A hit needs the exact prefix
			// "Entry=", so "port = 80" is not found for "port".
			for (int i = SectionLinenumber + 1; i < lines.Count; i++) {
				string s = lines[i].Trim();
				if (s != "") {
					if (!CaseSensitive)
						s = s.ToLower();
					if (s.StartsWith("["))
						return -1;
					
					if (!Regex.IsMatch(s, "^[ \\t]*[" + CommentCharacters + "]")) {
						if (s.StartsWith(Entry + "="))
							return i;
					}
				}
			}
			
			return -1;
		}

		#endregion
		
		/// <summary>
		/// Auskommentieren.
		/// </summary>
		/// <param name="Caption">Abschnitt.</param>
		/// <param name="Entry">Schlüssel.</param>
		/// <param name="CaseSensitive">Achtung bei Groß-/Kleinschreibung.</param>
		/// <returns>True falls erfolgreich.</returns>
		public bool commentValue(string Caption, string Entry, bool CaseSensitive) {
			int lineNumber = SearchEntryLine(Caption, Entry, CaseSensitive);
			if (lineNumber < 0)
				return false;
			// "port=80" becomes "#port=80", which later lookups treat as a comment.
			lines[lineNumber] = CommentCharacters[0] + lines[lineNumber];
			return true;
		}
		
		/// <summary>
		/// Löschen.
		/// </summary>
		/// <param name="Caption">Abschnitt.</param>
		/// <param name="Entry">Schlüssel.</param>
		/// <param name="CaseSensitive">Achtung bei Groß-/Kleinschreibung.</param>
		/// <returns>True falls erfolgreich.</returns>
		public bool deleteValue(string Caption, string Entry, bool CaseSensitive) {
			int lineNumber = SearchEntryLine(Caption, Entry, CaseSensitive);
			if (lineNumber < 0)
				return false;
			// Only the first matching line in the section is removed.
			lines.RemoveAt(lineNumber);
			return true;
		}
		
		/// <summary>
		/// Auslesen des Eintragswerts.
		/// </summary>
		/// <returns>Wert falls erfolgreich, ansonsten null.</returns>
		public string getValue(string Caption, string Entry, bool CaseSensitive) {
			int lineNumber = SearchEntryLine(Caption, Entry, CaseSensitive);
			if (lineNumber < 0)
				return null;
			// The value is everything after the first '=', trailing comment included: "port=80 #
			// n" gives "80 # n".
			int PosEquals = lines[lineNumber].IndexOf("=");
			if (PosEquals < 0)
				return null;
			return lines[lineNumber].Substring(PosEquals + 1).Trim();
		}
		
		/// <summary>
		/// Einen neuen Schlüssel anlegen, bzw. einen Wert einem bestehenden Schlüssel zuweisen.
		/// </summary>
		/// <returns>True wenn erfolgreich.</returns>
		public bool setValue(string Caption, string Entry, string Value, bool CaseSensitive) {
			// New sections are written with a lowercase name.
			Caption = Caption.ToLower();
			
			if (!CaseSensitive)
				Entry = Entry.ToLower();
			
			int CommentedEntryLinenumber = -1;
			
			int SectionLinenumber = SearchSectionLineNumber(Caption, false);
			// A missing section is appended at the end of the file, together with its entry.
			if (SectionLinenumber < 0) {
				lines.Add("[" + Caption + "]");
				lines.Add(Entry + "=" + Value);
				return true;
			}
			
			// This is used only to allow reactivating a commented-out line when no active entry
			// exists.
			int EntryLinenumber = SearchEntryLine(Caption, Entry, CaseSensitive);
			for (int i = SectionLinenumber + 1; i < lines.Count; i++) {
				string s = lines[i].Trim();
				
				if (!CaseSensitive)
					s = s.ToLower();
				
				if (s != "") {
					// Reaching the next section inserts the entry just before it and returns. The
					// position after a commented-out key is therefore used only when this section
					// runs to the end of the file.
					if (s.StartsWith("[")) {
						lines.Insert(i, Entry + "=" + Value);
						return true;
					}
					if ((EntryLinenumber < 0) && Regex.IsMatch(s, "^[ \\t]*[" + CommentCharacters + "]")) {
						// The line without its comment character. It is reactivated only when the
						// value is the same, so no duplicate is created.
						string s2 = s.Substring(1).Trim();
						if (s2.StartsWith(Entry + "=")) {
							int idxEquals = s2.IndexOf("=");
							if ((idxEquals > 0) && (Value == s2.Substring(idxEquals + 1).Trim())) {
								// Auskommentierten Wert gleich "reaktivieren" ohne doppeltes Anlegen
								lines[i] = s2;
								return true;
							}
							CommentedEntryLinenumber = i;
						}
					} else {
						if (s.StartsWith(Entry + "=")) {
							lines[i] = Entry + "=" + Value;
							return true;
						}
					}
				}
			}
			// Insert after the last commented-out line for this key, otherwise directly below the
			// section header.
			if (CommentedEntryLinenumber > 0)
				lines.Insert(CommentedEntryLinenumber + 1, Entry + "=" + Value);
			else
				lines.Insert(SectionLinenumber + 1, Entry + "=" + Value);
			return true;
		}
		
		/// <summary>
		/// Liefert alle Keys einer Section.
		/// </summary>
		public SortedList<string, string> GetAllKeysOfSection(string SectionName) {
			SortedList<string, string> keys = new SortedList<string, string>();
			bool bIsSectionFound = false;
			for (int i = 0; i < lines.Count; i++) {
				string s = lines[i].Trim();
				
				if (s != "") {
					if (!bIsSectionFound) {
						// Only the line is lowercased, so SectionName must be passed in lowercase
						// to match.
						if (s.ToLower() == "[" + SectionName + "]")
							bIsSectionFound = true;
					} else {
						if (s.StartsWith("["))
							break;
						if (!Regex.IsMatch(s, "^[ \\t]*[" + CommentCharacters + "]")) {
							int idxEquals = s.IndexOf("=");
							// A line without '=' is stored as a key with an empty value. A
							// duplicate key makes SortedList.Add throw ArgumentException.
							if (idxEquals < 0)
								keys.Add(s, "");
							else
								keys.Add(s.Substring(0, idxEquals).Trim(), s.Substring(idxEquals + 1).Trim());
						}
					}
				}
			}
			
			return keys;
		}
		
		/// <summary>
		/// Ermittelt, ob die SectionName existiert.
		/// </summary>
		public bool SectionExists(string SectionName) {
			bool b = false;
			b = (SearchSectionLineNumber(SectionName, false) != -1);
			return b;
		}
		
		/// <summary>
		/// Liefert alle Captions einer Cfg-Datei.
		/// </summary>
		public List<string> getAllCaptions() {
			List<string> captions = new List<string>();
				
			for (int i = 0; i < lines.Count; i++) {
				// Unlike the lookups, this also accepts captions that carry a trailing comment.
				Match mCaption = regCaption.Match(lines[i]);
				// Caption in []-Klammern gefunden...
				if (mCaption.Success)
					captions.Add(mCaption.Groups["caption"].Value.Trim());
			}
			return captions;
		}
		
		/// <summary>
		/// Exportiert die Cfg Datei als Xml Dokument.
		/// 
		/// Das Wurzelelement trägt den Dateinamen ohne Endung. Die Captions werden
		/// als Childs des Wurzelelements angehängt, die Einträge als Childs der
		/// jeweiligen Caption (bzw. des Wurzelelements, falls noch keine Caption folgte).
		/// </summary>
		/// <returns>Xml Document Obejct</returns>
		public XmlDocument exportToXml() {
			XmlDocument xmlDocument = new XmlDocument();

			// CreateElement throws XmlException if the file name is not a valid XML name, for
			// example if it contains spaces.
			XmlElement rootElement = xmlDocument.CreateElement(Path.GetFileNameWithoutExtension(fileName));
			xmlDocument.AppendChild(rootElement);

			XmlElement captionElement = null;
			
			for (int i = 0; i < lines.Count; i++) {
				Match mEntry = regEntry.Match(lines[i]);
				Match mCaption = regCaption.Match(lines[i]);
				
				// Captions are checked first. Entries before the first caption go directly under
				// the root.
				if (mCaption.Success) {
					captionElement = xmlDocument.CreateElement(mCaption.Groups["caption"].Value.Trim());
					rootElement.AppendChild(captionElement);
				} 
				else if (mEntry.Success && !Regex.IsMatch(lines[i], "^[ \\t]*[" + CommentCharacters + "]")) {
					XmlElement entryElement = xmlDocument.CreateElement(mEntry.Groups["entry"].Value.Trim());
					// The value is written as text: "a<b" is kept as it is, escaped in the XML.
					entryElement.InnerText = mEntry.Groups["value"].Value.Trim();
					if (captionElement == null) {
						rootElement.AppendChild(entryElement);
					} else {
						captionElement.AppendChild(entryElement);
					}
				}
			}
			return xmlDocument;
			
		}
		
		/// <summary>
		/// Gibt die Anzahl Zeilen aus.
		/// </summary>
		public Int64 Count() {
			// Blank and comment lines are counted too.
			return lines.Count;
		}
	}
}
