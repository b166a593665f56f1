/*
 * Modal job search filter with keyword and location fields and a suggestions list, which slide in
 * when the screen opens and out when it closes. Cancel, Done and the back key all play the
 * slide-out first, and the matching view model command runs only when the list's slide-out ends.
 * While a field has focus its hint is cleared and it shows a clear button if it has text. It also
 * asks the view model for suggestions of its kind. The hint comes back when the field loses focus.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using Express.Droid.Presenters;
using Express.ViewModels.Search;
using Java.Lang;

namespace Express.Droid.Fragments
{
    [ExpressTabBarMvxModal(true)]
    public class JobSearchFilterFragment : BaseFragment<JobSearchFilterViewModel>
    {
        private View _view;
        private MvxListView _recyclerView;
        /// <summary>
        /// Loaded once per view creation; the navigation bar and the form container share the top
        /// animations.
        /// </summary>
        private Animation _slideInTopAnimation, _slideInDialogAnimation, _slideOutTopAnimation, _slideOutDialogAnimation;
        private FrameLayout _jobSearchNavigationFrameLayout;
        private LinearLayout _jobSearchLinearLayout;
        private TextView _cancelBtnTextView, _doneBtnTextView;
        private EditText _editTextKeywords, _editTextLocation;
        private Button _clearKeywordsButton, _clearLocationButton;
        private string _keywordsHint, _locationHint;
        /// <summary>
        /// Handler currently attached to the list's slide-out animation, kept so it can be detached
        /// before a new one is set.
        /// </summary>
        private EventHandler<Animation.AnimationEndEventArgs> _slideOutEndHandler;

        protected override int FragmentId => Resource.Layout.fragment_job_search_filter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Order matters: animations and controls must be loaded before events attach and
            // ShowAnimation starts. SetHints also captures the layout's hints before a focus
            // change can blank them.
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            InitAnimations();
            InitControls();
            InitEvents();
            SetHints();
            ShowAnimation();
            return _view;
        }

        private void SetHints()
        {
            // Saved so the hint can be put back when the field loses focus.
            _keywordsHint = _editTextKeywords.Hint;
            _locationHint = _editTextLocation.Hint;
        }

        /// <summary>
        /// The command runs only after the slide-out ends, so the screen closes after it has
        /// animated away. Each call replaces the handler on the shared animation.
        /// </summary>
        private void ApplyFilter(object sender, EventArgs e)
        {
            // The previous handler is removed, so only the last chosen command runs at the
            // end of the animation.
            SetSlideOutEndHandler((sndr, args) =>
            {
                // Passes this fragment as the command parameter.
                ViewModel.ApplyFilterCommand.Execute(this);
            });
            HideAnimation();
        }

        private void SetSlideOutEndHandler(EventHandler<Animation.AnimationEndEventArgs> handler)
        {
            // Null before the first Cancel or Done.
            if (_slideOutEndHandler != null)
            {
                _slideOutDialogAnimation.AnimationEnd -= _slideOutEndHandler;
            }
            _slideOutEndHandler = handler;
            _slideOutDialogAnimation.AnimationEnd += _slideOutEndHandler;
        }

        private void CancelFilter(object sender, EventArgs e)
        {
            SetSlideOutEndHandler((sndr, args) =>
            {
                ViewModel.CancelCommand.Execute();
            });
            HideAnimation();
        }

        private void ShowAnimation()
        {
            // The list uses the dialog animation, while the navigation bar and form share one top
            // animation instance.
            _recyclerView.StartAnimation(_slideInDialogAnimation);
            _jobSearchNavigationFrameLayout.StartAnimation(_slideInTopAnimation);
            _jobSearchLinearLayout.StartAnimation(_slideInTopAnimation);
        }

        private void HideAnimation()
        {
            MvxTabsViewPresenter.HideKeyboard();
            _recyclerView.StartAnimation(_slideOutDialogAnimation);
            _jobSearchNavigationFrameLayout.StartAnimation(_slideOutTopAnimation);
            _jobSearchLinearLayout.StartAnimation(_slideOutTopAnimation);
        }

        private void InitEvents()
        {
            _cancelBtnTextView.Click += CancelFilter;
            _doneBtnTextView.Click += ApplyFilter;
            _editTextKeywords.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    _editTextKeywords.Hint = "";
                    _clearKeywordsButton.Visibility = _editTextKeywords.Text == "" ? ViewStates.Gone : ViewStates.Visible;
                    _clearKeywordsButton.Click += ClearKeywordsButtonOnClick();
                    // The option tells the command which field is being edited.
                    ViewModel.ProvideSuggestionsCommand.Execute(JobSearchFilterOption.Keywords);
                }
                else
                {
                    _editTextKeywords.Hint = _keywordsHint;
                    _clearKeywordsButton.Visibility = ViewStates.Gone;
                    _clearKeywordsButton.Click -= (ClearKeywordsButtonOnClick());
                }
            };

            _editTextLocation.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    _editTextLocation.Hint = "";
                    // Location follows the same focus pattern as keywords, with suggestions
                    // requested for the Location option.
                    _clearLocationButton.Visibility = _editTextLocation.Text == "" ? ViewStates.Gone : ViewStates.Visible;
                    _clearLocationButton.Click += ClearLocationButtonOnClick();
                    ViewModel.ProvideSuggestionsCommand.Execute(JobSearchFilterOption.Location);
                }
                else
                {
                    _editTextLocation.Hint = _locationHint;
                    _clearLocationButton.Visibility = ViewStates.Gone;
                    _clearLocationButton.Click -= (ClearLocationButtonOnClick());

                }
            };
            _editTextKeywords.EditorAction += (sender, args) =>
            {
                // Only the Done action is marked handled; other IME actions keep their default
                // behaviour.
                args.Handled = args.ActionId is ImeAction.Done;
                if (args.ActionId is ImeAction.Done)
                {
                    // Here the filter applies straight away, without the slide-out animation or
                    // the end handler used by the Done button.
                    ViewModel.ApplyFilterCommand.Execute();
                }
            };
            _editTextLocation.EditorAction += (sender, args) =>
            {
                args.Handled = args.ActionId is ImeAction.Done;
                if (args.ActionId is ImeAction.Done)
                {
                    ViewModel.ApplyFilterCommand.Execute();
                }
            };

            _editTextLocation.AfterTextChanged += (sender, args) =>
            {
                // Emptying the field hides the clear button even without focus; new text shows it
                // only while the field is focused.
                if (_editTextLocation.Text == "")
                {
                    _clearLocationButton.Visibility = ViewStates.Gone;
                }
                else if (_editTextLocation.HasFocus)
                {
                    _clearLocationButton.Visibility = ViewStates.Visible;
                }
            };

            _editTextKeywords.AfterTextChanged += (sender, args) =>
            {
                if (_editTextKeywords.HasFocus)
                {
                    // Unlike the location field, an empty keyword field hides the button only
                    // while focused.
                    _clearKeywordsButton.Visibility = _editTextKeywords.Text.Equals("") ? ViewStates.Gone : ViewStates.Visible;
                }
                // The cursor moves to the end after every change, including programmatic ones such
                // as the clear button setting empty text.
                _editTextKeywords.SetSelection(_editTextKeywords.Text.Length);
            };
        }

        private EventHandler ClearKeywordsButtonOnClick()
        {
            // Returns a new handler that empties the keyword field; the empty text raises
            // AfterTextChanged, which then updates the clear button.
            return new EventHandler((e, clickArgs) =>
            {
                _editTextKeywords.Text = "";
            });
        }

        private EventHandler ClearLocationButtonOnClick()
        {
            return new EventHandler((e, clickArgs) =>
            {
                _editTextLocation.Text = "";
            });
        }

        public override bool OnBack()
        {
            // Back behaves like Cancel, animating out first, and is always reported as consumed.
            CancelFilter(null, null);
            return true;
        }

        private void InitAnimations()
        {

            _slideInTopAnimation = AnimationUtils.LoadAnimation(_view.Context, Resource.Animation.filter_form_slide_in_top_animation);
            _slideInDialogAnimation = AnimationUtils.LoadAnimation(_view.Context, Resource.Animation.filter_form_slide_in_dialog_animation);
            _slideOutTopAnimation = AnimationUtils.LoadAnimation(_view.Context, Resource.Animation.filter_form_slide_out_top_animation);
            _slideOutDialogAnimation = AnimationUtils.LoadAnimation(_view.Context, Resource.Animation.filter_form_slide_out_dialog_animation);
        }

        private void InitControls()
        {
            _clearKeywordsButton = _view.FindViewById<Button>(Resource.Id.btn_clear_keywords);
            _clearLocationButton = _view.FindViewById<Button>(Resource.Id.btn_clear_location);
            _recyclerView = _view.FindViewById<MvxListView>(Resource.Id.listview_sites);
            // A gray drawable replaces the list's default selector.
            _recyclerView.Selector = new ColorDrawable(Color.Gray);
            _editTextKeywords = _view.FindViewById<EditText>(Resource.Id.editText_keywords);
            _editTextLocation = _view.FindViewById<EditText>(Resource.Id.editText_location);
            _jobSearchNavigationFrameLayout = _view.FindViewById<FrameLayout>(Resource.Id.job_search_navigation);
            _jobSearchLinearLayout = _view.FindViewById<LinearLayout>(Resource.Id.search_form_container);
            _cancelBtnTextView = _view.FindViewById<TextView>(Resource.Id.btn_cancel);
            _doneBtnTextView = _view.FindViewById<TextView>(Resource.Id.btn_done);
        }
    }
}
