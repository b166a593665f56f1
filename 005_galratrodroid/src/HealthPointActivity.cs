/*
 * Shows the member's health points. The labels come from the core's language lookup. The count
 * comes from the current user's profile entry "point" and is shown as 0 when it is missing or
 * empty.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// "My health points": what the points are for and the points the member's profile holds.
	/// </summary>
	[Activity(Label = "HealthPointActivity")]
	public class HealthPointActivity : ActivityBase
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.activity_health_point);
			var core = ApplicationCore.instance;
			FindViewById<TextView>(Resource.Id.title).Text = core.lang("MY_HEALTH_POINT");
			FindViewById<TextView>(Resource.Id.txtTips).Text = core.lang("HEALTH_POINT_DESCRIPTION");
			string point = null;
			// With no current user or no profile, the lookup is skipped and point stays null, so
			// the screen shows 0.
			core.CurrentUser?.Profile?.TryGetValue("point", out point);
			FindViewById<TextView>(Resource.Id.txtPoint).Text = core.lang("HEALTH_POINT") + (string.IsNullOrEmpty(point) ? "0" : point) + core.lang("POINT");
		}
	}
}
