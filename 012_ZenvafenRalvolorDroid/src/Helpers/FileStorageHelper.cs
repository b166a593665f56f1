/*
 * Wraps System.IO for the app and resolves each relative path against either the app's personal
 * folder or the external storage root, chosen by the Storage argument. Most operations catch any
 * exception, write an Android error log entry under one shared tag, and signal failure by
 * returning null or false instead of throwing. On success they return the full path, the contents
 * or true. Write and create calls make missing parent folders first. On failure they try to remove
 * that parent folder, which only works when it is empty. FileStream is the one call that hands an
 * open resource to the caller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.OS;
using Android.Util;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
	/// <summary>
    /// File storage helper.
	/// </summary>
	public static class FileStorageHelper
	{
		/// <summary>
		/// Log tag shared by every error and warning entry this class writes, so its messages can
		/// be filtered together.
		/// </summary>
		private static readonly string Tag = "RALVOLOR_APP";

        /// <summary>
        /// Gets the internal path.
        /// </summary>
        /// <value>The internal path full path</value>
		public static string InternalPath
		{
			// Resolved on every access rather than cached.
			get { return System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); }
		}

        /// <summary>
        /// Gets the external path.
        /// </summary>
        /// <value>The external path full path</value>
		public static string ExternalPath
		{
			get
			{
				// Root of shared external storage, read fresh on each call.
				return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
			}
		}

        /// <summary>
        /// Returns the whole file as one string. It returns null both when the parent folder is
        /// missing (with no log entry) and when opening or reading fails (logged). An existing
        /// empty file gives "", so callers can tell it from a failure.
        /// </summary>
        public static string ReadText(string filePath, Storage storage)
		{
			// Any Storage value other than Internal selects external storage. If filePath is
			// already absolute, Path.Combine returns it unchanged and the storage root is ignored.
			var fileFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
				filePath);

			// GetDirectoryName returns null only for a root path, hence the null guards that
			// follow.
			var folderPath = System.IO.Path.GetDirectoryName(fileFullPath);

            try
			{
				// A missing folder means the file cannot exist, so the method returns early
				// without trying the open and without logging.
				if (folderPath != null && !System.IO.Directory.Exists(folderPath))
				{
					return null;
				}

				// Both the stream and the reader are disposed on every exit, including the return
				// from inside the using block.
				using (var fileStream = System.IO.File.OpenRead(fileFullPath))
				{
					using (var streamReader = new StreamReader(fileStream))
					{
						return streamReader.ReadToEnd();
					}
				}
			}
			catch (Exception ex)
			{
				Log.WriteLine(LogPriority.Error, Tag, "File reading error: " + fileFullPath);
                Log.WriteLine(LogPriority.Error, Tag, "File reading error message: " + ex.Message);
			}

			return null;
		}

		/// <summary>
        /// Writes the text.
		/// </summary>
		/// <param name="filePath">File path.</param>
        /// <param name="storage">Storage</param>
		/// <param name="content">Content.</param>
		public static string WriteText(string filePath, Storage storage, string content)
		{
			// Same root selection as ReadText.
			var fileFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
				filePath);

			var folderPath = System.IO.Path.GetDirectoryName(fileFullPath);

			try
			{
				if (folderPath != null && !System.IO.Directory.Exists(folderPath))
				{
					// CreateDirectory also creates every missing ancestor. For example,
					// "logs/day/a.txt" under a fresh root creates both "logs" and "logs/day".
					System.IO.Directory.CreateDirectory(folderPath);
				}

				// FileMode.Create truncates an existing file or makes a new one, so longer old
				// content never survives behind the new text.
				using (var fileStream = System.IO.File.Open(fileFullPath, FileMode.Create, FileAccess.Write))
				{
					using (var streamWriter = new StreamWriter(fileStream))
					{
						streamWriter.Write(content);
					}
				}
			}
			catch (Exception)
			{
				Log.WriteLine(LogPriority.Error, Tag, "File writing error: " + fileFullPath);

				if (folderPath != null)
				{
					// Directory.Delete without recursion throws if the folder is not empty, and
					// that exception is ignored here.
					try { Directory.Delete(folderPath); } catch (IOException) { }
				}

				// Null signals failure. On success the caller gets the full path that was written,
				// root included.
				return null;
			}

			return fileFullPath;
		}

        /// <summary>
        /// Read file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="filePath">File path.</param>
        /// <param name="storage">Storage.</param>
		public static byte[] ReadFile(string filePath, Storage storage) 
		{
			// Same root selection as the other readers.
			var fileFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
				filePath);

			var folderPath = System.IO.Path.GetDirectoryName(fileFullPath);
            byte[] data;

			try
			{
				if (folderPath != null && !System.IO.Directory.Exists(folderPath))
				{
					return null;
				}

                // ReadAllBytes loads the whole file into memory. An empty file yields a
                // zero-length array, which is distinct from the null returned on failure.
                data = File.ReadAllBytes(fileFullPath);
			}
			catch (Exception)
			{
				Log.WriteLine(LogPriority.Error, Tag, "File reading error: " + fileFullPath);
				return null;
			}

            return data;
        }

        /// <summary>
        /// Reads the file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="fileFullPath">File full path.</param>
        public static byte[] ReadFile(string fileFullPath)
        {
            // This overload takes an already absolute path and skips storage root selection.
            var folderPath = System.IO.Path.GetDirectoryName(fileFullPath);
            // data starts as null, so a failure that falls through the catch returns null like the
            // other overload.
            byte[] data = null;

            try
            {
                if (folderPath != null && !System.IO.Directory.Exists(folderPath))
                {
                    return null;
                }

                data = File.ReadAllBytes(fileFullPath);
            }
            catch (Exception)
            {
                Log.WriteLine(LogPriority.Error, Tag, "File reading error: " + fileFullPath);
            }

            return data;
        }

        /// <summary>
        /// Writes the file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="filePath">File path.</param>
        /// <param name="storage">Storage.</param>
        /// <param name="data">Data.</param>
        public static string WriteFile(string filePath, Storage storage, byte[] data)
        {
            // Same root selection and folder creation as WriteText.
            var fileFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
                filePath);

            var folderPath = System.IO.Path.GetDirectoryName(fileFullPath);

            try
            {
                if (folderPath != null && !System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                }

                using (var fileStream = System.IO.File.Open(fileFullPath, FileMode.Create, FileAccess.Write))
                {
                    using (var writer = new BinaryWriter(fileStream))
                    {
                        // A null array makes Write throw, which lands in the catch, so the call
                        // returns null.
                        writer.Write(data);
                    }
                }
            }
            catch (Exception)
            {
                Log.WriteLine(LogPriority.Error, Tag, "File writing error: " + fileFullPath);

                if (folderPath != null)
                {
                    // Same cleanup as WriteText: only an empty folder can be removed, and the
                    // IOException for a non-empty one is swallowed.
                    try { Directory.Delete(folderPath); } catch (IOException) { }
                }

                return null;
            }

            return fileFullPath;
        }

        /// <summary>
        /// Deletes a file.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="filePath">File path.</param>
        /// <param name="storage">Storage.</param>
		public static string DeleteFile(string filePath, Storage storage)
		{
			var fileFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
				filePath);

			var folderPath = System.IO.Path.GetDirectoryName(fileFullPath);

            try
			{
				if (folderPath != null && !System.IO.Directory.Exists(folderPath))
				{
                    // A missing folder counts as already deleted: the path is returned as success,
                    // with no log entry.
                    return fileFullPath;
				}

				// File.Delete does not throw when the file itself is absent, so a missing file in
				// an existing folder also returns the path.
				File.Delete(fileFullPath);
				Log.WriteLine(LogPriority.Warn, Tag, "Deleted: " + fileFullPath);
			}
			catch (Exception)
			{
				Log.WriteLine(LogPriority.Error, Tag, "File deteting error: " + fileFullPath);
				// Null means Delete threw, for example on denied access or an invalid path.
				return null;
			}

            return fileFullPath;
        }

        /// <summary>
        /// Creates the temp file.
        /// </summary>
        /// <returns>The temp file.</returns>
        /// <param name="filePath">File path.</param>
        /// <param name="storage">Storage</param>
		public static string CreateTempFile(string filePath, Storage storage)
		{
			var fileFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
				filePath);

			var folderPath = System.IO.Path.GetDirectoryName(fileFullPath);

			try
			{
				if (folderPath != null && !System.IO.Directory.Exists(folderPath))
				{
					System.IO.Directory.CreateDirectory(folderPath);
				}
					
				// File.Create makes the file, or truncates it to zero length. The empty using
				// block disposes the handle at once, so the file is not left open.
				using (File.Create(fileFullPath)) { }
			}
			catch (Exception)
			{
				Log.WriteLine(LogPriority.Error, Tag, "File creating error: " + fileFullPath);

				if (folderPath != null)
				{
					try { Directory.Delete(folderPath); } catch (IOException) { }
				}

                return null;
			}

            return fileFullPath;
        }

        /// <summary>
        /// Deletes all file in folder.
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="folderPath">File path.</param>
        /// <param name="storage">Storage.</param>
		public static List<string> DeleteAllFileInFolder(string folderPath, Storage storage)
		{
			// Here folderPath names the target folder itself, not a file inside it.
			var folderFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
				folderPath);

			// The guard checks the target folder's parent. If the target is missing, GetFiles
			// throws DirectoryNotFoundException, which lands in the catch and gives null.
			var filePath = System.IO.Path.GetDirectoryName(folderFullPath);
		
			try
			{
				if (filePath != null && !System.IO.Directory.Exists(filePath))
				{
					return null;
				}
				var filesInFolder = new DirectoryInfo(folderFullPath);

			    var listFile = new List<string>();

                // Only files directly in the folder are removed; subfolders and their contents
                // stay.
                foreach (var file in filesInFolder.GetFiles())
				{
					file.Delete();
                    // A path is recorded only after its delete succeeds. If a later delete throws,
                    // null is returned and the earlier deletions stay done.
                    listFile.Add(file.FullName);
                }

				Log.WriteLine(LogPriority.Warn, Tag, "Deleted: file in " + folderFullPath);
			    // An existing empty folder returns an empty list, not null.
			    return listFile;
			}
			catch (Exception)
			{
				Log.WriteLine(LogPriority.Error, Tag, "File deteting error: " + folderFullPath);
			}

			return null;
		}

        /// <summary>
        /// Ensures the folder exist.
        /// </summary>
        /// <returns>The folder exist.</returns>
        /// <param name="folderAndSubs">Folder and subs.</param>
        /// <param name="storage">Storage.</param>
		public static string EnsureFolderExist(string folderAndSubs, Storage storage)
		{
			var folderFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
				folderAndSubs);
			try
			{
				if (!System.IO.Directory.Exists(folderAndSubs))
				{
					// CreateDirectory creates every missing level and does nothing when the folder
					// already exists.
					System.IO.Directory.CreateDirectory(folderFullPath);
				}
			}
			catch (Exception)
			{
				Log.WriteLine(LogPriority.Error, Tag, "Folder creating error: " + folderFullPath);
                return null;
			}
            // Returns the full path on success, root included.
            return folderFullPath;
		}

        /// <summary>
        /// FileStream.
        /// </summary>
        /// <returns>The stream.</returns>
        /// <param name="path">Path.</param>
        /// <param name="storage">Storage.</param>
		public static FileStream FileStream(string path, Storage storage)
		{
			var fileFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath, path);
			try
			{
				// OpenWrite creates the file if absent and does not truncate an existing one, so
				// writing fewer bytes leaves the old tail after them. The caller owns the returned
				// stream and must dispose it.
				return File.OpenWrite(fileFullPath);
			}
			catch (Exception)
			{
				Log.WriteLine(LogPriority.Error, Tag, "File Stream creating error: " + fileFullPath);
			}

			return null;
		}

        /// <summary>
        /// Check file exist.
        /// </summary>
        /// <returns><c>true</c>, if file exist was checked, <c>false</c> otherwise.</returns>
        /// <param name="filePath">File path.</param>
        /// <param name="storage">Storage.</param>
        public static bool CheckFileExist(string filePath, Storage storage)
        {
            var fileFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
                filePath);
            
            // File.Exists returns false instead of throwing for invalid paths and for directories,
            // so no try block is needed.
            return File.Exists(fileFullPath);
        }

        /// <summary>
        /// Copies all.
        /// </summary>
        /// <returns><c>true</c>, if all files to other folder, <c>false</c> otherwise.</returns>
        /// <param name="srcFolder">Source folder.</param>
        /// <param name="desFolder">Destination folder.</param>
        /// <param name="storage">Storage.</param>
        public static bool CopyAll(string srcFolder, string desFolder, Storage storage)
        {
            var sourceFolderPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
                                                          srcFolder);

            var desFolderPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
                                                       desFolder);

            try
            {
                //Copy all the files & Replaces any files with the same name
                var files = Directory.GetFiles(sourceFolderPath, "*.*", SearchOption.TopDirectoryOnly);
                // Only top-level files are copied; subfolders are skipped.
                foreach (string newPath in files)
                {
                    // The destination is built by replacing the source root text in each path. For
                    // example, root/a/x.bin with src "a" and des "b" becomes root/b/x.bin.
                    // Overwrite is true, so a file of the same name is replaced. The destination
                    // folder must already exist, or Copy throws and the result is false. Files
                    // copied before a failure stay in place.
                    File.Copy(newPath, newPath.Replace(sourceFolderPath, desFolderPath), true);
                }

                return true;
            }
            catch (Exception)
            {
                Log.WriteLine(LogPriority.Error, Tag, "Copy all of files: " + sourceFolderPath);
                return false;
            }
        }

        /// <summary>
        /// Rename the specified fileSrcPath, fileDesPath and storage.
        /// </summary>
        /// <returns>The rename.</returns>
        /// <param name="fileSrcPath">File source path.</param>
        /// <param name="fileDesPath">File destination path.</param>
        /// <param name="storage">Storage.</param>
        public static bool Rename(string fileSrcPath, string fileDesPath, Storage storage)
        {
            var srcFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
                                                     fileSrcPath);

            var desFullPath = System.IO.Path.Combine(storage == Storage.Internal ? InternalPath : ExternalPath,
                                                     fileDesPath);
            try
            {
                // File.Move also works across folders. It throws, giving false, when the source is
                // missing or the destination already exists.
                File.Move(srcFullPath, desFullPath);

                return true;
            }
            catch (Exception)
            {
                Log.WriteLine(LogPriority.Error, Tag, "Rename file: " + srcFullPath);
                return false;
            }
        }
    }
}
