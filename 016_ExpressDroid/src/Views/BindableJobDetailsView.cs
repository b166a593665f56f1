/*
 * A FrameLayout that shows one job's details by inflating a fixed layout, caching its child views
 * and wiring them to a JobDetailsViewModel through MvvmCross. Init runs from every public
 * constructor and creates the binding context. Assigning Details clears old bindings, stores the
 * view model as the DataContext, then calls Bind. Bind copies most labels once as plain text and
 * binds the parts that change (refresh state, visibility flags, status pill, bottom button, click
 * commands) for live updates. The status colour comes back through the bindable JobStatusColor
 * property, which tints both the pill's text and its rounded border.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Express.Droid.Converters;
using Express.Droid.Helpers;
using Express.Messages;
using Express.ViewModels;
using Express.ViewModels.Search;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.ViewModels;
using Serilog;
using Splat;
using IMvxBindingContext = MvvmCross.Binding.BindingContext.IMvxBindingContext;
using MvvmCross.WeakSubscription;
using Android.Util;

namespace Express.Droid.Views
{
    #region BindableJobDetailsView

    public class BindableJobDetailsView : FrameLayout, IMvxBindingContextOwner, MvvmCross.Views.IMvxView,
        MvvmCross.Base.IMvxDataConsumer
    {
        /// <summary>
        /// Used when the Android runtime wraps an existing Java peer; Init is not called here, so
        /// the cached child views and BindingContext stay null on this path.
        /// </summary>
        protected BindableJobDetailsView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(
            javaReference, transfer)
        {
        }

        public BindableJobDetailsView(Context context) : base(context)
        {
            // Each public constructor ends in Init so the layout and binding context exist before
            // any view model is assigned.
            Init(context);
        }

        public BindableJobDetailsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public BindableJobDetailsView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
            Init(context);
        }

        public BindableJobDetailsView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(
            context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }

        /// <summary>
        /// Child views looked up once in Init from the inflated layout; Bind writes to them
        /// directly, so Bind must run after Init.
        /// </summary>
        private SwipeRefreshLayout _swipeRefreshLayout;
        private ProgressBar _progressBar;
        private TextView _cityTitle;
        private TextView _jobDetailsPill;
        private TextView _jobTitle;
        private TextView _postedDate;
        private TextView _rateOfPayTitle;
        private TextView _rateOfPay;
        private TextView _distanceAwayTitle;
        private TextView _distanceAway;
        private TextView _locationTextSuffix;
        private TextView _shareButton;
        private TextView _saveButton;
        private TextView _removeButton;
        private TextView _jobDescription;
        private BindableWebView _shortDescription;
        private Button _purpleButton;
        private View _shareSaveSerparatorView;
        private View _officeInfoView;
        private View _frameWrapper;
        private TextView _telrorixEmployeeText;
        private ImageView _hopeImageView;
        private TextView _telrorixOfficeTitle;
        private TextView _telrorixOfficeAddress;
        private TextView _telrorixOfficePhoneNumber;
        private TextView _telrorixOfficeEmail;
        private TextView _telrorixOfficeCall;
        private TextView _telrorixOfficeHours;

        /// <summary>
        /// Backing store for DataContext; ViewModel and Details read the view model back from here.
        /// </summary>
        private object _dataContext;

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => _dataContext;
            // The value is stored even when BindingContext is still null, so a later read of
            // ViewModel or Details still finds it.
            set
            {
                _dataContext = value;
                if (BindingContext == null)
                    return;
                BindingContext.DataContext = value;
            }
        }

        /// <summary>
        /// The getter casts ViewModel, so it yields null when nothing is assigned and throws if the
        /// DataContext is some other view model type.
        /// </summary>
        public JobDetailsViewModel Details
        {
            get => (JobDetailsViewModel) ViewModel;
            // Order matters: old bindings are cleared first so the previous view model stops
            // driving the views. ViewModel is set before Bind because Bind reads every value
            // through Details.
            set
            {
                BindingContext?.ClearAllBindings();
                ViewModel = value;
                Bind();
            }
        }

        public virtual IMvxViewModel ViewModel
        {
            // A DataContext that is not an IMvxViewModel reads back as null here.
            get => DataContext as IMvxViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// The cache tag is whatever ToString returns for this view instance.
        /// </summary>
        public virtual string UniqueImmutableCacheTag => ToString();

        private void Init(Context context)
        {
            // The layout is inflated with attachToRoot false and added by AddView at the end of
            // Init, so this view is its only parent.
            var rootView = LayoutInflater.From(context).Inflate(Resource.Layout.view_job_details, this, false);
            _swipeRefreshLayout = rootView.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
            _progressBar = rootView.FindViewById<ProgressBar>(Resource.Id.search_results_progress);
            _cityTitle = rootView.FindViewById<TextView>(Resource.Id.city_text);
            _jobDetailsPill = rootView.FindViewById<TextView>(Resource.Id.status_pill_text);
            _jobTitle = rootView.FindViewById<TextView>(Resource.Id.job_item_title_text);
            _postedDate = rootView.FindViewById<TextView>(Resource.Id.posting_date_text);
            _rateOfPayTitle = rootView.FindViewById<TextView>(Resource.Id.rate_of_pay_title);
            _rateOfPay = rootView.FindViewById<TextView>(Resource.Id.rate_of_pay_text);
            _distanceAwayTitle = rootView.FindViewById<TextView>(Resource.Id.distance_away_title);
            _distanceAway = rootView.FindViewById<TextView>(Resource.Id.distance_away_text);
            _locationTextSuffix = rootView.FindViewById<TextView>(Resource.Id.location_text_suffix);
            _shareButton = rootView.FindViewById<TextView>(Resource.Id.share_text);
            _saveButton = rootView.FindViewById<TextView>(Resource.Id.save_text);
            _removeButton = rootView.FindViewById<TextView>(Resource.Id.remove_text);
            _jobDescription = rootView.FindViewById<TextView>(Resource.Id.job_details_description_text);
            _shortDescription = rootView.FindViewById<BindableWebView>(Resource.Id.short_description);
            _purpleButton = rootView.FindViewById<Button>(Resource.Id.one_click_apply_button);
            _shareSaveSerparatorView = rootView.FindViewById(Resource.Id.share_save_separator_view);
            _officeInfoView = rootView.FindViewById(Resource.Id.telrorix_office_info_layout);
            _frameWrapper = rootView.FindViewById(Resource.Id.telrorix_employee_frame_wrapper);
            _telrorixEmployeeText = rootView.FindViewById<TextView>(Resource.Id.telrorix_employee_text);
            _hopeImageView = rootView.FindViewById<ImageView>(Resource.Id.hope_image_view);
            _telrorixOfficeTitle = rootView.FindViewById<TextView>(Resource.Id.telrorix_office_name);
            _telrorixOfficeAddress = rootView.FindViewById<TextView>(Resource.Id.telrorix_office_address);
            _telrorixOfficePhoneNumber = rootView.FindViewById<TextView>(Resource.Id.telrorix_office_phone_number);
            _telrorixOfficeEmail = rootView.FindViewById<TextView>(Resource.Id.job_details_email_text);
            _telrorixOfficeCall = rootView.FindViewById<TextView>(Resource.Id.telrorix_office_call);
            _telrorixOfficeHours = rootView.FindViewById<TextView>(Resource.Id.telrorix_office_hours);

            // The context passed to the constructor must implement IMvxLayoutInflaterHolder, or
            // this cast throws.
            BindingContext = new MvxAndroidBindingContext(context, (IMvxLayoutInflaterHolder) context);
            AddView(rootView);
        }

        private void Bind()
        {
            // These assignments copy values once. If the view model changes these properties
            // later, the views do not update until Details is assigned again.
            _cityTitle.Text = Details.CityTitle;
            _jobTitle.Text = Details.JobTitle;
            _postedDate.Text = Details.PostedDateTitle;
            _rateOfPayTitle.Text = Details.PayRateTitle;
            _rateOfPay.Text = Details.PayRateValueTitle;
            _distanceAwayTitle.Text = Details.DistanceAwayTitle;
            _distanceAway.Text = Details.DistanceAwayValueTitle;
            _locationTextSuffix.Text = Details.LocationTextSuffix;
            _shareButton.Text = Details.ShareTitle;
            _jobDescription.Text = Details.JobDescriptionTitle;
            _saveButton.Text = Details.SaveTitle;
            _removeButton.Text = Details.RemoveTitle;
            _shortDescription.Text = Details.JobShortDescriptionTitle;
            _telrorixEmployeeText.Text = Details.ExpressEmployeeText;
            _hopeImageView.SetImageDrawable(ConvertImageNameToDrawable(Details.HopeIcon));
            _telrorixOfficeTitle.Text = Details.ExpressOfficeTitle;
            _telrorixOfficeAddress.Text = Details.ExpressOfficeCityAndAddress;
            _telrorixOfficePhoneNumber.Text = Details.ExpressOfficePhoneNumber;
            _telrorixOfficeEmail.Text = Details.EmailTitle;
            _telrorixOfficeCall.Text = Details.CallTitle;
            _telrorixOfficeHours.Text = Details.ExpressOfficeHours;
            // Opening hours take no space at all (Gone, not Invisible) when the view model reports
            // none.
            _telrorixOfficeHours.Visibility = Details.HasOpeningHours ? ViewStates.Visible : ViewStates.Gone;

            var bindingSet = this.CreateBindingSet<BindableJobDetailsView, JobDetailsViewModel>();
            // Two-way state for pull-to-refresh: Refreshing follows PullToRefreshingFlag, and the
            // "Refresh" event below runs PullToRefreshCommand.
            bindingSet.Bind(_swipeRefreshLayout).For(t => t.Refreshing)
                .To(vm => vm.PullToRefreshingFlag);

            bindingSet.Bind(_swipeRefreshLayout).For("Refresh")
                .To(vm => vm.PullToRefreshCommand);

            // BooleanVisibilityConverter turns each bool flag into a visibility state for the
            // bound view.
            bindingSet.Bind(_progressBar).For(t => t.Visibility)
                .To(vm => vm.UpdatingDataFlag)
                .WithConversion(new BooleanVisibilityConverter());

            bindingSet.Bind(_jobDetailsPill).For(t => t.Text)
                .To(vm => vm.JobStatusName);

            // The target is this view's own JobStatusColor property, whose setter applies the
            // colour to the pill; the colour is not bound directly to the TextView.
            bindingSet.Bind(this).For(v => v.JobStatusColor).To(t => t.JobStatusColor);

            bindingSet.Bind(_saveButton).For(v => v.Visibility).To(vm => vm.SaveButtonVisible)
                .WithConversion(new BooleanVisibilityConverter());
            bindingSet.Bind(_removeButton).For(v => v.Visibility).To(vm => vm.RemoveButtonVisible)
                .WithConversion(new BooleanVisibilityConverter());
            bindingSet.Bind(_shareSaveSerparatorView).For(v => v.Visibility).To(vm => vm.ShareButtonSeparatorVisible)
                .WithConversion(new BooleanVisibilityConverter());
            // The employee frame wrapper is driven by the same flag as the share/save separator,
            // so the two show and hide together.
            bindingSet.Bind(_frameWrapper).For(v => v.Visibility).To(vm => vm.ShareButtonSeparatorVisible)
                .WithConversion(new BooleanVisibilityConverter());

            bindingSet.Bind(_officeInfoView).For(v => v.Visibility).To(vm => vm.OfficeInfoVisible)
                .WithConversion(new BooleanVisibilityConverter());
            bindingSet.Bind(_purpleButton).For(v => v.Enabled).To(vm => vm.BottomActionEnabled);
            bindingSet.Bind(_purpleButton).For(v => v.Text).To(vm => vm.BottomActionTitle);

            bindingSet.Bind(_shareButton).For("Click").To(vm => vm.ShareCommand);
            bindingSet.Bind(_saveButton).For("Click").To(vm => vm.SaveCommand);
            bindingSet.Bind(_removeButton).For("Click").To(vm => vm.RemoveCommand);
            bindingSet.Bind(_purpleButton).For("Click").To(vm => vm.BottomActionCommand);
            bindingSet.Bind(_telrorixOfficeAddress).For("Click").To(vm => vm.DirectionsCommand);
            bindingSet.Bind(_telrorixOfficeEmail).For("Click").To(vm => vm.EmailCommand);
            bindingSet.Bind(_telrorixOfficeCall).For("Click").To(vm => vm.CallCommand);

            // Nothing from this binding set takes effect until Apply is called.
            bindingSet.Apply();
        }

        /// <summary>
        /// A bindable target: each new colour sets the pill's text colour and then its border
        /// stroke through SetValueImpl.
        /// </summary>
        public SplatColor JobStatusColor
        {
            get => _jobStatusColor;
            set
            {
                _jobStatusColor = value;
                _jobDetailsPill.SetTextColor(_jobStatusColor.ToColor());
                SetValueImpl(_jobDetailsPill, _jobStatusColor.ToColor());
            }
        }

        /// <summary>
        /// Recolours the stroke of a TextView's GradientDrawable background. It returns without
        /// change when the value is not a Color, the target is not a TextView, or the background is
        /// another drawable type.
        /// </summary>
        protected void SetValueImpl(object target, object value)
        {
            var color = value as Color?;
            var textview = target as TextView;
            if (!color.HasValue || textview == null || !(textview.Background is GradientDrawable))
                return;

            var bgDrawable = (GradientDrawable) textview.Background;
            // One pixel is kept as the stroke width if the dimension lookup below throws.
            var stroke_width = 1;
            try
            {
                stroke_width = Resources.GetDimensionPixelSize(Resource.Dimension.status_label_border);
            }
            catch (System.Exception)
            {
                // The failure is only logged; the method goes on and draws the stroke at the
                // one-pixel default.
                Mvx.IoCProvider.Resolve<ILogger>()
                    .Error(
                        "TextViewBackgroundDrawableColorBinding -- can't find Resource.Dimension.status_label_border -- using FALLBACK_STROKE_WIDTH_VALUE");
            }

            // The colour is rebuilt from its alpha, red, green and blue parts, so any alpha in the
            // status colour carries into the border.
            bgDrawable.SetStroke(stroke_width, Color.Argb(color.Value.A, color.Value.R, color.Value.G,
                color.Value.B));
        }

        /// <summary>
        /// Last value set through JobStatusColor, returned by its getter.
        /// </summary>
        private Splat.SplatColor _jobStatusColor;

        /// <summary>
        /// Looks up a drawable by its resource name in the current top activity's resources and
        /// wraps the decoded bitmap. It depends on an activity being registered as the current top
        /// activity in the MvvmCross container.
        /// </summary>
        private BitmapDrawable ConvertImageNameToDrawable(string value)
        {
            var topActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>();
            return new BitmapDrawable(BitmapFactory.DecodeResource(topActivity.Activity.Resources,
                GetResourceId(value, "drawable", topActivity)));
        }

        /// <summary>
        /// Looks up a resource id by name and type in the activity's package. Any exception is
        /// caught and turned into -1. A name that is simply not found is not an exception:
        /// Android's GetIdentifier returns 0 in that case.
        /// </summary>
        private static int GetResourceId(string variableName, string resourceName,
            IMvxAndroidCurrentTopActivity topActivity)
        {
            try
            {
                return topActivity.Activity.Resources.GetIdentifier(variableName, resourceName,
                    topActivity.Activity.PackageName);
            }
            catch (Exception)
            {
                return -1;
            }
        }
    }

    #endregion
}
