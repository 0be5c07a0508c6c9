/*
 * Named byte signatures for known file types. Each public static instance pairs a type name with
 * one or more byte sequences, and the private constructor keeps callers from creating others. A
 * type can list several alternative sequences: JPG lists three. MN_ZIP and MN_JAR hold equal byte
 * sequences, so the bytes alone do not tell those two apart.
 */
using System.Collections.Generic;

namespace TorveTia.ValraDex.FileSystem.FileHandlers
{
	/// <summary>
	/// Source: <a href="http://en.wikipedia.org/wiki/List_of_file_signatures">List of file signatures</a>
	/// </summary>
	public class MagicNumber
	{
			
		public static readonly MagicNumber MN_ZIP = new MagicNumber("ZIP", new object[] { new byte[] { 0x50, 0x4B, 0x03, 0x04 } });
		public static readonly MagicNumber MN_JAR = new MagicNumber("JAR", new object[] { new byte[] { 0x50, 0x4B, 0x03, 0x04 } });
		public static readonly MagicNumber MN_EXE = new MagicNumber("EXE", new object[] { new byte[] { 0x4D, 0x5A } });
		public static readonly MagicNumber MN_GIF87A = new MagicNumber("GIF87A", new object[] { new byte[] { 0x47, 0x49, 0x46, 0x38, 0x37, 0x61 } });
		public static readonly MagicNumber MN_GIF89A = new MagicNumber("GIF89A", new object[] { new byte[] { 0x47, 0x49, 0x46, 0x38,	0x39, 0x61 } });
		public static readonly MagicNumber MN_PDF = new MagicNumber("PDF", new object[] { new byte[] { 0x25, 0x50, 0x44, 0x46 } });
		public static readonly MagicNumber MN_RAR = new MagicNumber("RAR", new object[] { new byte[] { 0x52, 0x61, 0x72, 0x21, 0x1A, 0x07 } });
		public static readonly MagicNumber MN_PNG = new MagicNumber("PNG", new object[] { new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A } });
		public static readonly MagicNumber MN_JPG = new MagicNumber("JPG", new object[] { new byte[] { 0xFF, 0xD8, 0xFF, 0xDB }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0 }, new byte[] { 0xFF, 0xD8, 0xFF, 0xE1 } });

		private List<byte[]> _magicNumbers;
		
		/// <summary>
		/// Returns the FileType.
		/// </summary>
		public string FileType { get; private set; }
		
		/// <summary>
		/// Each element of magicNumbers is cast to byte[], so an element of any other type throws
		/// InvalidCastException. If magicNumbers is null, both FileType and the list stay null.
		/// </summary>
		private MagicNumber(string fileType, params object[] magicNumbers) {
			if (magicNumbers != null) { 
				FileType = fileType;
				_magicNumbers = new List<byte[]>();
				foreach(object o in magicNumbers) {
					_magicNumbers.Add((byte[])o);
				}
			}
		}
		
		/// <summary>
		/// Returns the associated MagicNumbers as a list of byte arrays.
		/// </summary>
		public List<byte[]> GetMagicNumbers() {
			// This hands out the instance's own list, so any change a caller makes shows up in the
			// shared static entry.
			return _magicNumbers;
		}
	}
}
