/*
 * Exposes the current user's avatar, nickname and purpose, and forwards logout and a data lookup
 * to the application core.
 */
using galratro.application;
using galratro.domain;

namespace galratro.application
{
	public class MoreFeaturesHomeViewModel : ViewModelBase
	{

		public string Avatar
		{
			get{
				return ApplicationCore.CurrentUser.AvatarURL;
			}
		}

		public string NickName
		{
			get{
				return ApplicationCore.CurrentUser.Profile ["nickname"];
			}
		}

		public bool IsSelf
		{
			get{
				// Only IsSelf checks CurrentUser for null. The other getters assume a user is
				// logged in.
				return ApplicationCore.CurrentUser != null && ApplicationCore.CurrentUser.purpose == UserPurpose.Self;
			}
		}
		public MoreFeaturesHomeViewModel (AppCore core) : base(core)
		{
		}

		public void logout(AppResultHandler handler)
		{
			ApplicationCore.logout(handler);
		}
		public WeightScale getMeasuredata()
		{
			return ApplicationCore.getAllValueByGuid<WeightScale>();
		}

	}
}
