/*
 * Static helpers that put bitmaps into ImageViews through ApplicationCore's shared image cache.
 * Each method checks the cache first. On a miss it decodes from an app resource, a local diary or
 * cache file, or bytes fetched with loadBytes, and passes the bitmap to setImageBitmap. That
 * method moves to the UI thread when needed and ignores disposed views. Downloaded and resource
 * bitmaps are cached; local files are decoded at a fixed sample size of 4 and not cached.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Widget;

using galratro.application;
using Android.Runtime;
using Java.Lang;
using Thread = Java.Lang.Thread;

namespace galratro.droid
{
	public class ImageLoader
	{
		public static void loadResources(Activity context, ImageView targetView, int ResourceId)
		{
			// Resource bitmaps share the cache with URL keys, so the id is prefixed; id 42 becomes
			// resource_42.
			string cacheKey = string.Format("resource_{0}", ResourceId);
			try
			{
				if (null == targetView)
				{
					return ;
				} 
				var _cache = ApplicationCore.instance.ImagesCache;
				Bitmap result = (Bitmap)_cache.Get(cacheKey);
				if (null == result)
				{
					Android.Graphics.BitmapFactory.Options options = new Android.Graphics.BitmapFactory.Options();
					// InPurgeable lets the system reclaim the pixel memory of the decoded bitmap.
					options.InPurgeable = true;
					
					Bitmap bt = Android.Graphics.BitmapFactory.DecodeStream(context.Resources.OpenRawResource(ResourceId), null, options);
					_cache.Put(cacheKey, bt);
					 
					// The bitmap that is shown is the one read back from the cache after the put.
					result = (Bitmap)_cache.Get(cacheKey); 
					setImageBitmap(context, targetView, result);
				}
				else
				{
					setImageBitmap(context, targetView, result);
				}
			}
			catch (ObjectDisposedException)
			{

			}
		}

		public static void load(Activity context, ImageView targetView, string url)
		{
			if (string.IsNullOrEmpty(url))
			{
				return;
			} 

			var _cache = ApplicationCore.instance.ImagesCache;
			Bitmap result = (Bitmap)_cache.Get(url);
			if (null == result)
			{
				// On a cache miss the bytes are fetched through loadBytes, and only a successful
				// load sets an image.
				ApplicationCore.instance.loadBytes(url, new AppResultHandler<byte[]>()
				{
					Success = (res) =>
					{
						AndroidImageHelper imageHelper = new AndroidImageHelper();

						result = imageHelper.decode(res) as Bitmap;
						_cache.Put(url, result);

						result = (Bitmap)_cache.Get(url);
						setImageBitmap(context, targetView, result);
					}
				});
			}
			else
			{
				setImageBitmap(context, targetView, result);
			}
		}

		private static void setImageBitmap(Android.App.Activity context, ImageView targetView, Bitmap image)
		{
			// A thread whose Java id is not 1 posts the update with RunOnUiThread; otherwise the
			// view is set directly.
			if (Thread.CurrentThread().Id != 1)
			{
				context.RunOnUiThread(() =>
				{
					try
					{
						if (null != targetView)
						{
							targetView.SetImageBitmap(image);
						}
					}
					catch (ObjectDisposedException)
					{
					}
				});
			}
			else
			{
				try
				{
					if (null != targetView)
					{
						targetView.SetImageBitmap(image);
					}
				}
				catch (ObjectDisposedException)
				{

				}
			}
		}
		/// <summary>
		/// Cache lookups and file reads run on the UI thread; downloads complete through the
		/// loadBytes callback.
		/// </summary>
		public static void loadDiaryImage(Activity context, Dictionary<string, ImageView> images, int inSampleSize)
		{ 
			var _cache = ApplicationCore.instance.ImagesCache;
			var imageHelper = new AndroidImageHelper();
			var fileHelper = new AndroidFileHelper();
			context.RunOnUiThread(() =>
			{
				// Entries are handled one by one: cache hits are set at once, local files are
				// decoded at sample size 4 without caching, and the rest are fetched.
				foreach (var item in images)
				{
					if ((Bitmap)_cache.Get(item.Key) != null)
					{
						item.Value.SetImageBitmap((Bitmap)_cache.Get(item.Key));
						continue;
					}

					var fileName = System.IO.Path.GetFileName(item.Key);
					var localFilePath = System.IO.Path.Combine(fileHelper.DiaryImagePath, fileName);
					if (!fileHelper.exist(localFilePath))
					{
						localFilePath = System.IO.Path.Combine(fileHelper.CachePath, fileName);
					}

					if (fileHelper.exist(localFilePath))
					{
						var data = fileHelper.read(localFilePath);
						var bitmap = imageHelper.decode(data, 4) as Bitmap;
						item.Value.SetImageBitmap(bitmap);
					}
					else
					{
						// The callback captures the loop variable item; C# foreach gives each
						// iteration its own copy, so each callback updates its own view.
						ApplicationCore.instance.loadBytes(item.Key, new AppResultHandler<byte[]>()
						{
							Success = (res) =>
							{
								// A null response leaves the view unchanged.
								if (res != null)
								{
									var bitmap = imageHelper.decode(res, inSampleSize) as Bitmap;
									_cache.Put(item.Key, bitmap);
									setImageBitmap(context, item.Value, (Bitmap)_cache.Get(item.Key));
								}
							}
						});
					}
				}
			});
		}
		
		public static void loadDiaryImage(Activity context, ImageView targetView, string url, int inSampleSize)
		{
			var _cache = ApplicationCore.instance.ImagesCache;
			Bitmap result = (Bitmap)_cache.Get(url);

			// Only the cache lookup runs on the calling thread; the file check, the read and the
			// decode run in a Task.
			if (null == result)
			{
				Task.Factory.StartNew(() =>
				{ 
					AndroidImageHelper imageHelper = new AndroidImageHelper();
					IFileHelper fileHelper = new AndroidFileHelper();
					var fileName = System.IO.Path.GetFileName(url);
					var localFilePath = System.IO.Path.Combine(fileHelper.DiaryImagePath, fileName);
					if(!fileHelper.exist(localFilePath))
          	{
						localFilePath = System.IO.Path.Combine(fileHelper.CachePath, fileName);
					}

					if (fileHelper.exist(localFilePath))
					{
						var data = fileHelper.read(localFilePath);
						result = imageHelper.decode(data, 4) as Bitmap;
						setImageBitmap(context, targetView, result);
					}
					else
					{
						ApplicationCore.instance.loadBytes(url, new AppResultHandler<byte[]>()
						{

							Success = (res) =>
							{
								// Downloads are decoded at full size, sample 1, and cached under
								// the URL, unlike local files.
								result = imageHelper.decode(res, 1) as Bitmap;
								_cache.Put(url, result);

								result = (Bitmap)_cache.Get(url);
								setImageBitmap(context, targetView, result);
							}
						});
					} 
				});

			} 
			else
			{
				setImageBitmap(context, targetView, result);
			}
		}


	}
}
