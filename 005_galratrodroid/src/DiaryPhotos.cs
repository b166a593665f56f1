/*
 * A RelativeLayout that shows one, two or three photos in a layout inflated to match the count.
 * Each slot gets a gray placeholder, and then its image is downloaded from the photo's url.
 * SetPhotoData is the entry point: it copies the list, rebuilds the inner view, applies
 * clickability and starts loading. SetClickable and setCornerRadius act on whichever slots the
 * current count created. A tap reports the tapped slot and its photo's url through OnClickHandler.
 * releaseUI unhooks and disposes the slots and the inflated view, both when the layout is swapped
 * and on disposal.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using ImageViews.Rounded;
using System.Collections.Generic;
using galratro.domain;
using System;

namespace galratro.droid
{
	/// <summary>
	/// Register gives the Java-side class this fixed name, so layout files can refer to it.
	/// </summary>
	[Register("galratro.droid.DiaryPhotos")]
	public class DiaryPhotos : RelativeLayout
	{
		/// <summary>
		/// Keeps Dispose from running its cleanup twice.
		/// </summary>
		private bool Disposed = false;
		/// <summary>
		/// Called with the tapped slot and its url. If it is null, taps do nothing.
		/// </summary>
		public Action<Object, string> OnClickHandler;
		private Activity context;
		private View view;
		private RoundedImageView firstImage;
		private RoundedImageView secondImage;
		private RoundedImageView thridImage;
		/// <summary>
		/// The control's own list. SetPhotoData refills it from the caller's list instead of
		/// keeping that list, so later changes by the caller are not seen here.
		/// </summary>
		IList<PhotoData> photoDatas = new List<PhotoData>();

		#region Overrides
		public DiaryPhotos(Context context) : base(context)
		{
		}

		public DiaryPhotos(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public DiaryPhotos(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (Disposed)
				return;

			if (disposing)
			{
				// The slots are released while the photo list and context still exist. After that,
				// the list is dropped.
				releaseUI();
				
				if (photoDatas != null)
				{
					photoDatas.Clear();
					photoDatas = null;
				}

				context = null;
			}
			Disposed = true;
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Slots map to list indexes in order: first to 0, second to 1, third to 2. A sender that
		/// matches no slot reports an empty url.
		/// </summary>
		private void onClick(object sender, EventArgs e)
		{
			string url = string.Empty;

			if (sender == firstImage)
				url = photoDatas[0].url;

			if (sender == secondImage)
				url = photoDatas[1].url;

			if (sender == thridImage)
				url = photoDatas[2].url;

			OnClickHandler?.Invoke(sender, url);
		}

		/// <summary>
		/// The order of calls matters. initUI needs the context to inflate the layout, and
		/// SetClickable and loadImage use the slot fields that initUI creates. For example, two
		/// photos inflate the 2x layout, set up the first and second slots, and start two "x2"
		/// downloads.
		/// </summary>
		public void SetPhotoData(Activity context, IList<PhotoData> photoDatas, bool clickable)
		{
			this.context = context;
			this.photoDatas.Clear();

			// A null list is treated as empty, which clears the current layout.
			if (photoDatas == null) photoDatas = new List<PhotoData>();
			foreach (var photoData in photoDatas) this.photoDatas.Add(photoData);
			initUI();
			SetClickable(clickable);
			loadImage();
		}

		public void SetClickable(bool clickable)
		{
			// Zero photos, or more than three, leave clickability untouched.
			switch (photoDatas.Count)
			{
				case 1:
					firstImage.Clickable = clickable;
					break;
				case 2:
					firstImage.Clickable = clickable;
					secondImage.Clickable = clickable;
					break;
				case 3:
					firstImage.Clickable = clickable;
					secondImage.Clickable = clickable;
					thridImage.Clickable = clickable;
					break;
				default:
					break;
			}

		}

		/// <summary>
		/// Picks the layout by photo count. Zero photos, and four or more, fall to the default
		/// branch, which removes the current layout and leaves the control empty.
		/// </summary>
		private void initUI()
		{
			switch (photoDatas.Count)
			{
				case 1:
					if (view == null || view.Id != Resource.Layout.include_diary_photos_1x)
					{
						releaseUI();
						// Inflated with no parent and then added with AddView, so the layout
						// becomes a direct child of this control.
						view = Android.Views.View.Inflate(context, Resource.Layout.include_diary_photos_1x, null);
						firstImage = view.FindViewById<RoundedImageView>(Resource.Id.firstImage);
						firstImage.Click += onClick;
						this.AddView(view);
					}
					break;
				case 2:
					if (view == null || view.Id != Resource.Layout.include_diary_photos_2x)
					{
						releaseUI();
						view = Android.Views.View.Inflate(context, Resource.Layout.include_diary_photos_2x, null);
						firstImage = view.FindViewById<RoundedImageView>(Resource.Id.firstImage);
						secondImage = view.FindViewById<RoundedImageView>(Resource.Id.secondImage);
						firstImage.Click += onClick;
						secondImage.Click += onClick;
						this.AddView(view);
					}
					break;
				case 3:
					if (view == null || view.Id != Resource.Layout.include_diary_photos_3x)
					{
						releaseUI();
						view = Android.Views.View.Inflate(context, Resource.Layout.include_diary_photos_3x, null);
						firstImage = view.FindViewById<RoundedImageView>(Resource.Id.firstImage);
						secondImage = view.FindViewById<RoundedImageView>(Resource.Id.secondImage);
						thridImage = view.FindViewById<RoundedImageView>(Resource.Id.thridImage);
						firstImage.Click += onClick;
						secondImage.Click += onClick;
						thridImage.Click += onClick;
						this.AddView(view);
					}
					break;
				default:
					releaseUI();
					break;
			}
		}

		/// <summary>
		/// Click is unhooked before each slot is disposed, so disposed slots never call onClick.
		/// The inflated view is removed from this layout before it is disposed.
		/// </summary>
		private void releaseUI()
		{
			if (thridImage != null)
			{
				thridImage.Click -= onClick;
				thridImage.Dispose();
				thridImage = null;
			}

			if (secondImage != null)
			{
				secondImage.Click -= onClick;
				secondImage.Dispose();
				secondImage = null;
			}

			if (firstImage != null)
			{
				firstImage.Click -= onClick;
				firstImage.Dispose();
				firstImage = null;
			}

			if (view != null)
			{
				this.RemoveView(view);
				view.Dispose();
				view = null;
			}
		}

		/// <summary>
		/// Must be called after SetPhotoData, because it uses the slots that call created. The
		/// outer corners are spread over the slots. With two photos, the first slot takes the left
		/// corners and the second takes the right corners. With three, the first takes both left
		/// corners, the second takes top-right and the third takes bottom-right.
		/// </summary>
		public void setCornerRadius(float topLeft, float topRight, float bottomLeft, float bottomRight)
		{
			switch (photoDatas.Count)
			{
				case 1:
					firstImage.SetCornerRadius(topLeft, topRight, bottomLeft, bottomRight);
					break;
				case 2:
					firstImage.SetCornerRadius(topLeft, 0, bottomLeft, 0);
					secondImage.SetCornerRadius(0, topRight, 0, bottomRight);
					break;
				case 3:
					firstImage.SetCornerRadius(topLeft, 0, bottomLeft, 0);
					secondImage.SetCornerRadius(0, topRight, 0, 0);
					thridImage.SetCornerRadius(0, 0, 0, bottomRight);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The gray placeholder goes into each slot before its download starts, so the slot shows
		/// something until the image arrives.
		/// </summary>
		private void loadImage()
		{
			switch (photoDatas.Count)
			{
				case 1:
					ImageLoader.loadResources(context, firstImage, Resource.Drawable.background_gray);
					new ImageDownloader(firstImage, "x1", 2, true).Execute(photoDatas[0].url);
					break;
				case 2:
					ImageLoader.loadResources(context, firstImage, Resource.Drawable.background_gray);
					ImageLoader.loadResources(context, secondImage, Resource.Drawable.background_gray);
					new ImageDownloader(firstImage, "x2", 3, true).Execute(photoDatas[0].url);
					new ImageDownloader(secondImage, "x2", 3, true).Execute(photoDatas[1].url);
					break;
				case 3:
					ImageLoader.loadResources(context, firstImage, Resource.Drawable.background_gray);
					ImageLoader.loadResources(context, secondImage, Resource.Drawable.background_gray);
					ImageLoader.loadResources(context, thridImage, Resource.Drawable.background_gray);
					new ImageDownloader(firstImage, "x3", 3, true).Execute(photoDatas[0].url);
					new ImageDownloader(secondImage, "x3", 3, true).Execute(photoDatas[1].url);
					new ImageDownloader(thridImage, "x3", 3, true).Execute(photoDatas[2].url);
					break;
				default:
					break;
			}
		}
	}
}
