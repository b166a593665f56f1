/*
 * Tour fragment that shows three swipeable pages, each an image with text from the view model. A
 * ViewPager filled by TourPagerAdapter holds the pages and is linked to a TabLayout for the
 * current page. The back and skip labels disable themselves on tap, and OnResume re-enables only
 * the back label. TourPagerAdapter inflates one page layout per position and adds it to the pager,
 * and TourPageInfo carries each page's image resource and text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Express.Droid.Fragments;
using Google.Android.Material.Tabs;
using AndroidX.ViewPager.Widget;
using TabLayout = Google.Android.Material.Tabs.TabLayout;
using Android.Graphics.Drawables;
using Android.Graphics;
using Express.ViewModels;
using Express.Core;
using Express.Droid.Presenters;
using Android.Views;

namespace Express.Droid.Views
{
    [ExpressTourGetStartedMvxModal(isModal: false)]
    [Register("express.droid.views.TourView")]
    public class TourView : BaseFragment<TourViewModel>
    {
        /// <summary>
        /// These are kept as fields so OnResume can re-enable the back label after a tap has
        /// disabled it.
        /// </summary>
        TextView tvBack;
        TextView tvSkip;
        ViewPager _viewPager;

        protected override int FragmentId => Resource.Layout.view_tour;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            InitTopButtonsColorChange(view);

            // List order is the swipe order and the adapter position: 0 is search, 1 is apply and
            // 2 is schedule.
            List<TourPageInfo> pages = new List<TourPageInfo>
            {
                new TourPageInfo { ImageId = Resource.Drawable.Search_ON, Text = ViewModel.TourSearchText },
                new TourPageInfo { ImageId = Resource.Drawable.ApplicationIcon_ON, Text = ViewModel.TourApplyText },
                new TourPageInfo { ImageId = Resource.Drawable.Schedule_ON, Text = ViewModel.TourScheduleText },
            };

            _viewPager = view.FindViewById<ViewPager>(Resource.Id.tourViewPager);
            var adapter = new TourPagerAdapter(this.Context, pages.ToArray());
            _viewPager.Adapter = adapter;

            var tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
            // SetupWithViewPager creates one tab per adapter page, so the three pages give three
            // tabs that follow swipes.
            tabLayout.SetupWithViewPager(_viewPager);

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            if (tvBack != null)
            {
                // Only back is re-enabled here; skip stays disabled once tapped.
                tvBack.Enabled = true;
            }
        }

        private void InitTopButtonsColorChange(View view)
        {
            tvBack = view.FindViewById<TextView>(Resource.Id.tvBack);
            tvBack.Click += (object e, System.EventArgs args) =>
            {
                tvBack.Enabled = false;
            };

            tvSkip = view.FindViewById<TextView>(Resource.Id.tvSkip);
            tvSkip.Click += (object e, System.EventArgs args) =>
            {
                tvSkip.Enabled = false;
            };

        }
    }

    #region TourPagerAdapter
    /// <summary>
    /// Pager adapter over a fixed array of page descriptions. Page views are created when the pager
    /// asks for a position and removed when it releases that position.
    /// </summary>
    class TourPagerAdapter : PagerAdapter
    {
        readonly Context _context;
        readonly TourPageInfo[] _pages;

        public TourPagerAdapter(Context context, TourPageInfo[] pages)
        {
            _context = context;
            _pages = pages;
        }

        /// <summary>
        /// Positions run from 0 to the array length minus one.
        /// </summary>
        public override int Count => _pages.Length;

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            // InstantiateItem returns the page view itself as its key object, so a reference
            // comparison identifies the page.
            return view == obj;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var inflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
            // The page is inflated without a parent and attached to the pager explicitly below.
            var view = inflater.Inflate(Resource.Layout.tour_page, null);

            view.FindViewById<TextView>(Resource.Id.tvTourText).Text = _pages[position].Text;
            view.FindViewById<ImageView>(Resource.Id.ivTourPhoto).SetImageResource(_pages[position].ImageId);

            // The adapter must add the page to the container itself, because returning it without
            // adding it would leave that position empty.
            container.JavaCast<ViewPager>().AddView(view);

            return view;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
        {
            // Removes the view that InstantiateItem returned for this position.
            container.JavaCast<ViewPager>().RemoveView(view as View);
        }
    }
    #endregion
    #region TourPageInfo Class

    class TourPageInfo
    {
        public int ImageId { get; set; }

        /// <summary>
        /// Text shown under the page image.
        /// </summary>
        public string Text { get; set; }
    }
    #endregion
}
