/*
 * Loads one bitmap for an ImageView in a background AsyncTask. RunInBackground tries, in order,
 * the shared memory cache, a local diary or cache file, and a download. OnPostExecute sets any
 * non-null result on the view. Downloaded images are scaled by the sample size and stored in the
 * cache; local files are not.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Widget;
using Android.Util;
using Android.OS;
using Android.Net;
using galratro.application;
using Java.Lang;

namespace galratro.droid
{
	public class ImageDownloader : AsyncTask<string, Java.Lang.Object, Bitmap>
	{
		ImageView _image;
		/// <summary>
		/// Set only by the third constructor, where it defaults to true; the other two leave it
		/// false, so the full URL becomes the cache key.
		/// </summary>
		bool _isThumbnails;

		LruCache _cache = ApplicationCore.instance.ImagesCache;
		AndroidImageHelper imageHelper = new AndroidImageHelper();
		IFileHelper fileHelper = new AndroidFileHelper();
		private int _inSampleSize = 1;
		private string imageURL = string.Empty;
		private string _cacheName = string.Empty;
		private string _tagName = string.Empty;

		public ImageDownloader(ImageView image)
		{
			_image = image;
		}

		public ImageDownloader(ImageView image, int inSampleSize)
		{
			_image = image;
			_inSampleSize = inSampleSize;
		}


		public ImageDownloader(ImageView image, string TagName, int inSampleSize = 1, bool isThumbnails = true)
		{
			_image = image;
			_isThumbnails = isThumbnails;
			_inSampleSize = inSampleSize;
			_tagName = TagName;
		}
		
		protected override Bitmap RunInBackground(params string[] @params)
		{ 
			Bitmap resultImage=null;

			try
			{
				imageURL = @params[0];
				_cacheName = imageURL;

				if (string.IsNullOrEmpty(imageURL))
				{
					return null;
				}

				if (_isThumbnails)
				{
					string oldFilename = System.IO.Path.GetFileName(imageURL);
					// For thumbnails the tag goes before the extension, so photo.jpg with tag
					// small is cached as photo_small.jpg, which keeps different sizes apart.
					_cacheName = System.IO.Path.GetFileNameWithoutExtension(oldFilename) + "_" + _tagName +  System.IO.Path.GetExtension(oldFilename);
				}

				if (_cache.Get(_cacheName) != null)
				{
					return (Bitmap)_cache.Get(_cacheName);
				}

				{
					string fileName = System.IO.Path.GetFileName(imageURL);
					// A name like a-min.jpg is looked up locally as a.jpg.
					if (fileName.Contains("-min"))
						fileName = fileName.Replace("-min", "");

					string localFilePath = System.IO.Path.Combine(fileHelper.DiaryImagePath, fileName);
					if (!fileHelper.exist(localFilePath))
					{
						localFilePath = System.IO.Path.Combine(fileHelper.CachePath, fileName);
					}

					if (fileHelper.exist(localFilePath))
					{
						var data = fileHelper.read(localFilePath);
						// Local files are decoded at a fixed sample size of 3 and returned without
						// entering the cache.
						return imageHelper.decode(data, 3) as Bitmap;
					}
				}

				using (var webClient = new System.Net.WebClient())
				{
					byte[] resultBytes = webClient.DownloadData(imageURL);

					if ((resultBytes != null) && (resultBytes.Length > 0))
					{ 
						resultImage = imageHelper.decode(resultBytes, _inSampleSize) as Bitmap;
						put(_cacheName, resultImage); 
					}
				}
				
			}
			catch (System.Net.WebException )
			{ 
				
			}
			catch (Java.Lang.Exception ) 
			{
				 
			}

			// Network and Java errors are swallowed above, so this is null unless a download was
			// decoded.
			return resultImage;
		}
		
		
		private void put(string url, Bitmap result)
		{
			_cache.Put(url, result);
			// Trims the cache back to its maximum after each insert.
			if (_cache.Size() > _cache.MaxSize())
			{
				_cache.TrimToSize(_cache.MaxSize());
			}
		}

		/// <summary>
		/// Runs on the UI thread; if the ImageView has already been disposed, the bitmap is
		/// dropped.
		/// </summary>
		protected override void OnPostExecute(Bitmap result)
		{
			try
			{
				if (null != result)
				{
					_image.SetImageBitmap(result);
				}


			}
			catch (System.ObjectDisposedException)
			{

			}

		}
	}
}
