/*
 * Declares the callback delegates and the file-or-directory mode used by a file picker.
 */
using System.IO;

namespace Zalrorex.Open
{
   public delegate void CancelEventHandler(object sender);

   public enum FilePickerMode
   {
      File = 1,
      Directory = 2

   }

   public delegate void FileSelectedEventHandler(object sender, string path);

   public delegate void OnFileEventHandler(global::Android.OS.FileObserverEvents e, string path);
}
