using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;

namespace Sense
{
	/// <summary>
	/// A small black box with white bold centred text, used by ShowWaitCursor. The size is 510x70
	/// design units, so a factor of 1.25 gives about 637x87 pixels.
	/// </summary>
	public class FormInfo : MyDialog
	{
		public TextView myLabel1;
		ClassAppBase theapp;
		public ClassAppBase theApp
		{
			get
			{
				return theapp;
			}
			set
			{
				theapp = value;
			}
		}
		public FormInfo(ClassAppBase app, string strText) : base(app, "")
		{
			theApp = app;
			AbsoluteLayout layoutmain = new AbsoluteLayout(theApp);
			this.SetContentView(layoutmain);

			myLabel1 = new TextView(theApp);
			myLabel1.SetTextSize(ComplexUnitType.Px, 21 * theApp.fFactorFont);
			myLabel1.SetTypeface(Android.Graphics.Typeface.DefaultBold, TypefaceStyle.Bold);
			myLabel1.Gravity = Android.Views.GravityFlags.Center;
			myLabel1.Text = strText;

			layoutmain.LayoutParameters = new FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(70 * theApp.fFactorY));

			myLabel1.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			layoutmain.AddView(myLabel1);
			layoutmain.SetBackgroundColor(Color.Black);
			myLabel1.SetTextColor(Color.White);

		}
	}
}
