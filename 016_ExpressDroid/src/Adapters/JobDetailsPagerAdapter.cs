/*
 * Shows job details pages in a ViewPager by recycling a fixed pool of inflated layouts instead of
 * inflating one per page. The pool is filled on the first InstantiateItem call. Each new page then
 * takes a pooled view, binds the provider's view model for that position and records the view in
 * _viewsInUse. DestroyItem detaches the view and returns it to the pool. Activate tells the view
 * model at a position that it is now on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using MvvmCross;
using Android.Runtime;
using Android.Views;
using Express.Droid.Views;
using Express.Interfaces;
using Express.ViewModels.Search;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using AndroidX.ViewPager.Widget;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Express.Droid.Adapters
{
    public class JobDetailsPagerAdapter : PagerAdapter
    {
        private readonly int _numberOfReusableViews;
        private List<View> _reusableViews;
        private readonly MvxLightPagerModelProvider<JobDetailsViewModel> _provider;
        private readonly Context _context;
        private Dictionary<int, View> _viewsInUse = new Dictionary<int, View>();

        public JobDetailsPagerAdapter(
            MvxLightPagerModelProvider<JobDetailsViewModel> provider,
            Context context,
            int numberOfOffScreenViews)
        {
            _provider = provider;
            _context = context;
            _reusableViews = new List<View>();
            // The pool covers the off-screen pages kept on both sides plus two more; for example,
            // 1 off-screen page per side gives 1 * 2 + 2 = 4 views.
            _numberOfReusableViews = numberOfOffScreenViews * 2 + 2;
        }

        public override bool IsViewFromObject(View view, Object @object) => view == @object;

        public void Activate(int position)
        {
            _provider.GetViewModel(position).OnActivated();
        }

        public override Object InstantiateItem(ViewGroup container, int position)
        {
            // Inflation waits for the first call because it needs the container for layout
            // parameters; passing false keeps each view detached until AddView below.
            if (_reusableViews.Count == 0)
            {
                // create all reusable views
                for (int i = 0; i < _numberOfReusableViews; i++)
                {
                    View view = LayoutInflater.From(_context).Inflate(Resource.Layout.jobdetails_item, container, false);
                    _reusableViews.Add(view);
                }
            }

            // A position that is already showing returns its existing view, so it is not bound or
            // added twice.
            if (_viewsInUse.ContainsKey(position))
            {
                return _viewsInUse[position];
            }

            View toShow = _reusableViews.First();
            _reusableViews.Remove(toShow);

            BindableJobDetailsView toShowCast = toShow.FindViewById<BindableJobDetailsView>(Resource.Id.jobdetails);
            toShowCast.Details = _provider.GetViewModel(position);

            container.AddView(toShow);
            _viewsInUse[position] = toShow;

            return toShow;
        }

        public override int Count => _provider.Count;

        public override void DestroyItem(ViewGroup container, int position, Object @object)
        {
            View toDestroy = (View)@object;
            container.RemoveView(toDestroy);

            _viewsInUse.Remove(position);
            // The view goes back to the pool instead of being released, so the pool keeps its
            // fixed size.
            _reusableViews.Add(toDestroy);
        }
    }
}
