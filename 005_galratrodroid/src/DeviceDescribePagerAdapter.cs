/*
 * Shows a device's intro images as pages of a view pager, one page per image URL. Each page is
 * inflated from a layout, shows a loading drawable while the image at its position downloads, and
 * holds a buy button that opens the device URL through a view intent. The inflated view is itself
 * the page key, which DestroyItem and IsViewFromObject both depend on.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Net;
using galratro.domain;

namespace galratro.droid
{
	public class DeviceDescribePagerAdapter : PagerAdapter
	{
		Activity context;
		Device device;

		public DeviceDescribePagerAdapter(Activity context, Device device)
		{
			this.context = context;
			this.device = device;
		}

		public override int Count
		{
			get 
			{
				// With no device or no image list there are zero pages, so InstantiateItem is
				// never asked to index a missing list.
				return device != null && device.intro_images != null ? device.intro_images.Count() : 0;           
			}
		}

		public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
		{
			View view = context.LayoutInflater.Inflate(Resource.Layout.ViewPagerItem, container, false);

			//Pull data from lists and bind it to layout
			ImageView image = view.FindViewById<ImageView> (Resource.Id.deviceDescribeImage);
			// The loading drawable is set before the download starts so the page is not blank
			// until the image for this position arrives.
			ImageLoader.loadResources(context, image, Resource.Drawable.galratro_mymoko_default_loading);
			new ImageDownloader (image).Execute (device.intro_images[position]);

			Button btnBuy = view.FindViewById<Button>(Resource.Id.btnBuy);
			btnBuy.Text = ApplicationCore.instance.lang ("WHERE_CAN_BUY");
			// The button shows only on page 0 and only for a valid URL, so the click handler
			// parses a URL that already passed this check.
			btnBuy.Visibility = position == 0 && URLUtil.IsValidUrl (device.url) ? ViewStates.Visible : ViewStates.Gone;
			btnBuy.Click += (object sender, EventArgs e) => {
				Android.Net.Uri uri = Android.Net.Uri.Parse(device.url);
				Intent intent = new Intent(Intent.ActionView, uri);
				context.StartActivity(intent);
			};

			container.AddView(view);

			return view;
		}

		public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue)
		{
			// InstantiateItem returned the view itself as the key, so the key can be removed from
			// the container directly.
			container.RemoveView(objectValue as View);
		}

		public override bool IsViewFromObject(View view, Java.Lang.Object objectValue)
		{
			return view == objectValue;
		}
	}
}
