// Stand-in for android.media.AudioManager (declared by the apps; no audio here).
namespace Android.Media
{
    public class AudioManager : Java.Lang.Object
    {
    }
}
