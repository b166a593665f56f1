/*
 * Lets a derived activity get a picture by picking one from the gallery or by taking one with a
 * camera app, then shrinks it and re-encodes it into the app's cache folder under a random name.
 * showTakePictureDialog stores the caller's sender object and offers gallery, camera and cancel.
 * The chosen option starts an external activity with a request code, and OnActivityResult uses
 * that code to find the source file. For camera shots the target file is made in a public Pictures
 * subfolder beforehand, and its path survives activity recreation through the saved-instance
 * bundle. A successful result ends in OnPictureHasTaken, which subclasses override to receive the
 * sender and the cache file name.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;

using Java.IO;

using Uri = Android.Net.Uri;

namespace galratro.droid
{
	[Activity(Label = "CameraAndGalleryActivity")]
	public class CameraAndGalleryActivity : ActivityBase
	{
		/// <summary>
		/// Request codes passed to StartActivityForResult and matched in OnActivityResult to tell
		/// which source returned.
		/// </summary>
		private const int TAKE_PICTURE_FROM_GALLERY_REQUEST = 0, TAKE_PICTURE_FROM_CAMERA_REQUEST = 1;

		/// <summary>
		/// dir is the public pictures folder set up in OnCreate; file is the pending camera output,
		/// set before the camera is launched and cleared by moveToCacheFolder.
		/// </summary>
		private Java.IO.File dir, file;

		/// <summary>
		/// Opaque object from the last showTakePictureDialog call, handed back unchanged to
		/// OnPictureHasTaken.
		/// </summary>
		private object requestSender;

		#region override

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			createDirectoryForPictures();

			// If the activity is rebuilt between launching the camera and receiving its result,
			// this restores the pending output path so the result handler can still find the
			// photo.
			if (savedInstanceState != null) {
				string savedFilePath = savedInstanceState.GetString("cameraFilePath");
				if (savedFilePath != null) {
					file = new Java.IO.File(savedFilePath);
				}
			}
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			// Only a pending camera file is saved, under the same key that OnCreate reads back.
			if (file != null) {
				outState.PutString("cameraFilePath", file.Path);
			}
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Cancelled or failed picks stop here without calling OnPictureHasTaken.
			if (resultCode != Result.Ok) {
				return;
			}

			if (requestCode == TAKE_PICTURE_FROM_GALLERY_REQUEST) {
				// The gallery returns a content URI, which is resolved to a file path; if the
				// media store gives no row, the result is dropped.
				string filePath = getPathFromMediaStore(data.Data);
				if (filePath == null) {
					return;
				}
				string fileName = moveToCacheFolder(filePath);
				OnPictureHasTaken(requestSender, fileName);
			}

			if (requestCode == TAKE_PICTURE_FROM_CAMERA_REQUEST) {
				// The media scanner is told about the new photo so it shows in the gallery; the
				// full-size original stays in Pictures and a scaled copy goes to the cache.
				Intent mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
				mediaScanIntent.SetData(Uri.FromFile(file));
				this.SendBroadcast(mediaScanIntent);

				string fileName = moveToCacheFolder(file.Path);
				OnPictureHasTaken(requestSender, fileName);
			}

			GC.Collect();
		}

		/// <summary>
		/// Decodes the image at path with its EXIF rotation, passing 800 and 600 as size arguments,
		/// re-encodes it and writes it to the cache path as a new GUID-named .jpg. It returns only
		/// the file name, not the full path. No step here removes the source file.
		/// </summary>
		private string moveToCacheFolder(string path)
		{
			var fileHelper = new AndroidFileHelper();

			byte[] imageData = fileHelper.read(path);
			var exifOrientation = fileHelper.getImageRotateDegree(path);
			var imageHelper = new AndroidImageHelper();
			Bitmap imageBitmap = (Bitmap)imageHelper.decode(imageData, 800, 600, exifOrientation);
			imageData = imageHelper.encode(imageBitmap);
			string filename = System.Guid.NewGuid().ToString() + ".jpg";
			fileHelper.write(System.IO.Path.Combine(fileHelper.CachePath, filename), imageData);
			// Frees the bitmap's native pixel memory right after encoding instead of waiting for
			// finalization.
			imageBitmap.Recycle();
			imageBitmap.Dispose();
			imageData = null;
			imageData = null;

			// With file cleared, a later state save no longer records a pending camera path.
			file = null;

			return filename;
		}


		protected virtual void OnPictureHasTaken(object requestSender, string filePath)
		{
		}
		#endregion

		/// <summary>
		/// Entry point for subclasses: it remembers requestSender, then shows a list of localized
		/// gallery, camera and cancel labels.
		/// </summary>
		protected void showTakePictureDialog(object requestSender, string dialogTitle)
		{
			this.requestSender = requestSender;

			string galleryItem = ApplicationCore.instance.lang("MSG_CHOOSE_PICTURE");
			string cameraItem = ApplicationCore.instance.lang("MSG_TAKE_PICTURE");
			string cancelItem = ApplicationCore.instance.lang("CANCEL");
			string[] items = new string[] { galleryItem, cameraItem, cancelItem };

			new AlertDialog.Builder(this)
					.SetTitle(dialogTitle)
					.SetItems(items, (sender, e) =>
					{
						// Choices are matched by label text, not by index; cancel matches neither,
						// so the list dialog just closes.
						if (items[e.Which].Equals(galleryItem)) { takePictureFromGallery(); }
						if (items[e.Which].Equals(cameraItem)) { takePictureFromCamera(); }
						// INFO Do nothing when click cancel button, just dismiss dialog
					})
				.Create().Show();
		}

		private void takePictureFromGallery()
		{
			var intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
			// The picker starts only if some app can handle the intent; otherwise nothing happens
			// and no result arrives.
			if (intent.ResolveActivity(PackageManager) != null)
			{
				StartActivityForResult(intent, TAKE_PICTURE_FROM_GALLERY_REQUEST);
			}
		}

		private void takePictureFromCamera()
		{
			var intent = new Intent(MediaStore.ActionImageCapture);
			if (intent.ResolveActivity(PackageManager) != null) {
				// The output file is named from the current local time, to the second.
				string fileName = DateTime.Now.ToString("yyyy_MM_dd_hh_mm_ss")  + ".jpg";
				file = new Java.IO.File(dir, fileName);

				// ExtraOutput asks the camera app to write the full photo to this file URI, which
				// OnActivityResult later reads through the field file.
				intent.PutExtra(MediaStore.ExtraOutput, Uri.FromFile(file));

				StartActivityForResult(intent, TAKE_PICTURE_FROM_CAMERA_REQUEST);
			}
		}

		private void createDirectoryForPictures()
		{
			// Pictures/GalraTro on shared external storage, created if it is missing.
			dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(
				Android.OS.Environment.DirectoryPictures), "GalraTro");

			if (!dir.Exists())
			{
				dir.Mkdirs();
			}
		}

		/// <summary>
		/// Get filePath from uri.
		/// </summary>
		/// <returns>file path</returns>
		/// <param name="uri">The uri</param>
		private string getPathFromMediaStore(Uri uri)
		{
			// Queries the DATA column, which holds the file system path, for the given content
			// URI; returns null when the cursor has no first row.
			string path = null;
			string[] proj = { MediaStore.Images.Media.InterfaceConsts.Data };
			using (ICursor cursor = this.ContentResolver.Query(uri, proj, null, null, null))
			{
				if (cursor.MoveToFirst())
				{
					int column_index = cursor.GetColumnIndexOrThrow(MediaStore.Images.Media.InterfaceConsts.Data);
					path = cursor.GetString(column_index);
				}
			}

			return path;
		}
	}
}
