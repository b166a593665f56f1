/*
 * Supplies fragment pages for a FragmentStatePagerAdapter while reusing up to ten prebuilt
 * fragments instead of creating one per page. The constructor builds the pool and pairs each new
 * TView with a view model from the provider. GetItem hands out a pooled fragment, rebinds it to
 * the view model for the requested position and records it by position. DestroyItem lets the base
 * class remove the fragment, then returns its entry to the pool. Count comes from the provider, so
 * the number of pages can be larger than the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Interfaces;
using Express.ViewModels;
using MvvmCross.Droid.Support.V4;

namespace Express.Droid.Adapters
{
    internal class MvxLightViewPagerAdapter<TViewModel, TView> : FragmentStatePagerAdapter
        where TViewModel : BaseViewModel where TView : BaseFragment, new()
    {
        /// <summary>
        /// Free fragment entries; each entry moves between this list and _fragmentInfosInUse as
        /// pages are created and destroyed.
        /// </summary>
        private List<FragmentInfo> _fragmentInfos;
        private IDictionary<int, FragmentInfo> _fragmentInfosInUse;
        private MvxLightPagerModelProvider<TViewModel> _provider;

        public MvxLightViewPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference,
            transfer)
        {
        }

        public MvxLightViewPagerAdapter(FragmentManager fm, MvxLightPagerModelProvider<TViewModel> provider) : base(fm)
        {
            _provider = provider;

            _fragmentInfos = new List<FragmentInfo>();
            _fragmentInfosInUse = new Dictionary<int, FragmentInfo>();

            //Make some copies to reuse
            for (var i = 0; i < Math.Min(10, _provider.Count); i++)
            {
                var fi = new FragmentInfo();
                if (fi.ViewModel == null)
                {
                    fi.ViewModel = _provider.GetViewModel(i);
                }

                if (fi.Fragment == null)
                {
                    var f = new TView
                    {
                        ViewModel = fi.ViewModel
                    };
                    fi.Fragment = f;
                }

                _fragmentInfos.Add(fi);
            }
        }

        public override int Count => _provider.Count;

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            if (_fragmentInfosInUse.ContainsKey(position))
            {
                return _fragmentInfosInUse[position].Fragment;
            }

            var fragmentInfo = _fragmentInfos.First();
            _fragmentInfos.Remove(fragmentInfo);

            // The reused fragment gets the new position's view model, which replaces the one it
            // showed before.
            fragmentInfo.ViewModel = _provider.GetViewModel(position);
            fragmentInfo.Fragment.ViewModel = fragmentInfo.ViewModel;
            _fragmentInfosInUse[position] = fragmentInfo;
            return fragmentInfo.Fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            base.DestroyItem(container, position, @object);
            var fragmentInfo = _fragmentInfosInUse[position];
            _fragmentInfosInUse.Remove(position);

            _fragmentInfos.Add(fragmentInfo);
        }

        /// <summary>
        /// This goes through GetItem, so a position that is not yet in use takes and binds a pooled
        /// fragment before OnShow runs.
        /// </summary>
        public void SetOnShow(int position) => (GetItem(position) as BaseFragment)?.OnShow();

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Only entries still in the pool are disposed; fragments mapped to positions in use
            // are left as they are.
            foreach (var fragment in _fragmentInfos)
            {
                fragment.Fragment?.Dispose();
            }

            _fragmentInfos = null;
        }


        public class FragmentInfo
        {
            public BaseViewModel ViewModel { get; set; }
            public BaseFragment Fragment { get; set; }
        }
    }
}
