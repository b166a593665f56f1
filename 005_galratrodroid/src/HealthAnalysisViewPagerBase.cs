/*
 * Provides a layout holding a pager of content views that a subclass supplies through Views, plus
 * back/next arrows and a page indicator. Every constructor inflates the container layout into
 * itself and wires the pager, adapter, indicator and buttons. Views is read during this base
 * construction, before any subclass constructor body has run, so the subclass must be able to
 * return it by then. Page changes in the pager drive the indicator, and the arrows move one page
 * within the valid range.
 */
using System.Collections.Generic;
using System.Linq;
using galratro.application;
using galratro.domain;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Math = global::System.Math;
using ViewPager = Android.Support.V4.View.ViewPager;
using Android.Support.V7.App;

namespace galratro.droid {
    public abstract class HealthAnalysisViewPagerBase : RelativeLayout {
        ImageView btnBack;
        ImageView btnNext;
        ViewPager viewPager;
        PageIndicator pageIndicator;

        HealthAnalysisPagerAdapter adapter;

        protected AppCore core;

        public HealthAnalysisViewPagerBase(Context context) : base(context) {
            Initialize();
        }
        public HealthAnalysisViewPagerBase(Context context, IAttributeSet attrs) : base(context, attrs) {
            Initialize();
        }
        public HealthAnalysisViewPagerBase(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) {
            Initialize();
        }

        void Initialize() {
            core = ApplicationCore.instance;

            View.Inflate(Context, Resource.Layout.health_analysis_containter, this);

            btnBack = FindViewById<ImageView>(Resource.Id.btnBack);
            btnNext = FindViewById<ImageView>(Resource.Id.btnNext);
            viewPager = FindViewById<ViewPager>(Resource.Id.viewPager);
            pageIndicator = FindViewById<PageIndicator>(Resource.Id.pageIndicator);

            // The adapter keeps this list reference, and Count is read again on each arrow click,
            // so Views should keep returning the same list.
            adapter = new HealthAnalysisPagerAdapter(Views);

            viewPager.Adapter = adapter;
            viewPager.PageSelected += pageIndicator.PageSelectedHandler;
            // The indicator gets one dot per view and starts on page 0.
            pageIndicator.Init(Views.Count, 0);

            btnNext.Click += ButtonHandler;
            btnBack.Click += ButtonHandler;
        }

        void ButtonHandler(object sender, System.EventArgs e) {
            var view = sender as View;
            var position = viewPager.CurrentItem;
            // A click from any other view leaves the position unchanged before clamping.
            switch (view.Id) {
                case Resource.Id.btnBack:
                    --position;
                    break;
                case Resource.Id.btnNext:
                    ++position;
                    break;
            }
            // With 3 views on page 2, Next gives 3 and Min caps it at 2. On page 0, Back gives -1
            // and Max raises it to 0. With no views, Min gives -1 and Max then gives 0.
            position = Math.Min(position, Views.Count - 1);
            position = Math.Max(position, 0);
            viewPager.SetCurrentItem(position, true);
        }

        /// <summary>
        /// Each page is one of the prebuilt views. InstantiateItem adds it to the container and
        /// returns it as its key, IsViewFromObject matches by reference, and DestroyItem removes it
        /// so it can be added again later.
        /// </summary>
        class HealthAnalysisPagerAdapter : PagerAdapter {
            IList<HealthAnalysisContentView> views;
            public HealthAnalysisPagerAdapter(IList<HealthAnalysisContentView> views) {
                this.views = views;
            }
            public override int Count {
                get {
                    return views.Count;
                }
            }
            public override void DestroyItem(ViewGroup container, int position, Object objectValue) {
                container.RemoveView(views[position]);
            }
            public override Object InstantiateItem(ViewGroup container, int position) {
                container.AddView(views[position]);
                return views[position];
            }
            public override bool IsViewFromObject(View view, Object objectValue) {
                return view == objectValue;
            }
        }

        protected abstract IList<HealthAnalysisContentView> Views { get; }
    }
}
