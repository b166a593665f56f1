/*
 * An Android service with no binding that, when the app's task is removed, disconnects through the
 * resolved connection service before the base handling runs.
 */
using Android.Content;
using Android.OS;
using Android.App;
using Zenvafen.Ralvolor.Core.Services;
using Cirrious.CrossCore;

namespace Zenvafen.Ralvolor.Droid
{
	[Service]
	class ApplicationService : Service
	{
		public override IBinder OnBind(Intent intent)
		{
			return null;
		}

		public override void OnTaskRemoved(Intent rootIntent)
		{
			Mvx.Resolve<IConnectionService>().DisconnectRalvolor();
			base.OnTaskRemoved(rootIntent);
		}
	}
}
