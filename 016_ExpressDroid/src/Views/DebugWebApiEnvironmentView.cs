/*
 * Bottom-sheet dialog presented from the debug screen, with three buttons for choosing the web API
 * environment. Each button looks for a configuration whose Name equals the matching Environment1,
 * Environment2 or Environment3 value. When one exists, the button sets SelectedConfiguration to
 * the entry at position 0, 1 or 2 of Configurations. It then finishes the hosting activity whether
 * or not a selection was made.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Droid.Support.Design;
using System.Linq;

namespace Express.Droid.Views
{
    [Register("express.droid.views.DebugWebApiEnvironmentView")]
    [MvxFragmentPresentation(typeof(DebugViewModel), Resource.Id.container, true)]
    public class DebugWebApiEnvironmentView : MvxBottomSheetDialogFragment<DebugWebApiEnvironmentViewModel>
    {
        /// <summary>
        /// Exposes the base ViewModel again with both getter and setter, so callers get the
        /// concrete view model type.
        /// </summary>
        public new DebugWebApiEnvironmentViewModel ViewModel { get => base.ViewModel; set => base.ViewModel = value; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is thrown away; the layout is inflated with BindingInflate so its
            // bindings are attached to this fragment's binding context.
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.debug_webApi_environment_view, null);
        
            var environmentButton1 = view.FindViewById<Button>(Resource.Id.environment_1);
            var environmentButton2 = view.FindViewById<Button>(Resource.Id.environment_2);
            var environmentButton3 = view.FindViewById<Button>(Resource.Id.environment_3);


            environmentButton1.Click += (e, args) =>
            {
                // When no configuration has that name, the view model is left unchanged and the
                // activity still closes.
                if (ViewModel.Configurations.FirstOrDefault(x => x.Name == ViewModel.Environment1) != null)
                {
                    ViewModel.SelectedConfiguration = ViewModel.Configurations[0];
                }

                // Finish closes the activity that hosts this sheet, not just the sheet itself.
                Activity.Finish();
            };

            environmentButton2.Click += (e, args) =>
            {
                if (ViewModel.Configurations.FirstOrDefault(x => x.Name == ViewModel.Environment2) != null)
                {
                    ViewModel.SelectedConfiguration = ViewModel.Configurations[1];
                }

                Activity.Finish();
            };

            environmentButton3.Click += (e, args) =>
            {
                if (ViewModel.Configurations.FirstOrDefault(x => x.Name == ViewModel.Environment3) != null)
                {
                    ViewModel.SelectedConfiguration = ViewModel.Configurations[2];
                }

                Activity.Finish();
            };

            return view;
        }

    }
}
