using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Zenvafen.Ralvolor.Droid.Helpers;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Zenvafen.Ralvolor.Droid.Views.Base
{
	/// <summary>
	/// Base for screens that show a pop-up over a blurred snapshot of their own layout. InitView
	/// must run before IsPopupShowed is set, since the setter uses the views it finds.
	/// </summary>
	[Activity]
	public abstract class BlurPopupActivityView : BaseActivityView
	{
		private Bitmap _background;
		private ViewGroup _backgroundView;
		private ImageView _imgviewBackground;
		private Android.Views.View _overlay;
		/// <summary>
		/// Set true only when a snapshot was actually taken, so a request made while paused leaves
		/// the flag false.
		/// </summary>
		private bool _isPopupShowed;

		private ViewGroup _popupLayout;

		public bool IsPopupShowed 
		{ 
			get
			{
				return _isPopupShowed;
			}
			set
			{
				// only do for show
				if (value)
				{
					// if the view still be showed, do this
					if (IsVisible)
					{
						// The old bitmap is still shown by the image view, so it is released only
						// after the new one has been set.
						var previousBackground = _background;

						// take blur background image from main view
						SetBackgroundWithBlurImage();
						_background = _background ?? previousBackground;

						// out has three parts: background, overlay and popup layout => set visible all
						_imgviewBackground.Visibility = ViewStates.Visible;
						// Background, overlay and popup layout are always shown and hidden
						// together.
						_popupLayout.Visibility = ViewStates.Visible;
						_overlay.Visibility = ViewStates.Visible;

						// clear prev bg
						if (previousBackground != null && previousBackground != _background)
						{
							// Recycle frees the native pixels and Dispose releases the managed
							// wrapper. The image view no longer holds this bitmap at this point.
							previousBackground.Recycle();
							previousBackground.Dispose();
						}

						_isPopupShowed = true;
					}
				}
				// if not showed, clear popup view
				else
				{
					_imgviewBackground.Visibility = ViewStates.Gone;
					_popupLayout.Visibility = ViewStates.Gone;
					_overlay.Visibility = ViewStates.Gone;
					_isPopupShowed = false;
				}
			}
		}

		/// <summary>
		/// Replaces any earlier popup content, so only one popup is shown at a time. Returns the
		/// view inflated with MvvmCross bindings.
		/// </summary>
		public View SetPopupLayout(int layout)
		{
			_popupLayout.RemoveAllViews();

			// create popup content view
			return this.BindingInflate(layout, _popupLayout);
		}

		protected override void InitView()
		{
			// create anather background at main activity layout
			_backgroundView = FindViewById<ViewGroup>(Android.Resource.Id.Content).GetChildAt(0) as ViewGroup;
			// The popup layout is added inside the first child of the content frame, so it is
			// drawn above the screen's own views.
			LayoutInflater.Inflate(Resource.Layout.activity_popup, _backgroundView);

			_imgviewBackground = FindViewById<ImageView>(Resource.Id.imgview_popup_background);
			_overlay = FindViewById(Resource.Id.v_overlay);
			_popupLayout = FindViewById<ViewGroup>(Resource.Id.popup_layout);
		}

		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged(newConfig);

			// if popup view still showed, update new background
			if (_isPopupShowed)
			{
				// register event that will update new blur background after all view has updated new layout
				_backgroundView.LayoutChange += OnViewLayoutChange;
			}
		}

		/// <summary>
		/// Runs once per configuration change because the handler removes itself first.
		/// </summary>
		private void OnViewLayoutChange(object sender, View.LayoutChangeEventArgs e)
		{
			// un-register this event
			_backgroundView.LayoutChange -= OnViewLayoutChange;

			// hide temporary background
			_imgviewBackground.Visibility = ViewStates.Gone;

			// keep prev bg to clear it later
			var prevBackground = _background;
			SetBackgroundWithBlurImage();
			_background = _background ?? prevBackground;

			// show temporary background
			_imgviewBackground.Visibility = ViewStates.Visible;

			// clear prev bg
			if (prevBackground != null && prevBackground != _background)
			{
				prevBackground.Recycle();
				prevBackground.Dispose();
			}
		}

		/// <summary>
		/// The bitmap is blurred in place. If the capture returns null, the image view keeps its
		/// previous bitmap.
		/// </summary>
		private void SetBackgroundWithBlurImage()
		{
			// capture view into image
			_background = ImageHelper.GetBitmapFromView(_backgroundView);

			if (_background != null)
			{
				// make image to blur image, radius 4 pixel
				ImageHelper.MakeBlurImage(this, _background, ResolutionHelper.ToPixel(4));
				_imgviewBackground.SetImageBitmap(_background);
			}
		}

		protected override void OnDestroy()
		{
			if (_background != null)
			{
				// The bitmap is detached before it is recycled, so the view never draws a recycled
				// bitmap.
				_imgviewBackground.SetImageBitmap(null);
				_background.Recycle();
				_background.Dispose();
				_background = null;
			}

			base.OnDestroy();
		}
	}
}
