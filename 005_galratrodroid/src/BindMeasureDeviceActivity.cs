/*
 * Registers an activity that only runs ActivityBase's creation step and sets no layout of its own.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Activity(Label = "BindMeasureDeviceActivity")]
	public class BindMeasureDeviceActivity : ActivityBase
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}
	}
}
