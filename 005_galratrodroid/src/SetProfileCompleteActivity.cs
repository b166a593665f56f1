using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// Last step of the profile wizard: says the profile is set (or that devices were skipped, with
	/// "ignore") and starts the home tabs.
	/// </summary>
	[Activity(Label = "SetProfileCompleteActivity")]
	public class SetProfileCompleteActivity : ActivityBase
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.activity_set_profile_complete);

			var ignore = Intent.GetBooleanExtra("ignore", false);
			FindViewById<TextView>(Resource.Id.title).Text = ApplicationCore.instance.lang("setProfileComplete");
			FindViewById<TextView>(Resource.Id.txtTips).Text = ApplicationCore.instance.lang(ignore ? "SET_EQUIPMENT_LATER" : "SET_PROFILE_COMPLETE_INFO");

			var btnStart = FindViewById<Button>(Resource.Id.btnStart);
			btnStart.Text = ApplicationCore.instance.lang("START_USING");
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
