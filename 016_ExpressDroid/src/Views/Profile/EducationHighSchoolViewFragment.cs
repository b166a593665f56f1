/*
 * Shows the high school graduate choice as three selectable buttons. Their selected state follows
 * the view model's HighSchoolState through a binding to this fragment's own property. The property
 * only works in one direction: its getter always returns Undefined, and its setter marks the
 * button that matches the value, or none.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.ViewModels;
using Express.ViewModels.Profile.Education;
using MvvmCross.Base;
using MvvmCross.Binding.BindingContext;

namespace Express.Droid.Views.Profile
{
    [Register("express.droid.views.profile.EducationHighSchoolViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class EducationHighSchoolViewFragment : BaseFragment<EducationHighSchoolViewModel>
    {
        /// <summary>
        /// Assigned in OnCreateView before the binding is applied; the setter touches all three
        /// buttons, so they must be found first.
        /// </summary>
        private TextView BtnYes;
        private TextView BtnNo;
        private TextView BtnGED;

        public HighSchoolGraducateTypes HighSchoolState
        {
            get => HighSchoolGraducateTypes.Undefined;
            set => SelectButtonForState(value);//Loads initial value to the state when it bound.
        }
        
        protected override int FragmentId => Resource.Layout.fragment_education_high_school;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            BtnYes = view.FindViewById<TextView>(Resource.Id.btnHighSchoolYes);
            BtnNo = view.FindViewById<TextView>(Resource.Id.btnHighSchoolNo);
            BtnGED = view.FindViewById<TextView>(Resource.Id.btnHighSchoolGED);
                     
            var set = this.CreateBindingSet<EducationHighSchoolViewFragment, EducationHighSchoolViewModel>();
            // Apply pushes the current view model value into the setter straight away, which is
            // why the buttons are looked up above.
            set.Bind(this).For(t => t.HighSchoolState).To(vm => vm.HighSchoolState);
            set.Apply();

            return view;
        }

        private void DeselectAllButtonsExcept(TextView toSelect = null)
        {
            foreach (TextView button in new TextView[] {BtnYes, BtnNo, BtnGED })
            {
                button.Selected = false;
            }

            // Called without an argument, it leaves every button unselected.
            if (toSelect != null)
            {
                toSelect.Selected = true;
            }
        }

        private void SelectButtonForState(HighSchoolGraducateTypes state)
        {
            switch (state)
            {
                case HighSchoolGraducateTypes.Yes:
                    DeselectAllButtonsExcept(BtnYes);
                    break;
                case HighSchoolGraducateTypes.No:
                    DeselectAllButtonsExcept(BtnNo);
                    break;
                case HighSchoolGraducateTypes.GED:
                    DeselectAllButtonsExcept(BtnGED);
                    break;
                // Undefined, and any value not listed above, clears all three buttons.
                default:
                    DeselectAllButtonsExcept();
                    break;
            }
        }
        
    }
}
