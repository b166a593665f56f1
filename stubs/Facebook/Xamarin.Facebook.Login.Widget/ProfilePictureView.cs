// Stand-in for Xamarin.Facebook.Login.Widget.ProfilePictureView (a view showing a user's picture; no drawing).
using Android.Content;
using Android.Widget;

namespace Xamarin.Facebook.Login.Widget
{
    public class ProfilePictureView : FrameLayout
    {
        public ProfilePictureView(Context context) : base(context) { }
        public string ProfileId { get; set; }
    }
}
