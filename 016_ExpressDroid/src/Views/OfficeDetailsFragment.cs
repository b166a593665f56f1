/*
 * Fragment for one office's details. It binds two image views, the main office image and the sales
 * office image, to image paths on its view model. It also gives the view model callbacks that
 * report the width each image should have. Each image's drawable goes through a converter that
 * receives a placeholder, and each image's visibility follows the view model's loaded flag.
 */
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using Express.Droid.Converters;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Offices;
using MvvmCross.Binding.BindingContext;

namespace Express.Droid.Views
{
    [Register("express.droid.views.OfficeDetailsFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class OfficeDetailsFragment : BaseFragment<OfficeDetailsViewModel>
    {
        protected override int FragmentId => Resource.Layout.office_details_fragment;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            var mainOfficeImage = view.FindViewById<ImageView>(Resource.Id.OfficeMapOrLocationImage);
            var salesOfficeImage = view.FindViewById<ImageView>(Resource.Id.OfficeLocationOnlyImage);

            // The metrics are read once here, so the width lambda keeps returning the screen width
            // captured when the view was created.
            var metrics = new DisplayMetrics();
            Activity.WindowManager.DefaultDisplay.GetMetrics(metrics);

            ViewModel.GetMainOfficeImageWidth = () => metrics.WidthPixels;
            // The sales office image is always requested at a fixed width of 200, whatever the
            // screen size.
            ViewModel.GetSalesOfficeImageWidth = () => 200;

            var set = this.CreateBindingSet<OfficeDetailsFragment, OfficeDetailsViewModel>();

            // The placeholder drawable is passed as the converter parameter, so the converter has
            // an image to use alongside the bound path.
            set.Bind(mainOfficeImage)
                .For(v => v.Drawable)
                .To(vm => vm.MainOfficeImagePath)
                .WithConversion<LocalPathToImageConverter>(ContextCompat.GetDrawable(Activity, Resource.Drawable.office_map_placeholder));
            set.Bind(mainOfficeImage)
                .For(l => l.Visibility)
                .To(vm => vm.MainOfficeImageLoaded)
                .WithConversion<BooleanVisibilityInvisibleConverter>();

            set.Bind(salesOfficeImage)
                .For(v => v.Drawable)
                .To(vm => vm.SalesOfficeImagePath)
                .WithConversion<LocalPathToImageConverter>(ContextCompat.GetDrawable(Activity, Resource.Drawable.office_city_placeholder));
            set.Bind(salesOfficeImage)
                .For(l => l.Visibility)
                .To(vm => vm.SalesOfficeImageLoaded)
                .WithConversion<BooleanVisibilityInvisibleConverter>();

            // The four bindings take effect only once Apply runs.
            set.Apply();

            return view;
        }
    }
}
