using System.IO;
using System.Linq;
using Android.App;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// IFileHelper on the app's cache folder: relative names are files under CachePath.
	/// </summary>
	public class AndroidFileHelper : IFileHelper
	{
		/// <summary>The core's DocumentFolder/cache, which its save moves a diary's new photos from.</summary>
		public string CachePath {
			get {
				var path = Path.Combine (Application.Context.FilesDir.AbsolutePath, "Documents", "cache");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		public string DiaryImagePath {
			get {
				var path = Path.Combine (Application.Context.FilesDir.AbsolutePath, "diary");
				Directory.CreateDirectory (path);
				return path;
			}
		}

		string full (string filename)
		{
			return Path.IsPathRooted (filename) ? filename : Path.Combine (CachePath, filename);
		}

		public string[] list (string directory)
		{
			var dir = full (directory ?? string.Empty);
			return Directory.Exists (dir) ? Directory.GetFiles (dir).Select (Path.GetFileName).ToArray () : new string[0];
		}

		public byte[] read (string filename)
		{
			var path = full (filename);
			return File.Exists (path) ? File.ReadAllBytes (path) : null;
		}

		public void write (string filename, byte[] data)
		{
			var path = full (filename);
			Directory.CreateDirectory (Path.GetDirectoryName (path));
			File.WriteAllBytes (path, data);
		}

		public void delete (string filename)
		{
			var path = full (filename);
			if (File.Exists (path))
				File.Delete (path);
		}

		/// <summary>
		/// How far the photo must be turned to stand upright, from its EXIF orientation (0, 90,
		/// 180 or 270 degrees).
		/// </summary>
		public int getImageRotateDegree (string path)
		{
			var exif = new Android.Media.ExifInterface (path);
			switch (exif.GetAttributeInt (Android.Media.ExifInterface.TagOrientation, Android.Media.ExifInterface.OrientationNormal)) {
			case Android.Media.ExifInterface.OrientationRotate90:
				return 90;
			case Android.Media.ExifInterface.OrientationRotate180:
				return 180;
			case Android.Media.ExifInterface.OrientationRotate270:
				return 270;
			default:
				return 0;
			}
		}

		public bool exist (string filename)
		{
			return File.Exists (full (filename));
		}
	}
}
