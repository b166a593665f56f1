using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using ViewPager = Android.Support.V4.View.ViewPager;

namespace galratro.droid
{
	/// <summary>
	/// A ViewPager whose swiping can be turned off (while a page is being dragged inside).
	/// </summary>
	[Register("galratro.droid.CustomViewPager")]
	public class CustomViewPager : ViewPager
	{
		bool pagingEnabled = true;

		public CustomViewPager (Context context) : base (context) { }
		public CustomViewPager (Context context, IAttributeSet attrs) : base (context, attrs) { }

		public void setPagingEnabled (bool enabled)
		{
			pagingEnabled = enabled;
		}

		public bool IsPagingEnabled {
			get { return pagingEnabled; }
		}

		public override bool OnTouchEvent (MotionEvent e)
		{
			return pagingEnabled && base.OnTouchEvent (e);
		}
	}
}
