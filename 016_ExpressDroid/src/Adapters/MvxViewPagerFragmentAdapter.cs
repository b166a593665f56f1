/*
 * Turns a list of page descriptions into pager pages. Each page is built on demand in GetItem: the
 * described fragment type is created by reflection, given its view model and load callback, and
 * wrapped in a DroidNavigationController before the pager receives it. The list is copied once at
 * construction, so Count, every position and every title refer to that copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using AndroidX.Fragment.App;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using MvvmCross.ViewModels;

namespace Express.Droid.Adapters
{
    /// <summary>
    /// Pages of fragments made from their types and view models; each page is a
    /// DroidNavigationController holding its fragment, so a page can keep its own stack.
    /// </summary>
    public class MvxViewPagerFragmentAdapter : FragmentPagerAdapter
    {
        private readonly Context _context;
        /// <summary>
        /// Positions passed to GetItem and GetPageTitleFormatted index straight into this list, so
        /// a position at or past Count throws ArgumentOutOfRangeException.
        /// </summary>
        private readonly List<FragmentInfo> _fragments;

        public class FragmentInfo
        {
            public string Title { get; set; }
            public Type FragmentType { get; set; }
            public IMvxViewModel ViewModel { get; set; }
            public Action<Fragment> OnFragmentFinishedLoading { get; set; }
        }

        /// <summary>
        /// Used by the Xamarin runtime when it wraps an existing Java object; it leaves both fields
        /// unset.
        /// </summary>
        protected MvxViewPagerFragmentAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MvxViewPagerFragmentAdapter(Context context, FragmentManager fragmentManager, IEnumerable<FragmentInfo> fragments) : base(fragmentManager)
        {
            _context = context;
            // ToList enumerates the sequence once and keeps its own copy, so later changes to the
            // caller's collection do not shift or add pages.
            _fragments = fragments.ToList();
        }

        public override int Count => _fragments.Count;

        public override Fragment GetItem(int position)
        {
            var info = _fragments[position];
            // FragmentType needs a public parameterless constructor and must derive from
            // BaseFragment, otherwise creation or the cast throws.
            var fragment = (BaseFragment)Activator.CreateInstance(info.FragmentType);
            fragment.ViewModel = info.ViewModel;
            fragment.FragmentFinishedLoadingHandler = info.OnFragmentFinishedLoading;
            // The pager holds the navigation controller rather than the fragment, so any fragments
            // pushed later stay inside this page.
            return DroidNavigationController.Init(fragment);
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            // A null title becomes an empty string rather than a null sequence.
            return new Java.Lang.String(_fragments[position].Title ?? string.Empty);
        }
    }
}
