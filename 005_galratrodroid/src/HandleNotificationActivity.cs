/*
 * Opened from a notification: it reads the NotificationInfo JSON from its intent, then starts the
 * splash screen if login has not succeeded, or brings the home tabs to the front otherwise. In
 * both cases it hands the info to the core and finishes itself.
 */
using Android.App;
using Android.Content;
using Android.OS;
using galratro.application;
using galratro.domain;
using Newtonsoft.Json;

namespace galratro.droid
{
	[Activity(Label = "HandleNotificationActivity")]
	public class HandleNotificationActivity : Activity
	{
		private AppCore core = ApplicationCore.instance;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			var info = JsonConvert.DeserializeObject<NotificationInfo>(Intent.GetStringExtra("NotificationInfo"));
      
            if (core.AppLoginState != LoginState.LoginSuccessful)
			{
				StartActivity(typeof(SplashActivity));
			}
			else
			{
				Intent intent = new Intent();
				// ClearTop with NewTask brings an existing home tab activity forward and removes
				// any activities above it.
				intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
				intent.SetClass(this, typeof(HomeTabActivity));
				this.StartActivity(intent);
			}
			core.handleNotificationAction(info);
			Finish();
		}
	}
}
