/*
 * Fragment for editing job hours that inflates the edit-hours layout through BaseFragment and
 * looks up its recycler view and save button. Clicking the button dismisses the soft keyboard and
 * clears focus. Pressing back runs the view model's cancel command and reports the back press as
 * handled.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Express.Core;
using Express.Droid.Adapters;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.Interfaces;
using Express.ViewModels.MyJobs;
using MvvmCross;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Express.Droid.Views.MyJob;

namespace Express.Droid.Views
{
	[ExpressTabBarMvxModal(false)]
	[Register("express.droid.views.EditHoursView")]
	public class EditHoursView : BaseFragment<EditHoursViewModel>
	{
        private MvxRecyclerView _recyclerView;

        protected override int FragmentId => Resource.Layout.view_myjob_edit_hours;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _recyclerView = view.FindViewById<MvxRecyclerView>(Resource.Id.recyclerview);

            var doneBtn = view.FindViewById<Button>(Resource.Id.save_btn);

            // This handler does no saving itself; it only hides the keyboard and clears focus, so
            // the field being edited loses focus.
            doneBtn.Click += (sender, args) =>
            {
                // hide the keyboard right after clicking "done"
                ((InputMethodManager)this.Activity?.GetSystemService(Context.InputMethodService))?.HideSoftInputFromWindow(doneBtn.WindowToken, 0);
                this.Activity?.CurrentFocus?.ClearFocus();
            };

            return view;
        }
        
        /// <summary>
        /// Returns true even when ViewModel or CancelCommand is null, so the back press counts as
        /// handled here in every case.
        /// </summary>
        public override bool OnBack()
        {
            ViewModel?.CancelCommand?.Execute(null);
            return true;
        }
    }
}
