/*
 * Exposes three URLs for the about screen. Each is read from the core on every get, so none is
 * kept here.
 */
namespace galratro.application
{
	public class MoreFeaturesAboutGalraTroViewModel : ViewModelBase
	{
		public string AnnouncementURL { 
			get{ return ApplicationCore.AnnouncementURL; }
		}
		public string AboutUsURL { 
			get{ return ApplicationCore.AboutUsURL; }
		}
		public string VersionURL { 
			get{ return ApplicationCore.VersionURL; }
		}

		public MoreFeaturesAboutGalraTroViewModel (AppCore core) : base (core)
		{
		}
	}
}
