/*
 * Activity that the browser opens when it follows the app's custom-scheme callback URI. It passes
 * the full URI to the identity-model flow as a successful browser result, then opens either the
 * tab bar or the get-started tour.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Express.Droid.Messages;
using Express.Interfaces;
using IdentityModel.OidcClient.Browser;
using MvvmCross;

namespace Express.Droid.Views
{

	[Register("express.droid.views.CallbackInterceptorActivity")]
	[Activity(Label = "CallbackInterceptorActivity")]
	[IntentFilter(new[] { Intent.ActionView },
		Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable },
		DataScheme = "com.belsato.mobile",
		DataHost = "callback"
		)]
	public class CallbackInterceptorActivity : Activity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// Finish only marks this activity for closing; the rest of OnCreate still runs, so the
			// activity never shows a UI of its own.
			Finish();
			Mvx.IoCProvider.Resolve<MvvmCross.Plugin.Messenger.IMvxMessenger>()
					.Publish(new IdentityModelMessage(this, Intent.DataString, BrowserResultType.Success));
			// TabBarView is chosen whenever the key-value store holds a TourComplete entry,
			// whatever the stored value is; otherwise the tour starts.
			var i = Mvx.IoCProvider.Resolve<IKeyValueStoreService>().TryGetValueForKey("TourComplete", out var isTourCompleted)
							? new Intent(this, typeof(TabBarView))
							: new Intent(this, typeof(TourGetStartedView));
			StartActivity(i);
		}
	}
}
