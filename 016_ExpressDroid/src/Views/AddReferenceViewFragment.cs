/*
 * Hosts the add-reference form in the tab bar for AddReferenceViewModel. OnCreateView makes the
 * availabilityList recycler visible, wires the scroll view touch and the save button, and binds
 * the Enabled state of the company name and position title inputs to IsNotPersonal. As a result,
 * those two inputs can be edited only while the view model reports a non-personal reference. Save
 * calls RegisterMessenger on the scroll view and then runs SaveCommand. The focus list and the
 * clickable setup are handed to the base FocusableFragment.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using Express.Droid.CustomControls;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile;
using MvvmCross.Droid.Support.V7.RecyclerView;
using Color = Android.Graphics.Color;

namespace Express.Droid.Views
{
    [Register("express.droid.views.AddReferenceViewFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class AddReferenceViewFragment : FocusableFragment<AddReferenceViewModel>
    {
        protected override int FragmentId => Resource.Layout.add_reference_view;
        
        private View _saveButton;

        private InvalidatingScrollView _scrollView;

        /// <summary>
        /// These hold the inner edit texts, not their holders, so that the bindings below switch
        /// the input itself on and off.
        /// </summary>
        private View _companyNameLabel;
        private View _positionTitleLabel;
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            
            // The list is made visible in code whatever visibility the layout gives it.
            view.FindViewById<MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerView>(Resource.Id.availabilityList).Visibility = ViewStates.Visible;
           
            _saveButton = view.FindViewById(Resource.Id.save);
            _scrollView = view.FindViewById<InvalidatingScrollView>(Resource.Id.scrollView);

            _scrollView.TouchAction = () => FocusController.ClearFocusHideKeyboard();
            
            _saveButton.Click += SaveButtonOnClick;

            // Each holder contains a child with id editText, and that child is what gets enabled
            // or disabled.
            _companyNameLabel = view.FindViewById(Resource.Id.companyNameHolder).FindViewById(Resource.Id.editText);
            _positionTitleLabel = view.FindViewById(Resource.Id.positionTitleHolder).FindViewById(Resource.Id.editText);

            // When IsNotPersonal is false, both inputs are disabled together.
            this.CreateBindingSet<AddReferenceViewFragment, AddReferenceViewModel>()
                .Bind(_companyNameLabel)
                .For(nl => nl.Enabled)
                .To(vm => vm.IsNotPersonal)
                .Bind(_positionTitleLabel)
                .For(pt => pt.Enabled)
                .To(vm => vm.IsNotPersonal)
                .Apply();
                
            return view;
        }

        public override List<View> GetFocusableViews(View view)
        {
            // Focus order follows the form. referenceTypeList is added directly because it is a
            // list, not a holder with an inner editText.
            return new List<View>()
            {
                view.FindViewById(Resource.Id.nameHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.referenceTypeList),
                view.FindViewById(Resource.Id.companyNameHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.positionTitleHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.departmentHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.relationshipHolder).FindViewById(Resource.Id.editText),
                view.FindViewById(Resource.Id.mobilePhoneHolder).FindViewById(Resource.Id.editText),
            };
        }

        public override void InitializeClickableViews(View view, List<View> views)
        {
            // The reference type list is the only clickable view; it gets a position update on
            // click and a focus-change listener.
            AddUpdateCurrentPositionOnClick(Resource.Id.referenceTypeList);
            AddFocusChangeListenerToClickableView(Resource.Id.referenceTypeList);
        }

        private void SaveButtonOnClick(object sender, EventArgs e)
        {
            // RegisterMessenger is called before SaveCommand, the same order the other form
            // fragments use.
            _scrollView.RegisterMessenger();
            ViewModel.SaveCommand.Execute(this);
        }
    }
}
