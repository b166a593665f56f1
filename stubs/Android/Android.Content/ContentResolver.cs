// Stand-in for android.content.ContentResolver: content:// and file:// URIs are files on this machine.
using System;
using System.IO;

namespace Android.Content
{
    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>A file: URI's own path as its _data column; other providers hold nothing here (empty cursor).</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var cursor = new Android.Database.MatrixCursor(projection ?? new[] { Android.Provider.MediaStore.Images.Media.InterfaceConsts.Data });
            if (uri.Scheme == "file" && File.Exists(uri.Path))
                cursor.AddRow(Array.ConvertAll(projection ?? new[] { "_data" }, c => c == "_data" ? (object)uri.Path : null));
            return cursor;
        }
        public Stream OpenInputStream(Android.Net.Uri uri) => File.OpenRead(uri.Path);
        public Stream OpenOutputStream(Android.Net.Uri uri) => File.Create(uri.Path);

        /// <summary>A new row of the content provider at uri: a new file under the storage's content folder.</summary>
        public Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
        {
            var dir = Path.Combine(Android.OS.Environment.StorageRoot, "content", uri.Host ?? "media");
            Directory.CreateDirectory(dir);
            return Android.Net.Uri.FromFile(new Java.IO.File(Path.Combine(dir, System.Guid.NewGuid().ToString("N"))));
        }
    }
}
