using System;
using System.IO;
using Android.App;
using Android.Graphics;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// IImageHelper on Android bitmaps: PNG bytes, base64 text, and resizing that keeps the aspect
	/// ratio (fitting inside or covering the given box).
	/// </summary>
	public class AndroidImageHelper : IImageHelper
	{
		public static Bitmap getBitmapFromResources (int resourceId)
		{
			return BitmapFactory.DecodeResource (Application.Context.Resources, resourceId);
		}

		public string encrypt (object imageObj)
		{
			return base64encode (imageObj);
		}

		public object decrypt (string encryptedImage)
		{
			return base64decode (encryptedImage);
		}

		public byte[] encode (object imageObj)
		{
			var bitmap = imageObj as Bitmap;
			if (bitmap == null)
				return null;
			using (var stream = new MemoryStream ()) {
				bitmap.Compress (Bitmap.CompressFormat.Png, 100, stream);
				return stream.ToArray ();
			}
		}

		public object decode (byte[] imageData)
		{
			return imageData == null ? null : BitmapFactory.DecodeByteArray (imageData, 0, imageData.Length);
		}

		/// <summary>
		/// Decodes at 1/inSampleSize of the size in each direction (as BitmapFactory's
		/// InSampleSize does), to save memory for thumbnails.
		/// </summary>
		public object decode (byte[] imageData, int inSampleSize)
		{
			var options = new BitmapFactory.Options { InSampleSize = inSampleSize };
			return imageData == null ? null : BitmapFactory.DecodeByteArray (imageData, 0, imageData.Length, options);
		}

		/// <summary>
		/// Decodes to fit within maxWidth x maxHeight (keeping the aspect ratio) and turns the
		/// picture by rotateDegree.
		/// </summary>
		public object decode (byte[] imageData, float maxWidth, float maxHeight, int rotateDegree)
		{
			var bitmap = decode (imageData) as Bitmap;
			if (bitmap == null)
				return null;
			if (bitmap.Width > maxWidth || bitmap.Height > maxHeight)
				bitmap = (Bitmap)resizeTouchFromInside (bitmap, maxWidth, maxHeight);
			if (rotateDegree % 360 == 0)
				return bitmap;
			var matrix = new Matrix ();
			matrix.PostRotate (rotateDegree);
			return Bitmap.CreateBitmap (bitmap, 0, 0, bitmap.Width, bitmap.Height, matrix, true);
		}

		public string base64encode (object imageObj)
		{
			var data = encode (imageObj);
			return data == null ? null : Convert.ToBase64String (data);
		}

		public object base64decode (string imageData)
		{
			return string.IsNullOrEmpty (imageData) ? null : decode (Convert.FromBase64String (imageData));
		}

		public object resizeTouchFromInside (object imageObj, float width, float height)
		{
			return resize (imageObj as Bitmap, width, height, Math.Min);
		}

		public object resizeTouchFromOutside (object imageObj, float width, float height)
		{
			return resize (imageObj as Bitmap, width, height, Math.Max);
		}

		static Bitmap resize (Bitmap bitmap, float width, float height, Func<float, float, float> pick)
		{
			if (bitmap == null || bitmap.Width == 0 || bitmap.Height == 0)
				return bitmap;
			var scale = pick (width / bitmap.Width, height / bitmap.Height);
			return Bitmap.CreateScaledBitmap (bitmap, Math.Max (1, (int)(bitmap.Width * scale)), Math.Max (1, (int)(bitmap.Height * scale)), true);
		}
	}
}
