// Stand-in for android.media.MediaPlayer: there is no audio output here; it keeps the sound's resource and whether it plays
// (a raw sound "plays" from Start until Stop).
using Android.Content;
using Android.Runtime;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        private MediaPlayer(string resourceName) { ResourceName = resourceName; }

        public string ResourceName { get; }
        public bool IsPlaying { get; private set; }
        public bool IsReleased { get; private set; }

        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer(ResourceTable.GetName("Raw", resid, context?.GetType().Assembly));

        public void Start() { if (!IsReleased) IsPlaying = true; }
        public void Stop() => IsPlaying = false;
        public void Release() { IsPlaying = false; IsReleased = true; }
    }
}
