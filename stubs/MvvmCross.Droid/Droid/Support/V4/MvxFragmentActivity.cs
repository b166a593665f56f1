// Stand-in for MvvmCross.Droid.Support.V4.MvxFragmentActivity (MvvmCross 6.x): a support fragment activity with a view
// model (see MvxActivity); its content layout binds to the view model.
using System;
using Android.OS;
using Android.Runtime;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.ViewModels;

namespace MvvmCross.Droid.Support.V4
{
    public class MvxFragmentActivity : AndroidX.Fragment.App.FragmentActivity, IMvxAndroidView
    {
        private IMvxBindingContext _bindingContext;

        protected MvxFragmentActivity()
        {
        }

        protected MvxFragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public IMvxBindingContext BindingContext
        {
            get => _bindingContext ??= new MvxAndroidBindingContext(this, this);
            set => _bindingContext = value;
        }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }

        public IMvxViewModel ViewModel
        {
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        public override void SetContentView(int layoutResId)
        {
            var view = this.BindingInflate(layoutResId, null);
            SetContentView(view);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.OnViewCreate(bundle);
        }

        protected override void OnResume()
        {
            base.OnResume();
            this.OnViewResume();
        }

        protected override void OnPause()
        {
            this.OnViewPause();
            base.OnPause();
        }

        protected override void OnStop()
        {
            this.OnViewStop();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            this.OnViewDestroy();
            BindingContext.ClearAllBindings();
            base.OnDestroy();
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
