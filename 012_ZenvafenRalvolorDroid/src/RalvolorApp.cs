/*
 * Acts as the application object and registers itself for the lifecycle callbacks of every
 * activity. On each activity start it checks for fine location permission and asks for fine and
 * coarse location if it is missing. It keeps the last lifecycle step in one field to decide when
 * the app has gone to the background. At that point it starts the background processes of the
 * management and connection services, and it stops the connection one when an activity resumes.
 */
using System;
using Android.App;
using Android.OS;

using Zenvafen.Ralvolor.Core.Services;
using Cirrious.CrossCore;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Content.PM;

namespace Zenvafen.Ralvolor.Droid
{
	[Application(Icon = "@drawable/Icon", Label = "RALVOLOR")]
	internal sealed class RalvolorApp : Application, Application.IActivityLifecycleCallbacks
	{
		ActivityState _previousActivityState;
		bool _isInBackground;

		public RalvolorApp(IntPtr handle, Android.Runtime.JniHandleOwnership ownerShip) : base(handle, ownerShip)
		{
			// Registering in the constructor means callbacks arrive for every activity, starting
			// with the first one created.
			RegisterActivityLifecycleCallbacks(this);
		}

		public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
		{
			_previousActivityState = ActivityState.Created;
		}

		public void OnActivityStarted(Activity activity)
		{
			RequestPermision(activity);
			_previousActivityState = ActivityState.Started;
		}

		private void RequestPermision(Activity activity)
		{
			if (ContextCompat.CheckSelfPermission(this.ApplicationContext, Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
			{
				// When Android says a rationale should be shown for either permission, a dialog
				// explains first and its OK button sends the request, while Exit only closes it.
				// Otherwise the request goes out at once with request code 0.
				if (ActivityCompat.ShouldShowRequestPermissionRationale(activity, Android.Manifest.Permission.AccessFineLocation) || ActivityCompat.ShouldShowRequestPermissionRationale(activity, Android.Manifest.Permission.AccessCoarseLocation))
				{
					var dialog = new AlertDialog.Builder(activity);

					dialog.SetTitle("Request Permission");
					dialog.SetMessage("Allow using location to use app.");
					dialog.SetPositiveButton("OK", (senderAlert, args) =>
					{
						string[] PERMISSIONS_LOCATION = {
					Android.Manifest.Permission.AccessFineLocation,
					Android.Manifest.Permission.AccessCoarseLocation
				};
						ActivityCompat.RequestPermissions(activity, PERMISSIONS_LOCATION, 0);
					});
					dialog.SetNegativeButton("Exit", (senderAlert, args) =>
					{
						return;
					});
					dialog.Show();
				}
				else
				{
					string[] PERMISSIONS_LOCATION = {
			Android.Manifest.Permission.AccessFineLocation,
			Android.Manifest.Permission.AccessCoarseLocation
		};
					ActivityCompat.RequestPermissions(activity, PERMISSIONS_LOCATION, 0);
				}
			}
		}

		public void OnActivityResumed(Activity activity)
		{
			if (_isInBackground)
			{
				_isInBackground = false;
				// CanResolve skips the call when the service is not registered.
				if (Mvx.CanResolve<IConnectionService>())
				{
					Mvx.Resolve<IConnectionService>().StopBackgroundProcess();
				}
			}
			_previousActivityState = ActivityState.Resumed;
		}

		public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
		{
			// The background flag is set only when this callback comes directly after Paused. If
			// Stopped comes in between, the previous state is Stopped and nothing starts.
			if (_previousActivityState == ActivityState.Paused)
			{
				_isInBackground = true;

				if (Mvx.CanResolve<IManagementService>())
				{
					Mvx.Resolve<IManagementService>().StartBackgroundProcess();
				}
				if (Mvx.CanResolve<IConnectionService>())
				{
					Mvx.Resolve<IConnectionService>().StartBackgroundProcess();
				}
			}

			_previousActivityState = ActivityState.SaveInstanceState;
		}

		public void OnActivityPaused(Activity activity)
		{
			_previousActivityState = ActivityState.Paused;
		}

		public void OnActivityStopped(Activity activity)
		{
			_previousActivityState = ActivityState.Stopped;
		}

		public void OnActivityDestroyed(Activity activity)
		{
		}
	}
}
