// Stand-in for MvvmCross.Droid.Support.V4.MvxFragmentActivity (MvvmCross 6.x): a support fragment activity with a view
// model; the binding and lifecycle are MvxActivity's (which this stand-in makes a FragmentActivity).
using System;
using Android.Runtime;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace MvvmCross.Droid.Support.V4
{
    public class MvxFragmentActivity : MvxActivity
    {
        protected MvxFragmentActivity()
        {
        }

        protected MvxFragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public class MvxFragmentActivity<TViewModel> : MvxFragmentActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
