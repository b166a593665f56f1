// Stand-in for MvvmCross.Droid.Support.V4.MvxFragment (MvvmCross 6.x): a support fragment with a view model and a binding
// context (BindingInflate binds the layout to the view model); lifecycle steps go to the view model.
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace MvvmCross.Droid.Support.V4
{
    public class MvxFragment : AndroidX.Fragment.App.Fragment, IMvxFragmentView, IMvxLayoutInflaterHolder
    {
        private IMvxBindingContext _bindingContext;

        public MvxFragment()
        {
        }

        protected MvxFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public IMvxBindingContext BindingContext
        {
            get => _bindingContext ??= new MvxAndroidBindingContext(Activity, this);
            set => _bindingContext = value;
        }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public virtual IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        public virtual string UniqueImmutableCacheTag => Tag;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel?.ViewCreated();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            _bindingContext ??= new MvxAndroidBindingContext(Activity, this);
            return null;
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppearing();
            ViewModel?.ViewAppeared();
        }

        public override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        public override void OnStop()
        {
            ViewModel?.ViewDisappeared();
            base.OnStop();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            _bindingContext?.ClearAllBindings();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroy(IsRemoving || (Activity?.IsFinishing ?? true));
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
