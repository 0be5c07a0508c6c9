namespace TorveTia.ValraDex.FileSystem.FileHandlers
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Forms;
	
	using TorveTia.ValraDex.Text;

	#endregion

	/// <summary>
	/// Helpers to save, read, split and merge files.
	/// </summary>
	public static class CommonFile
	{
		/// <summary>
		/// Save a byte array to a file.
		/// </summary>
		public static void Save (string filename, byte[] data) {
			// FileMode.Create overwrites an existing file.
			using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write)) {
				fs.Write(data, 0, data.Length);
				fs.Close();
			}
		}
		
		/// <summary>
		/// Get the file content as a byte array.
		/// </summary>
		/// <returns>byte[]</returns>
		public static byte[] ToByteArray(string filename) {
			byte[] buffer = null;
			using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read)) {
				// The whole file is held in memory. A length above Int32.MaxValue makes
				// Convert.ToInt32 throw OverflowException.
				buffer = new byte[fs.Length];
				fs.Read(buffer, 0, Convert.ToInt32(fs.Length));
				fs.Close();
			}
			return buffer;
		}
		
		/// <summary>
		/// Split Files by given size: the last file will be smaller than SizeOfEachFile.
		/// </summary>
		/// <param name="SizeOfEachFile">Size in kB!</param>
		public static List<string> SplitFileBySize(string SourceFile, string DestinationFolder, int SizeOfEachFile) {
			return SplitFileBySize(SourceFile, DestinationFolder, SizeOfEachFile, null);
		}
		
		/// <summary>
		/// Split Files by given size: the last file will be smaller than SizeOfEachFile.
		/// </summary>
		/// <param name="SizeOfEachFile">Size in kB!</param>
		/// <param name="Extension">e.g. "xml".</param>
		public static List<string> SplitFileBySize(string SourceFile, string DestinationFolder, int SizeOfEachFile, string Extension) {
			List<string> lRetVal = new List<string>();
			
			// "xml" becomes ".xml", and null or empty means no extension.
			Extension = TextFunctions.toStringEmpty(Extension);
			if ((Extension.Length > 0) && !Extension.StartsWith("."))
				Extension = "." + Extension;
			
			// SizeOfEachFile is inputted as kB.
			SizeOfEachFile *= 1024;
			
			// For example, 100 gives 102400 bytes. This one buffer is reused for every part.
			byte[] buffer = new byte[SizeOfEachFile];
			
			using(Stream fs = File.OpenRead (SourceFile)) {
				int index = 0;
				while (fs.Position < fs.Length) {
					// "data.bin.part.00000.xml", "…00001…": the five-digit zero-padding keeps the
					// parts in name order.
					string NewFilename = Path.Combine(DestinationFolder, 
					                                  Path.GetFileName(SourceFile) + ".part." + index.ToString().PadLeft(5, Convert.ToChar("0")) + Extension);
					
					using (Stream writer = File.Create(NewFilename)) {
						int bytesRead = 0;
						// Read may return fewer bytes than requested, so the loop fills the
						// buffer. Only the last part can be shorter, and an empty source gives no
						// parts.
						while (bytesRead < SizeOfEachFile) {
							int read = fs.Read(buffer, bytesRead, SizeOfEachFile - bytesRead);
							
							// Break when the end of the file is reached
							if (read == 0)
								break;
							
							bytesRead += read;
						}
						writer.Write(buffer, 0, bytesRead);
					}
					lRetVal.Add(NewFilename);
					index++;
				}
			}
			return lRetVal;
		}
		
		/// <summary>
		/// Split Files by given number of files: all files get approx the same size.
		/// </summary>
		public static List<string> SplitFileByNumber(string SourceFile, string DestinationFolder, int nNoofFiles) {
			return SplitFileByNumber(SourceFile, DestinationFolder, nNoofFiles, null);
		}
		
		/// <summary>
		/// Split Files by given number of files: all files get approx the same size.
		/// </summary>
		/// <param name="Extension">e.g. "xml".</param>
		public static List<string> SplitFileByNumber(string SourceFile, string DestinationFolder, int nNoofFiles, string Extension) {
			List<string> lRetVal = new List<string>();
			try {
				using FileStream fs = new FileStream(SourceFile, FileMode.Open, FileAccess.Read);
				// Rounded up: 10 bytes in 3 parts gives 4, 4 and 2. Only parts that received bytes
				// are added to the result.
				int nFileSize = (int) Math.Ceiling((double) fs.Length / nNoofFiles);
				
				Extension = TextFunctions.toStringEmpty(Extension);
				if ((Extension.Length > 0) && !Extension.StartsWith("."))
					Extension = "." + Extension;
				
				for (int i = 0; i < nNoofFiles; i++) {
					string NewFilename = Path.Combine(DestinationFolder, Path.GetFileName(SourceFile) + ".part." + i.ToString ().PadLeft(5, Convert.ToChar("0")) + Extension);
					
					using FileStream writer = new FileStream(NewFilename, FileMode.Create, FileAccess.Write);
					
					int read = 0;
					byte[] buffer = new byte[nFileSize];

					read = fs.Read(buffer, 0, nFileSize);
					if (read > 0) {
						writer.Write(buffer, 0, read);
						lRetVal.Add(NewFilename);
					}
					writer.Close();
					// A part that got no bytes is not kept.
					if (read <= 0)
						File.Delete(NewFilename);
				}
				fs.Close();
			} catch (Exception ex) {
				// Any failure reaches the caller as an ArgumentException carrying only the
				// message.
				throw new ArgumentException(ex.Message);
			}
			return lRetVal;
		}

		/// <summary>
		/// Merge File
		/// </summary>
		public static bool MergeFile(List<string> PartFileNames, string MergeIntoFile, bool DeletePartFileNames) {
			bool retVal = false;
			try {
				// Create truncates an existing file, so nothing of its old content stays behind.
				using FileStream fsNew = new FileStream(MergeIntoFile, FileMode.Create, FileAccess.Write);

				// Parts are appended in list order. When requested, each part is deleted right
				// after it has been copied.
				foreach ( string PartFile in PartFileNames ) {
					int read = 0;
					byte[] buffer = new byte[1024];
					
					// A missing part throws FileNotFoundException instead of merging nothing for it.
					using FileStream reader = new FileStream(PartFile, FileMode.Open, FileAccess.Read);
					while ((read = reader.Read(buffer, 0, 1024)) > 0) {
						fsNew.Write(buffer, 0, read);
					}
					
					fsNew.Flush();
					reader.Close();
					if (DeletePartFileNames) {
						File.Delete(PartFile);
					}
				}
				fsNew.Close();
				retVal = true;
			} catch (Exception ex) {
				throw ex;
			}
			return retVal;
		}
	}
}
