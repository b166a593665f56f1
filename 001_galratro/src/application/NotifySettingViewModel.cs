/*
 * Passes the reading and setting of notification options to the core; the result or failure goes
 * to the supplied handler.
 */
using galratro.domain;

namespace galratro.application
{
	public class NotifySettingViewModel : ViewModelBase
	{
		public NotifySettingViewModel (AppCore core) : base (core)
		{
		}

		public void getNotification(AppResultHandler handler)
		{
			ApplicationCore.getNotification (handler);
		}

		public void setNotification(string type,bool state,AppResultHandler handler)
		{
			ApplicationCore.setNotification (type, state, handler);
		}

	}
}
