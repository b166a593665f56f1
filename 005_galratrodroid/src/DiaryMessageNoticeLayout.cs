using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// The message notice of a diary row: whether the diary has messages and how many are unread.
	/// (Named for its role: galratro.domain.DiaryMessage is the message itself.)
	/// </summary>
	[Register("galratro.droid.DiaryMessageNoticeLayout")]
	public class DiaryMessageNoticeLayout : LinearLayout
	{
		AppCore core = ApplicationCore.instance;
		TextView txtMessage;

		public DiaryMessageNoticeLayout (Context context) : base (context) { Initialize (); }
		public DiaryMessageNoticeLayout (Context context, IAttributeSet attrs) : base (context, attrs) { Initialize (); }

		void Initialize ()
		{
			txtMessage = new TextView (Context);
			AddView (txtMessage);
		}

		public void SetMessage (Msg msg)
		{
			if (msg == null || !msg.has_msg) {
				txtMessage.Text = string.Empty;
				return;
			}
			txtMessage.Text = msg.unread > 0 ? string.Format ("{0} {1}", core.lang ("UNREAD_MESSAGE"), msg.unread) : core.lang ("MESSAGE");
		}
	}
}
