using Android.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;

namespace Zenvafen.Ralvolor.Droid.Controls
{
    /// <summary>
    /// Row of dots under the instruction pager; the dot of the current page is filled. It keeps
    /// the current page in step with the pager and redraws when the page changes.
    /// </summary>
    public class CirclePageIndicator : View, PageIndicator
    {
        private ViewPager _viewPager;
        private int _currentPage;

        public CirclePageIndicator(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetViewPager(ViewPager view)
        {
            if (_viewPager != null)
                _viewPager.PageSelected -= OnPageSelected;
            _viewPager = view;
            _viewPager.PageSelected += OnPageSelected;
            Invalidate();
        }

        public void SetCurrentItem(int item)
        {
            _viewPager.CurrentItem = item;
            _currentPage = item;
            Invalidate();
        }

        private void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            _currentPage = e.Position;
            Invalidate();
        }
    }
}
