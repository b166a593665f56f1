/*
 * Shows one text in a centred white bold label on a black, non-cancelable full-screen dialog over
 * the active form. Show sizes the label from the app's scale factors. Show and HideFullMessage
 * both do nothing while the app has no active form.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.OS;
using System;
using System.Threading.Tasks;

namespace Sense
{
	public class FormFullMessage : Android.App.Dialog
	{
		public ClassAppBase theApp;
		public MyLabel lbSfo;
		public string lbl;
		public AbsoluteLayout layoutmain;

		public FormFullMessage(ClassAppBase app) : base(app, Resource.Style.full_screen_dialog)
		{
			theApp = app;
			lbSfo = new MyLabel(theApp);
			lbSfo.Name = "lbSfo";

			layoutmain = new AbsoluteLayout(theApp);
			layoutmain.LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
			lbSfo.TextAlignment = MyLabel.Alignment.MiddleCenter;
			layoutmain.AddView(lbSfo);
			layoutmain.SetBackgroundColor(Color.Black);
			lbSfo.SetTextColor(Color.White);
			
			lbSfo.SetTypeface(Android.Graphics.Typeface.Default, TypefaceStyle.Bold);
			SetContentView(layoutmain);
			this.SetCancelable(false);
			this.SetCanceledOnTouchOutside(false);

			theApp.HideNavigationBar(this.Window.DecorView);
		}
		public void HideFullMessage()
		{
			if (theApp.activeForm == null)
				return;
			this.Dismiss();
		}

		public async Task Show(FormBase form, string text)
		{
			if (theApp.activeForm == null)
				return;

			if (theApp.orientation == ClassAppBase.Orientation.Quer)
			{
				// Bounds come from a design 1024 units wide in landscape or 600 in portrait; with
				// fFactorY 1.5 in landscape the label starts 412 pixels down.
				lbSfo.Bounds = new Rectangle(0, (int)(theApp.fFactorY * 275), (int)(theApp.fFactorX * 1024), (int)(theApp.fFactorY * 50));
			}
			else
			{
				lbSfo.Bounds = new Rectangle(0, (int)(theApp.fFactorY * 482), (int)(theApp.fFactorX * 600), (int)(theApp.fFactorY * 60));
			}
			if (theApp.orientation == ClassAppBase.Orientation.Quer)
			{
				lbSfo.SetTextSize(ComplexUnitType.Px, 28 * theApp.fFactorFont);
			}
			else
			{
				lbSfo.SetTextSize(ComplexUnitType.Px, 21 * theApp.fFactorFont);
			}

			lbSfo.Text = text;

			// The window is made not focusable while it is shown and focusable again afterwards;
			// the call then waits 100 ms before returning.
			this.Window.SetFlags( WindowManagerFlags.NotFocusable, WindowManagerFlags.NotFocusable);
			theApp.HideNavigationBar(layoutmain);

			this.Show();

			Window.ClearFlags(WindowManagerFlags.NotFocusable);
			await Task.Delay(100);

		}
	}
}
