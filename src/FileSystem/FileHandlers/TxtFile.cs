/*
 * Static helpers for text files. They concatenate files byte for byte, write a list of lines,
 * filter lines by patterns with optional trimming and replacing, cut lines at patterns, replace
 * text across the whole file, and read a file with a fallback value. Each method opens and
 * disposes its own streams. The only shared state is the buffer size CopyStream uses.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#endregion

namespace TorveTia.ValraDex.FileSystem.FileHandlers
{
    /// <summary>
    /// TxtFile
    /// </summary>
    public class TxtFile
    {
    	/// <summary>
    	/// CopyStream allocates a buffer of this many bytes (64 KiB) on each call. A 200,000-byte
    	/// file takes four reads: three full ones and a last one of 3,392 bytes.
    	/// </summary>
    	private static int BUFFER_SIZE = 65536;
    	
    	/// <summary>
    	/// Concats several txt files to create a new one.
    	/// </summary>
    	public static void ConcatTextFiles(List<string >filenames, string concatedFileName) {
    		FileStream fs = null;
    		// FileMode.Create truncates an existing output file. The inputs are appended in list
    		// order with no separator, so a file that does not end in a line break runs straight
    		// into the next file.
    		using (var output = new FileStream(concatedFileName, FileMode.Create)) {
    			foreach (var file in filenames) {
    				using (fs = new FileStream(file, FileMode.Open, FileAccess.Read))
    					CopyStream(fs, output);
    				fs.Close();
    			}
    			output.Close();
    		}
    	}

    	/// <summary>
    	/// This reads until Read returns 0. It writes only bytesRead bytes, so a short last read
    	/// does not write leftover bytes from the buffer.
    	/// </summary>
    	private static void CopyStream(Stream source, Stream destination) {
    		var buffer = new byte[BUFFER_SIZE];
    		int bytesRead;
    		while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0) {
    			destination.Write(buffer, 0, bytesRead);
    		}
    	}
    	
    	/// <summary>
    	/// WriteLines
    	/// </summary>
    	public static void WriteLines(string Filename, List<string> Lines, bool Append) {
    		if (!Append) {
    			FileSystemFunctions.DeleteFile(Filename);
    		}
    		using StreamWriter sw = new StreamWriter(Filename, Append);
    		// No encoding is passed to the writer, so StreamWriter's default encoding is used.
    		foreach(string s in Lines) {
    			sw.WriteLine(s);
    		}
    		sw.Flush();
    		sw.Close();
    	}
    	
    	/// <summary>
    	/// StripLinesWithPatterns
    	/// </summary>
    	public static void StripLinesWithPatterns(string filenameIn, string filenameOut, Encoding encoding, string[] patterns, int stripMode, int compareMode, bool stripEmptyLines, int trimMode, string[][] replacePattern) {
    		using StreamReader sr = new StreamReader(filenameIn, encoding);
    		using StreamWriter sw = new StreamWriter(filenameOut, false, encoding);
    		
    		bool lineOk = true;
    		string line = null;
    		while ((line = sr.ReadLine()) != null) {
	    		lineOk = true;
    			// trimMode: -1 trims the start, 1 trims the end, 0 leaves the line as it is, and
    			// any other value trims both ends.
    			if (trimMode == -1) {
    				line = line.TrimStart();    // Trim_Start
    			} else if (trimMode == 1) {
    				line = line.TrimEnd();      // "Trim_End"
    			} else if (trimMode != 0) {
    				line = line.TrimStart();    // Trim_Both
    				line = line.TrimEnd();
    			}
    			// This test uses a full Trim, so a line of only whitespace is dropped even when
    			// trimMode is 0.
    			if (stripEmptyLines) {
    				if (line.Trim().Length == 0)
    					lineOk = false;
    			}
    			if (lineOk) {
    				// stripMode 0 drops a line if any pattern matches. Any other value keeps a
    				// line only if some pattern matches. compareMode -1 means StartsWith, 1 means
    				// EndsWith, and anything else means Contains. Example: with pattern "//",
    				// compareMode -1 and stripMode 0, "// x" is dropped but "a // x" is kept.
    				if (stripMode == 0) { // Strip
    					foreach (string pattern in patterns) {
    						if (compareMode == -1) { // StartsWith
    							if (line.StartsWith(pattern))
    								lineOk = false;
    						} else if (compareMode == 1) { // EndsWith
    							if (line.EndsWith(pattern))
    								lineOk = false;
    						} else { // Contains
    							if (line.Contains(pattern))
    								lineOk = false;
    						}
    					}
    				} else {
    					lineOk = false;
    					foreach (string pattern in patterns) {
    						if (compareMode == -1) { // StartsWith
    							if (line.StartsWith(pattern))
    								lineOk = true;
    						} else if (compareMode == 1) { // EndsWith
    							if (line.EndsWith(pattern))
    								lineOk = true;
    						} else { // Contains
    							if (line.Contains(pattern))
    								lineOk = true;
    						}
    					}
    				}
    				if (lineOk) {
    					if (replacePattern != null) {
    						// Replacements run only on kept lines, pair by pair in array order, so
    						// each pair sees the result of the ones before it. Each pair needs
    						// r[0] (search text) and r[1] (replacement).
    						foreach(string[] r in replacePattern) {
    							line = line.Replace(r[0], r[1]);
    						}
    					}
						sw.WriteLine(line);
    				}
    			}
    		}
    		
    		sr.Close();
    		sw.Close();
    	}
    	
    	/// <summary>
    	/// Cuts every line of the file off where one of the patterns begins (unless the pattern is at the start of the line).
    	/// </summary>
    	public static void CutLinesAfterPatterns(string filenameIn, string filenameOut, Encoding encoding, string[] patterns) {
    		using StreamReader sr = new StreamReader(filenameIn, encoding);
    		using StreamWriter sw = new StreamWriter(filenameOut, false, encoding);
    		
    		string line = null;
    		while ((line = sr.ReadLine()) != null) {
    			line = CutAfterPatterns(line, patterns);
    			sw.WriteLine(line);
    		}
    		
    		sr.Close();
    		sw.Close();
    	}

    	private static string CutAfterPatterns(string s, string[] patterns) {
    		string retVal = s;
    		
			int idx = 0;
			// Each pattern runs on the string already shortened by earlier patterns. A match at
			// index 0, or no match, leaves the string as it is. Example: "a=1;b" with the patterns
			// ";" and "=" becomes "a=1" and then "a".
			foreach (string pattern in patterns) {
    			idx = retVal.IndexOf(pattern);
    			
    			if (idx > 0) {		// <= Anfang oder keines vorhanden
	    			retVal = retVal.Substring(0, idx);
    			}
			}
			
			return retVal;
    	}

    	/// <summary>
    	/// Replace a pattern in the complete file as one so that pattern can be 2 lines, e.g. "\r\n".
    	/// </summary>
    	public static void Replace(string filenameIn, string filenameOut, Encoding encoding, string[][] replacePattern) {
    		// The whole file is read into memory so that a search text can span line breaks.
    		string s = File.ReadAllText(filenameIn, encoding);
    		using StreamWriter sw = new StreamWriter(filenameOut, false, encoding);
    		
    		if (replacePattern != null) {
    			foreach(string[] r in replacePattern) {
    				s = s.Replace(r[0], r[1]);
    			}
    		}
    		sw.Write(s);
			sw.Close();
		}
    	
    	/// <summary>
    	/// ReadAll
    	/// </summary>
    	public static bool ReadAll(string path, out string content, string defaultContent) {
			// content starts as defaultContent. The method returns true only if the file exists
			// and was read. A missing file or a read error returns false, and content keeps the
			// default.
			bool retVal = true;
			content = defaultContent;
			try {
				if (File.Exists(path)) {
					content = File.ReadAllText(path);
				} else {
					retVal = false;
				}
			} catch {
				retVal = false;
			}
			return retVal;
		}
    }
}
