using Android.Support.V4.View;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    /// <summary>
    /// A page indicator that follows a ViewPager.
    /// </summary>
    public interface PageIndicator
    {
        void SetViewPager(ViewPager view);

        void SetCurrentItem(int item);
    }
}
