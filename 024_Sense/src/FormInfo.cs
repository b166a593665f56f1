/*
 * Builds the small wait box that ShowWaitCursor shows non-modally: one bold, white, centred text
 * on black, with its size and font scaled by the app's factors.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;

namespace Sense
{
	public class FormInfo : MyDialog
	{
		public TextView lbText;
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

			lbText = new TextView(theApp);
			lbText.SetTextSize(ComplexUnitType.Px, 21 * theApp.fFactorFont);
			lbText.SetTypeface(Android.Graphics.Typeface.DefaultBold, TypefaceStyle.Bold);
			lbText.Gravity = Android.Views.GravityFlags.Center;
			lbText.Text = strText;

			// The box measures 510 by 70 design units, e.g. 1020 by 140 pixels at factors of 2.
			layoutmain.LayoutParameters = new FrameLayout.LayoutParams((int)(510 * theApp.fFactorX), (int)(70 * theApp.fFactorY));

			lbText.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			layoutmain.AddView(lbText);
			layoutmain.SetBackgroundColor(Color.Black);
			lbText.SetTextColor(Color.White);

		}
	}
}
