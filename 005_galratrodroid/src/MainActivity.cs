using Android.App;
using Android.Content;
using Android.OS;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// Where a member who has arrived (LoginState.Arrived) lands: straight on to the home tabs, with
	/// this screen gone from the back stack.
	/// </summary>
	[Activity(Label = "MainActivity")]
	public class MainActivity : ActivityBase
	{
		MainViewModel model;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			model = new MainViewModel(ApplicationCore.instance);
			registViewModel(model);

			var intent = new Intent(this, typeof(HomeTabActivity));
			intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
			StartActivity(intent);
			Finish();
		}
	}
}
