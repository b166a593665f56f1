/*
 * Looks up the drawable resource IDs for "dont" and "speaker" in the app's package and exposes
 * them by index, along with a count.
 */
using Android.App;

namespace Zenvafen.Ralvolor.Droid
{
	public class NotificationImageList
	{
		/// <summary>
		/// Because this array is static, every construction refills the same array and every
		/// instance reads it. A missing drawable yields ID 0.
		/// </summary>
		static int[] notificationId = new int[2];
		private int[] NotificationImages;

		public NotificationImageList()
		{
			notificationId[0] = Android.App.Application.Context.Resources.GetIdentifier("dont", "drawable", Android.App.Application.Context.PackageName);
			notificationId[1] = Android.App.Application.Context.Resources.GetIdentifier("speaker", "drawable", Android.App.Application.Context.PackageName);

			NotificationImages = notificationId;
		}

		public int this[int i]
		{
			get
			{
				return NotificationImages[i];
			}
		}

		public int NumNotification
		{
			get
			{
				return NotificationImages.Length;
			}
		}
	}
}
