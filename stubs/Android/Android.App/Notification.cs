// Stand-in for android.app.Notification (nothing is shown).
namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Text { get; set; }
    }
}
