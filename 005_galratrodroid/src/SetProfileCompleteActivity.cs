using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// Last step of the profile wizard: says all is set (or only the profile, when devices were
	/// skipped, with "ignore") and starts the home tabs.
	/// </summary>
	[Activity(Label = "SetProfileCompleteActivity")]
	public class SetProfileCompleteActivity : ActivityBase
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.activity_set_profile_complete);

			var ignore = Intent.GetBooleanExtra("ignore", false);
			FindViewById<TextView>(Resource.Id.title).Text = ApplicationCore.instance.lang("FINISH");
			FindViewById<TextView>(Resource.Id.txtTips).Text = ApplicationCore.instance.lang(ignore ? "COMPLETE_PROFILE_FINISH" : "COMPLETE_ALL_FINISH");

			var btnStart = FindViewById<Button>(Resource.Id.btnStart);
			btnStart.Text = ApplicationCore.instance.lang("START_TO_USE");
			btnStart.Click += (sender, e) =>
			{
				var intent = new Intent(this, typeof(HomeTabActivity));
				intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
				StartActivity(intent);
				Finish();
			};
		}
	}
}
