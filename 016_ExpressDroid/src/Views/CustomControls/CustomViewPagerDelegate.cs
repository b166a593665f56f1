/*
 * Lets a delegate approve or refuse selecting a tab by index.
 */
namespace Express.Droid.Views.CustomControls
{
    public interface CustomViewPagerDelegate
    {
        bool CanSelectTab(int index);
    }
}
