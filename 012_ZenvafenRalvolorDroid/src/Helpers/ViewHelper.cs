using Android.Views;
using Java.Util.Concurrent.Atomic;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public static class ViewHelper
    {
        /// <summary>
        /// The counter starts at 1 because 0 is not a valid view id.
        /// </summary>
        private static readonly AtomicInteger NextGeneratedId = new AtomicInteger(1);

        /// <summary>
        /// Generate unique Id for views
        /// <remarks>https://android-developers.googleblog.com/2012/07/jb-has-landed.html</remarks>
        /// </summary>
        public static int GenerateViewId()
        {
            // Before API 17 View.GenerateViewId does not exist, so ids come from this counter
            // instead.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.JellyBeanMr1)
            {
                while (true)
                {
                    var result = NextGeneratedId.Get();
                    // aapt-generated IDs have the high byte nonzero; clamp to the range under that.
                    var newValue = result + 1;
                    if (newValue > 0x00FFFFFF)
                        newValue = 1; // Roll over to 1, not 0.
                    // Compare-and-set retries if another thread changed the counter in the
                    // meantime, so two callers never get the same id.
                    if (NextGeneratedId.CompareAndSet(result, newValue))
                    {
                        return result;
                    }
                }
            }
            return View.GenerateViewId();
        }
    }
}
