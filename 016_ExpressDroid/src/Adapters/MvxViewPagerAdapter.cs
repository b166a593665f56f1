/*
 * Builds fragment pages for a FragmentStatePagerAdapter from a fixed list of FragmentInfo entries,
 * one per page. The first GetItem call for a position creates that page's fragment. The fragment
 * gets the entry's view model and loaded handler, is shown once, and is cached on the entry, so
 * later calls return the same instance. SetOnShow signals a fragment that already exists again,
 * and Dispose disposes every cached fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using Android.Runtime;
using Express.Droid.Fragments;
using Express.ViewModels;
using Java.Lang;
using MvvmCross.Droid.Support.V4;

namespace Express.Droid.Adapters
{
    internal class MvxViewPagerAdapter<TViewModel, TView> : FragmentStatePagerAdapter
        where TViewModel : BaseViewModel where TView : BaseFragment, new()
    {
        private IEnumerable<FragmentInfo> _fragmentInfos;

        public override int Count => _fragmentInfos.Count();

        public class FragmentInfo
        {
            public BaseViewModel ViewModel { get; set; }
            public BaseFragment Fragment { get; set; }
            public Action<AndroidX.Fragment.App.Fragment> OnFragmentFinishedLoading { get; set; }
        }

        public MvxViewPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public MvxViewPagerAdapter(FragmentManager fm, IEnumerable<TViewModel> viewModels) : base(fm)
        {
            // ToList fixes the entry objects; enumerating a deferred Select again would build
            // fresh entries and lose the cached fragments.
            _fragmentInfos = viewModels.Select(vm => new FragmentInfo { ViewModel = vm }).ToList();
        }

        public MvxViewPagerAdapter(FragmentManager fm, IEnumerable<FragmentInfo> fragmentInfos) : base(fm)
        {
            // The list is copied, but the entries are shared with the caller, so cached fragments
            // are written into the caller's objects.
            _fragmentInfos = fragmentInfos.ToList();
        }

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            if (_fragmentInfos.ElementAt(position).Fragment != null)
                return _fragmentInfos.ElementAt(position).Fragment;

            var f = new TView
            {
                FragmentFinishedLoadingHandler = _fragmentInfos.ElementAt(position).OnFragmentFinishedLoading,
                ViewModel = _fragmentInfos.ElementAt(position).ViewModel
            };
            f.OnShow();
            _fragmentInfos.ElementAt(position).Fragment = f;
            return f;
        }

        public void SetOnShow(int position)
        {
            // Does nothing for a position whose fragment has not been created yet.
            _fragmentInfos.ElementAt(position).Fragment?.OnShow();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            foreach (var fragment in _fragmentInfos)
            {
                fragment.Fragment?.Dispose();
            }
            _fragmentInfos = null;
        }
    }
}
