// Stand-in for MvvmCross.Platforms.Android.Views.MvxActivity (MvvmCross 6.x): an activity with a view model; its content
// layout is inflated through the binding context, so the layout's MvxBind attributes bind to the view model. A
// FragmentActivity here, so that MvxFragmentActivity shares this body.
using Android.OS;
using Android.Runtime;
using Android.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Android.Views
{
    public abstract class MvxActivity : AndroidX.Fragment.App.FragmentActivity, IMvxAndroidView
    {
        private IMvxBindingContext _bindingContext;

        protected MvxActivity()
        {
        }

        protected MvxActivity(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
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
            // Setting the view model only sets the data context here; MvvmCross also calls the
            // virtual OnViewModelSet after it, which this stub lacks.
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
}
