/*
 * Forwards a logout request to the application core.
 */
using galratro.application;

namespace galratro.application
{
	public class LogoutViewModel : ViewModelBase
	{
		public LogoutViewModel (AppCore core) : base(core)
		{
		}

		public void logout(AppResultHandler handler)
		{
			ApplicationCore.logout(handler);
		}
	}
}
