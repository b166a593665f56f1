/*
 * Shows one user's health dashboard page. It picks one of six layouts from the model's target
 * disease and its IsSelf flag, and inflates that layout into the fragment. OnResume subscribes to
 * the owner's OverviewUpdated event and the model's HealthRecommendationUpdate event, then calls
 * RefreshView, which asks the model to sync data and fetch a recommendation. Those events return
 * on the UI thread and call updateView and updateRecommendation. updateView rebuilds the layout
 * when the target disease changes, then fills the main-value and sub-value text views by
 * measurement type. Taps open a history activity for the tapped measurement type, unless the
 * parent HomeViewPageFragment reports IsLoading. OnPause removes both subscriptions and releases
 * the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using Exception = System.Exception;
using Fragment = Android.Support.V4.App.Fragment;
using Object = Java.Lang.Object;
using View = Android.Views.View;

namespace galratro.droid{
   /// <summary>
   /// Also serves as a click and touch listener. OnClick and OnTouch both pick the history activity
   /// from CurrentLayout, the same way openMeasureValueActivity does when it gets no type.
   /// </summary>
   public class HomeContainerFragment : Fragment, View.IOnClickListener, View.IOnTouchListener {
      /// <summary>
      /// Set from ApplicationCore.instance in the constructor. Every localized string and every
      /// condition check and colour in this class comes from it.
      /// </summary>
      private AppCore core;
      private View view;
      /// <summary>
      /// Root of the layout inflated by createView. Each FindViewById lookup, including those in
      /// MainTextViewList and SubTextViewList, searches this view, so those lookups follow
      /// whichever layout was inflated last.
      /// </summary>
      private View subview;
      private View footerview;

      private ImageView imgMainIcon;
      private ImageView imgSlash;
      private Button btnRecommendation;
      private ListView lvMeasuredValue;

      private HomeOverviewViewModel model;

      private RelativeLayout linInfoLayout;

      private BGHumanoidWaterLevelView bgHumanoidWaterLevelView;
      private BPHumanoidConditionView bpHumanoidConditionView;
      private WeightHumanoidGradientView weightHumanoidGradientView;

      private BPCircleWaterLevelView bpCircleWaterLevelView;
      private BGCircleWaterLevelView bgCircleWaterLevelView;
      private WeightCircleWaterLevelView weightCircleWaterLevelView;

      /// <summary>
      /// User id passed to model.getUser in OnCreateView and RefreshView. If that lookup returns
      /// null, the last Owner found is kept instead.
      /// </summary>
      public string Hid { get; set; }
      public int Count { get; set; }
      public int Position { get; set; }

      /// <summary>
      /// Builds a new list on each access by searching subview. Index 0 is the main value and index
      /// 1 the time line; index 2, the second value, exists only in the pregnant self layout. Any
      /// layout other than the three self layouts returns null, so callers must only index this
      /// inside self layouts.
      /// </summary>
      private List<TextView> MainTextViewList {
         get {
            switch (CurrentLayout) {
               case Resource.Layout.uidashboardpregnantself:
                  List<TextView> pregnantSelfViewList = new List<TextView>();
                  pregnantSelfViewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_pregnant_self_main_value_module_main_value));
                  pregnantSelfViewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_common_main_value_module_main_time));
                  pregnantSelfViewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_pregnant_self_main_value_module_second_value));
                  return pregnantSelfViewList;
               case Resource.Layout.uidashboardcommonself:
                  List<TextView> commonSelfViewList = new List<TextView>();
                  commonSelfViewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_common_main_value_module_main_value));
                  commonSelfViewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_common_main_value_module_main_time));
                  return commonSelfViewList;
               case Resource.Layout.uidashboardweightself:
                  List<TextView> weightSelfViewList = new List<TextView>();
                  weightSelfViewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_common_main_value_module_main_value));
                  weightSelfViewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_common_main_value_module_main_time));
                  return weightSelfViewList;

               default:
                  return null;
            }
         }
      }

      /// <summary>
      /// Returns six views as two slots of three: main, top and bottom for slot one, then the same
      /// for slot two. SubTextViewHandler reaches a slot through index, index + 1 and index + 2,
      /// with index 0 or 3. Self layouts return null.
      /// </summary>
      private List<TextView> SubTextViewList {
         get {
            switch (CurrentLayout) {
               case Resource.Layout.uidashboardpregnantbkj:
               case Resource.Layout.uidashboardcommonbkj:
               case Resource.Layout.uidashboardweightbkj:
                  List<TextView> viewList = new List<TextView>();
                  viewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value1_main));
                  viewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value1_top));
                  viewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value1_bottom));
                  viewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value2_main));
                  viewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value2_top));
                  viewList.Add(subview.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value2_bottom));
                  return viewList;
               default:
                  return null;
            }
         }
      }

      /// <summary>
      /// Recomputed on every access from the model, so it follows TargetDisease once a sync changes
      /// it. BloodPressure and Pregnant share the pregnant layouts. For example, BloodSugar with
      /// IsSelf false gives uidashboardcommonbkj. Any other disease gives -1, which matches no case
      /// in the switches of this class.
      /// </summary>
      public int CurrentLayout {
         get {
            var target = model.TargetDisease;
            switch (target) {
               case UserTargetdisease.BloodPressure:
               case UserTargetdisease.Pregnant:
                  return model.IsSelf ? Resource.Layout.uidashboardpregnantself : Resource.Layout.uidashboardpregnantbkj;
               case UserTargetdisease.BloodSugar:
                  return model.IsSelf ? Resource.Layout.uidashboardcommonself : Resource.Layout.uidashboardcommonbkj;
               case UserTargetdisease.BMI:
                  return model.IsSelf ? Resource.Layout.uidashboardweightself : Resource.Layout.uidashboardweightbkj;
               default:
                  return -1;
            }
         }
      }

      /// <summary>
      /// Only this class sets it, from model.Owner when the lookup by Hid succeeds. When a later
      /// lookup fails, its previous value is copied back into the model.
      /// </summary>
      public User Owner { get; private set; }

      public bool isIntergroundLoaded = false;
      /// <summary>
      /// Both are raised with null event args. ShowLoading fires at the start of each RefreshView,
      /// and HideLoading fires after each redraw triggered by OverviewUpdated.
      /// </summary>
      public EventHandler ShowLoading;
      public EventHandler HideLoading;

      /// <summary>
      /// One model is created per fragment instance and bound to the shared core. OnPause releases
      /// it, and RefreshView initializes it again.
      /// </summary>
      public HomeContainerFragment() {
         core = ApplicationCore.instance;
         model = new HomeOverviewViewModel(core);
      }

      /// <summary>
      /// Detaches the handlers subscribed in OnResume so that the owner and the model don't call
      /// back into a paused fragment, then releases the model.
      /// </summary>
      public override void OnPause() {
         base.OnPause();
         Owner?.OverviewUpdated -= updateOverView;
         model.HealthRecommendationUpdate -= updateRecommendation;
         // Must stay after the two unsubscriptions. The next OnResume re-initializes the model
         // through RefreshView.
         model.release();
      }

      /// <summary>
      /// Runs on the UI thread because the event may be raised elsewhere. The button reads
      /// "Loading..." while Recommendation is null. For BMI it shows a fixed localized string;
      /// otherwise it shows the recommendation body. The arrow appears only when a link exists, and
      /// for BMI it is cleared again afterwards, so BMI never shows the arrow.
      /// </summary>
      private void updateRecommendation(object sender, EventArgs e) {
         Activity.RunOnUiThread(() => {
            var lang = model.Recommendation == null ? "Loading..." : model.TargetDisease == UserTargetdisease.BMI ? core.lang("HEALTH_RECOMMENDATION_WEIGHT") : model.Recommendation.body;
            btnRecommendation.Text = lang;
            if (model.Recommendation != null && !string.IsNullOrEmpty(model.Recommendation.link)) {
               // Resources needs the fragment to be attached, so a detached fragment stops here,
               // after the text is already set.
               if (!IsAdded) {
                  return;
               }
               // API 21 and later load the drawable through ResourcesCompat with no theme. Older
               // versions use the single-argument Resources.GetDrawable.
               if ((int)Build.VERSION.SdkInt >= 21) {
                  btnRecommendation.SetCompoundDrawablesWithIntrinsicBounds(null, null,
                     ResourcesCompat.GetDrawable(Resources, Resource.Drawable.right_arrow_green, null), null);
               } else {
                  btnRecommendation.SetCompoundDrawablesWithIntrinsicBounds(null, null,
                     Resources.GetDrawable(Resource.Drawable.right_arrow_green), null);
               }
            }

            if (model.TargetDisease == UserTargetdisease.BMI) {
               btnRecommendation.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
            }
         });
      }

      /// <summary>
      /// Raised by the owner's OverviewUpdated event. The IsAdded check comes first because
      /// Activity is not reachable once the fragment is detached. HideLoading closes the
      /// ShowLoading raised in RefreshView.
      /// </summary>
      void updateOverView(object sender, EventArgs e) {
         if (!IsAdded) {
            return;
         }

         Activity.RunOnUiThread(() => {
            updateView();
            HideLoading?.Invoke(this, null);
         });
      }

      /// <summary>
      /// The owner must be resolved before createView, because createView returns null without an
      /// owner and CurrentLayout reads the model. OnCreateView runs on the UI thread, so
      /// RunOnUiThread inside createView runs its action at once, and subview is set by the time it
      /// is returned here.
      /// </summary>
      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
         model.Owner = model.getUser(Hid);
         if (model.Owner == null) {
            model.Owner = Owner;
         } else {
            Owner = model.Owner;
         }

         return createView();

      }

      /// <summary>
      /// Subscribes before RefreshView so the results of this refresh reach the handlers. These
      /// subscriptions mirror the ones OnPause removes.
      /// </summary>
      public override void OnResume() {
         base.OnResume();
         if (model.Owner != null) {
            model.Owner.OverviewUpdated += updateOverView;
         }
         model.HealthRecommendationUpdate += updateRecommendation;
         RefreshView();

      }

      /// <summary>
      /// Resolves the owner again, then starts a refresh: loading indicator, model initialize,
      /// overview sync and recommendation request. Results return through OverviewUpdated and
      /// HealthRecommendationUpdate, not through this method.
      /// </summary>
      public void RefreshView() {
         model.Owner = model.getUser(Hid);
         if (model.Owner == null) {
            model.Owner = Owner;
         } else {
            Owner = model.Owner;
         }

         ShowLoading?.Invoke(this, null);
         model.initialize();
         model.syncOverView();
         model.RecommendationUpdate();
      }

      public override void OnStart() {
         base.OnStart();
      }

      /// <summary>
      /// On the first call, View is still null, and the returned subview becomes the fragment's
      /// root view. On later calls from updateView, View is that first layout: its children are
      /// removed and the newly inflated layout is added as its only child.
      /// </summary>
      private View createView() {
         /**
          * 1. Checking if this Fragment is created within a person who doesn't have his/her owner data
          * 2. Create layout by different target disease
          */
         if (Owner == null) return null;

         if (View != null) {
            ((ViewGroup)View).RemoveAllViews();
         }

         Activity.RunOnUiThread(() => {
            subview = Activity.LayoutInflater.Inflate(CurrentLayout, null);
            if (View != null) {
               ((ViewGroup)View).AddView(subview);
            }

            // Waterview setting
            bgHumanoidWaterLevelView = subview.FindViewById<BGHumanoidWaterLevelView>(Resource.Id.humanoid_circle_water);
            if (bgHumanoidWaterLevelView != null) {
               bgHumanoidWaterLevelView.Owner = Owner;
            }

            bpHumanoidConditionView = subview.FindViewById<BPHumanoidConditionView>(Resource.Id.humanoid_condition_view);

            bgCircleWaterLevelView = subview.FindViewById<BGCircleWaterLevelView>(Resource.Id.bloodsugar_circle_water);
            if (bgCircleWaterLevelView != null) {
              
               bgCircleWaterLevelView.Owner = Owner;
               // Circle views open the history activity with no type, so openMeasureValueActivity
               // picks one from CurrentLayout and disables subview.
               bgCircleWaterLevelView.Clicked += (sender, e) => {
                  openMeasureValueActivity((View)sender);   
               };
            }

            bpCircleWaterLevelView = subview.FindViewById<BPCircleWaterLevelView>(Resource.Id.bloodpressure_circle_water);
            if (bpCircleWaterLevelView != null) {
               
               bpCircleWaterLevelView.Owner = Owner;
               bpCircleWaterLevelView.Clicked += (sender, e) => {
                  openMeasureValueActivity((View)sender); 
               };
            }

            weightHumanoidGradientView = subview.FindViewById<WeightHumanoidGradientView>(Resource.Id.weight_humanoid_view);
            if (weightHumanoidGradientView != null) {
               weightHumanoidGradientView.Owner = Owner;
            }

            weightCircleWaterLevelView = subview.FindViewById<WeightCircleWaterLevelView>(Resource.Id.weight_circle_water);
            if (weightCircleWaterLevelView != null) {
               weightCircleWaterLevelView.Owner = Owner;
               weightCircleWaterLevelView.Clicked += (sender, e) => {
                  openMeasureValueActivity((View)sender);    
               };
            }

            btnRecommendation = subview.FindViewById<Button>(Resource.Id.btnRecommendation);
            // Same text rule as updateRecommendation, applied at inflate time so the new button
            // does not stay blank until the next recommendation event.
            var recommendLang = model.Recommendation == null ? "Loading..." : model.TargetDisease == UserTargetdisease.BMI ? core.lang("HEALTH_RECOMMENDATION_WEIGHT") : model.Recommendation.body;
            btnRecommendation.Text = recommendLang;
            if (model.Recommendation != null && !string.IsNullOrEmpty(model.Recommendation.link)) {
               btnRecommendation.SetCompoundDrawablesWithIntrinsicBounds(null, null,
                  Resources.GetDrawable(Resource.Drawable.right_arrow_green), null);
            }

            if (model.TargetDisease == UserTargetdisease.BMI) {
               btnRecommendation.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
            }

            imgMainIcon = subview.FindViewById<ImageView>(Resource.Id.location_img_main);
            imgSlash = subview.FindViewById<ImageView>(Resource.Id.location_img_slash);

            // Self layouts keep their info layout and measured-value list for updateView. Layouts
            // with the bkj suffix reset both sub slots to NOT_MEASURED with no icon until
            // updateView fills them. Every layout inflates a new button, so the Click subscription
            // is not stacked on one button.
            switch (CurrentLayout) {
               case Resource.Layout.uidashboardpregnantself:
               case Resource.Layout.uidashboardcommonself:
               case Resource.Layout.uidashboardweightself:
                  linInfoLayout = subview.FindViewById<RelativeLayout>(Resource.Id.lin_info);
                  lvMeasuredValue = subview.FindViewById<ListView>(Resource.Id.dashboard_pregnant_lvMeasuredValue);
                  btnRecommendation.Click += OnRecommendationClick;
                  break;
               case Resource.Layout.uidashboardpregnantbkj:
               case Resource.Layout.uidashboardcommonbkj:
               case Resource.Layout.uidashboardweightbkj:
                  btnRecommendation.Click += OnRecommendationClick;
                  // Indexes 0 and 3 are the main value view of slot one and slot two.
                  SubTextViewList[0].Text = core.lang("NOT_MEASURED");
                  SubTextViewList[0].SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                  SubTextViewList[3].Text = core.lang("NOT_MEASURED");
                  SubTextViewList[3].SetCompoundDrawablesWithIntrinsicBounds(0, 0, 0, 0);
                  break;
            }
         });
         return subview;
      }

      /// <summary>
      /// BMI recommendations have no link action. For other diseases, the link opens only when a
      /// recommendation has loaded.
      /// </summary>
      private void OnRecommendationClick(object sender, EventArgs e) {
         if (model.TargetDisease == UserTargetdisease.BMI) {
            return;
         }

         var helper = new AndroidLinkHelper(Context);
         if (model.Recommendation != null) {
            helper.open(model.Recommendation.link);
         }
      }

      private void destoryView() {
         if (subview != null) {
            subview.Dispose();
            subview = null;
         }
      }

      /// <summary>
      /// Takes the same first two sorted values that updateView gives the list adapter, so
      /// e.Position maps to the tapped row. Opens the history activity for that row's measurement
      /// type.
      /// </summary>
      private void LvMeasuredValue_ItemClick(object sender, AdapterView.ItemClickEventArgs e) {
         var measureList = model.MeasureValuesWithSort.GetRange(0, 2);
         openMeasureValueActivity(View, UIHelper.findHistoryActivity(measureList[e.Position].type));
      }

      /// <summary>
      /// Starts at -1, which no disease uses, so the first updateView always rebuilds the layout.
      /// For example, the first sync with BloodSugar rebuilds and records BloodSugar. A later sync
      /// with BloodSugar skips the rebuild, and a switch to BMI rebuilds again.
      /// </summary>
      private UserTargetdisease TargetDiseaseRecord = (UserTargetdisease)(-1);
      private void updateView() {
         if (!IsAdded) {
            return;
         }

         // 如果主frame更換首位，重建header
         if (TargetDiseaseRecord != model.TargetDisease) {
            createView();
            TargetDiseaseRecord = model.TargetDisease;
         }

         // The first element drives the large main display. MeasureValuesWithSort drives the
         // smaller entries. First() needs the sequence to be non-empty.
         var measuredList = model.MeasureValuesWithSequence;

         switch (CurrentLayout) {
            case Resource.Layout.uidashboardpregnantself:
            case Resource.Layout.uidashboardcommonself:
            case Resource.Layout.uidashboardweightself:
               // Only the humanoid view found in the current layout is updated, and Invalidate
               // redraws it with the new value.
               if (bgHumanoidWaterLevelView != null) {
                  bgHumanoidWaterLevelView.Value = measuredList.First().value;
                  bgHumanoidWaterLevelView.Invalidate();
               }
               if (bpHumanoidConditionView != null) {
                  bpHumanoidConditionView.Value = measuredList.First().value;
                  bpHumanoidConditionView.Invalidate();
               }
               if(weightHumanoidGradientView != null)
               {
                  weightHumanoidGradientView.Value = measuredList.First().value;
                  weightHumanoidGradientView.Invalidate();
               }
               MainTextViewHandler(measuredList.First());
               // GetRange(0, 2) needs at least two sorted values. The adapter binds each row
               // through OnItemViewBinding.
               var measureList = model.MeasureValuesWithSort.GetRange(0, 2);
               lvMeasuredValue.Adapter = new MeasureValueListAdapter<MeasureValueWithType>(this.Activity, measureList,
                  Resource.Layout.dashboard_pregnant_self_middle_item, OnItemViewBinding);
               break;
            case Resource.Layout.uidashboardpregnantbkj:
            case Resource.Layout.uidashboardcommonbkj:
            case Resource.Layout.uidashboardweightbkj:
               if (bpCircleWaterLevelView != null) {
                  bpCircleWaterLevelView.Value = measuredList.First().value;
                  bpCircleWaterLevelView.Invalidate();
               }

               if (bgCircleWaterLevelView != null) {
                  bgCircleWaterLevelView.Value = measuredList.First().value;
                  bgCircleWaterLevelView.Invalidate();

               }

               if (weightCircleWaterLevelView != null) {
                  weightCircleWaterLevelView.Value = measuredList.First().value;
                  weightCircleWaterLevelView.Invalidate();
               }
               // Slash images are looked up on each update. Index 0 belongs to slot one and index
               // 1 to slot two, matching index / 3 in SubTextViewHandler.
               var imgSlashList = new List<ImageView> {
                  subview.FindViewById<ImageView>(Resource.Id.dashboard_module_sub_value1_img_slash),
                  subview.FindViewById<ImageView>(Resource.Id.dashboard_module_sub_value2_img_slash)
               };
               // Slot i starts at text view i * 3. For example, i = 1 gives views 3, 4 and 5 and
               // slash image 3 / 3 = 1, showing the second sorted value.
               for (var i = 0; i < 2; i++) {
                  SubTextViewHandler(SubTextViewList, imgSlashList, model.MeasureValuesWithSort[i], i * 3);
               }
               break;
         }
      }

      /// <summary>
      /// Does nothing while the parent HomeViewPageFragment is loading, and needs this fragment to
      /// be hosted in one. With no type, the activity is chosen from CurrentLayout and subview is
      /// disabled against repeat taps. Callers that pass a type skip that step. The owner's Hid
      /// goes along as the "hid" extra, and ReorderToFront brings an already running instance
      /// forward.
      /// </summary>
      private void openMeasureValueActivity(View v, Type type = null) {
         if (!((HomeViewPageFragment)ParentFragment).IsLoading) {
            if (type == null) {
               var currentLayout = CurrentLayout;
               if (currentLayout == Resource.Layout.uidashboardpregnantself || currentLayout == Resource.Layout.uidashboardpregnantbkj) {
                  type = UIHelper.findHistoryActivity(typeof(BloodPressure));
               } else if (currentLayout == Resource.Layout.uidashboardcommonbkj || currentLayout == Resource.Layout.uidashboardcommonself) {
                  type = UIHelper.findHistoryActivity(typeof(BloodSugar));
               } else if (currentLayout == Resource.Layout.uidashboardweightself || currentLayout == Resource.Layout.uidashboardweightbkj) {
                  type = UIHelper.findHistoryActivity(typeof(BMI));
               }

               this.subview.Clickable = false;
               this.subview.Focusable = false;
               this.subview.Enabled = false;
            }

            
            var intent = new Intent(v.Context, type);
            intent.PutExtra("hid", Owner.Hid);

            intent.SetFlags(ActivityFlags.ReorderToFront);
            v.Context.StartActivity(intent);
         }
      }

      /// <summary>
      /// Fills the self layouts' main views. Defaults are set first, then the action registered for
      /// the value's measurement type overrides colours, icon and name. Only BloodPressure,
      /// BloodSugar and BMI are registered, so any other type fails at the dictionary lookup.
      /// </summary>
      private void MainTextViewHandler(MeasureValueWithType valueWithType) {
         var type = valueWithType.type;
         var value = valueWithType.value;

         int icon = 0;

         string firstValueString = string.Empty,
            secondValueString = string.Empty,
            dateString = string.Empty,
            valueName = string.Empty;

         var firstColor = "#00a499";
         var secondColor = "#00a499";

         Dictionary<Type, Action> actionDict = new Dictionary<Type, Action>();
         // Shows the second value and the slash only for a measured blood pressure. values[0]
         // takes the colour from colorSYSforHome and values[1] the colour from colorDIAforHome.
         // Only the pregnant self layout has MainTextViewList[2], which is the layout that blood
         // pressure maps to.
         actionDict.Add(typeof(BloodPressure), () => {
            
            if (value != null)
            {
               
               if (value.IsUnmeasured)
               {
                  setSeconValueVisable(false);
               }
               else
               {
                  setSeconValueVisable();

                  firstColor =
                     core.colorSYSforHome((BloodPressure)value);
                  secondColor =
                     core.colorDIAforHome((BloodPressure)value);
               }
            }
            else
            {
               setSeconValueVisable(false);
            }

            secondValueString = value != null ? $"{value.values[1]}" : "--";
            valueName = core.lang("BLOOD_PRESSURE_VALUE");
            MainTextViewList[2].Text = secondValueString;
            MainTextViewList[2].SetTextColor(Color.ParseColor(secondColor));

            MainTextViewList[2].SetOnClickListener(new LinkMeasureListener((v, t) => openMeasureValueActivity(v, t), MainTextViewList[2], valueWithType.type));
         });

         // An unmeasured value gets its own icon. A measured one takes the icon and colour of
         // core.check's condition, which must be one of the four keys. Its time-slot label is
         // placed directly in front of the BLOOD_SUGAR_VALUE text, with no separator.
         actionDict.Add(typeof(BloodSugar), () => {
            var bs_condition_icon = new Dictionary<Enum, int> {
               {BloodSugarCondition.Lower, Resource.Drawable.bloodsugar_dashboard_4L},
               {BloodSugarCondition.Normal, Resource.Drawable.bloodsugar_dashboard_4H},
               {BloodSugarCondition.WarnHigher, Resource.Drawable.bloodsugar_dashboard_5H},
               {BloodSugarCondition.Higher, Resource.Drawable.bloodsugar_dashboard_5M},
            };
            if (value != null) {
               if (value.IsUnmeasured) {
                  icon = Resource.Drawable.bloodsugar_dashboard_weizhi;
               } else {
                  var bs_condition = core.check((BloodSugar)value, Owner);
                  firstColor =
                     core.colorforHome(bs_condition);
                  icon = bs_condition_icon[bs_condition];
                  valueName += core.lang(((BloodSugar)value).timeSlot);
               }
            }
            valueName += core.lang("BLOOD_SUGAR_VALUE");
            imgMainIcon.Visibility = ViewStates.Visible;
            imgMainIcon.SetImageResource(icon);
         });

         // The icon defaults to the normal head, so a null or unmeasured BMI still shows one. Only
         // a measured value changes the icon and colour.
         actionDict.Add(typeof(BMI), () => {
            var bmi_condition_icon = new Dictionary<Enum, int> {
               {BMICondition.Slim, Resource.Drawable.weight_dashboard_head_2L},
               {BMICondition.Normal, Resource.Drawable.weight_dashboard_head_1},
               {BMICondition.OverWeight, Resource.Drawable.weight_dashboard_head_2H},
               {BMICondition.Fat, Resource.Drawable.weight_dashboard_head_3},
            };

            icon = Resource.Drawable.weight_dashboard_head_1;

            if (value != null && !value.IsUnmeasured) {
               var bmi_condition = core.check((BMI)value);
               firstColor =
                  core.colorforHome(bmi_condition);
               icon = bmi_condition_icon[bmi_condition];
            }

            imgMainIcon.Visibility = ViewStates.Visible;
            imgMainIcon.SetImageResource(icon);

            valueName = core.lang("BMI");
         });

         // A null value shows "--" and an unmeasured one shows NOT_MEASURED. Otherwise values[0]
         // is rounded to one decimal, so 23.46 shows as 23.5.
         if (value != null) {
            firstValueString = value.IsUnmeasured ? core.lang("NOT_MEASURED") : $"{Math.Round(value.values[0], 1).ToString()}";
         } else {
            firstValueString = "--";
         }

         // Month and day as two digits each, separated by a slash. A null value leaves the date
         // empty.
         dateString = value != null ? value.local_date_time.ToString("MM/dd") : string.Empty;

         // Runs after the defaults and before any text is assigned, because the action writes
         // firstColor, secondColor, icon and valueName, which the lines below read.
         actionDict[type]();

         var timeString = $"{dateString} {valueName}";
         MainTextViewList[0].Text = firstValueString;
         MainTextViewList[0].SetTextColor(Color.ParseColor(firstColor));

         // The listener ignores the view it receives and opens the history activity for this
         // value's type, using the view captured here.
         MainTextViewList[0].SetOnClickListener(new LinkMeasureListener((v, t) => openMeasureValueActivity(v, t), MainTextViewList[0], valueWithType.type));
         
         MainTextViewList[1].Visibility = ViewStates.Visible;
         MainTextViewList[1].Text = timeString;

         MainTextViewList[1].SetOnClickListener(new LinkMeasureListener((v, t) => openMeasureValueActivity(v, t), MainTextViewList[1], valueWithType.type));

      }

      /// <summary>
      /// Hides or shows the slash and the second value together. The default argument shows both.
      /// It needs imgSlash and the pregnant self layout's third main view.
      /// </summary>
      private void setSeconValueVisable(bool isVisable = true) {
         imgSlash.Visibility = isVisable ? ViewStates.Visible : ViewStates.Gone;
         MainTextViewList[2].Visibility = isVisable ? ViewStates.Visible : ViewStates.Gone;
      }

      /// <summary>
      /// Fills one three-view slot beginning at index. index shows the value with the condition
      /// icon on its left, index + 1 shows only blood pressure's second value, and index + 2 shows
      /// the date and name. updateView calls it with index 0 or 3, and OnItemViewBinding calls it
      /// with 0 on a single-slot list.
      /// </summary>
      private void SubTextViewHandler(List<TextView> textViewList, List<ImageView> SubImgSlashViewList, MeasureValueWithType valueWithType, int index = 0) {
         var type = valueWithType.type;
         var value = valueWithType.value;

         int icon = 0;
         string valueString = string.Empty,
            dateString = string.Empty,
            valueName = string.Empty;
         string colorString = "#4dbc00";

         var defaultColor = "#4dbc00";
         var notMeasure = "--";

         // init imgSlash
         SubImgSlashViewList[(index / 3)].Visibility = ViewStates.Gone;

         Dictionary<Type, Action> actionDict = new Dictionary<Type, Action>();
         actionDict.Add(typeof(BloodPressure), () => {
            // A null value counts as Normal, so the icon lookup always finds a key. The second
            // value view is hidden when there is no value.
            var bp_condition = value == null ? BloodPressureCondition.Normal : core.check((BloodPressure)value);
            var bp_condition_icon = new Dictionary<Enum, int> {
               {BloodPressureCondition.Heavy, Resource.Drawable.bloodpressure_h},
               {BloodPressureCondition.Normal, Resource.Drawable.bloodpressure_n},
               {BloodPressureCondition.Low, Resource.Drawable.bloodpressure_l},
               {BloodPressureCondition.VeryLow, Resource.Drawable.bloodpressure_ll},
            };
            icon = bp_condition_icon[bp_condition];
            valueString = value != null ? $"{value.values[0]}" : notMeasure;
            textViewList[index + 1].Text = value != null ? $"{value.values[1]}" : notMeasure;
            textViewList[index + 1].Visibility = value != null ? ViewStates.Visible : ViewStates.Gone;

            var valueColor = value != null ? core.colorDIAforHome((BloodPressure)value) : defaultColor;

            textViewList[index + 1].SetTextColor(Color.ParseColor(valueColor));

            if (value != null) {
               SubImgSlashViewList[(index / 3)].Visibility = ViewStates.Visible;
            }

            colorString = value != null
               ? core.colorSYSforHome((BloodPressure)value)
               : defaultColor;
            valueName = core.lang("BLOOD_PRESSURE_VALUE");
         });

         actionDict.Add(typeof(BloodSugar), () => {
            var bs_condition_icon = new Dictionary<Enum, int> {
               {BloodSugarCondition.Lower, Resource.Drawable.bloodsugar_dashboard_4L},
               {BloodSugarCondition.Normal, Resource.Drawable.bloodsugar_dashboard_4H},
               {BloodSugarCondition.WarnHigher, Resource.Drawable.bloodsugar_dashboard_5H},
               {BloodSugarCondition.Higher, Resource.Drawable.bloodsugar_dashboard_5M},
            };
            var bs_condition = value == null ? BloodSugarCondition.Normal : core.check((BloodSugar)value, Owner);
            icon = bs_condition_icon[bs_condition];
            if (value != null) {
               valueName += core.lang(((BloodSugar)value).timeSlot);
            }
            // As in MainTextViewHandler, the time-slot label comes first and the name follows with
            // no separator.
            colorString = value != null ? core.colorforHome((BloodSugar)value, Owner) : defaultColor;
            valueName += core.lang("BLOOD_SUGAR");
         });

         actionDict.Add(typeof(Pulse), () => {
            var p_condition = value == null ? PulseCondition.Normal : core.check((Pulse)value);
            var p_condition_icon = new Dictionary<Enum, int> {
               {PulseCondition.Fast, Resource.Drawable.pulse_fast},
               {PulseCondition.Normal, Resource.Drawable.pulse_normal},
               {PulseCondition.Slow, Resource.Drawable.pulse_low},
            };
            icon = p_condition_icon[p_condition];
            colorString = value != null ? core.colorforHome((Pulse)value) : defaultColor;
            valueName = core.lang("PULSE_VALUE");
         });

         // Steps have no condition check. The icon and colour are fixed.
         actionDict.Add(typeof(Step), () => {
            icon = Resource.Drawable.pulse_walk;
            colorString = defaultColor;
            valueName = core.lang("STEP");
         });

         // F1 gives one decimal place, so 22 shows as "22.0" rather than the "22" set by the
         // default below.
         actionDict.Add(typeof(BMI), () => {
            var bmi_condition = value == null ? BMICondition.Normal : core.check((BMI)value);
            var bmi_condition_icon = new Dictionary<Enum, int> {
               {BMICondition.Slim, Resource.Drawable.weight_dashboard_head_2L},
               {BMICondition.Normal, Resource.Drawable.weight_dashboard_head_1},
               {BMICondition.OverWeight, Resource.Drawable.weight_dashboard_head_2H},
               {BMICondition.Fat, Resource.Drawable.weight_dashboard_head_3},
            };

            icon = bmi_condition_icon[bmi_condition];
            valueString = value != null ? string.Format("{0:F1}", value.values[0]) : "--";
            colorString = value != null ? core.colorforHome((BMI)value) : defaultColor;
            valueName = core.lang("BMI_VALUE");
         });

         // The condition is fixed at Normal, so the icon is always the normal head. Only the
         // colour depends on the value.
         actionDict.Add(typeof(BodyFat), () => {
            var bodyfat_condition = BodyFatCondition.Normal;
            var bmi_condition_icon = new Dictionary<Enum, int> {
               {BodyFatCondition.Fat, Resource.Drawable.weight_dashboard_head_2H},
               {BodyFatCondition.Normal, Resource.Drawable.weight_dashboard_head_1},
            };

            icon = bmi_condition_icon[bodyfat_condition];
            valueString = value != null ? string.Format("{0:F1}", value.values[0]) : "--";
            colorString = value != null ? core.colorforHome((BodyFat)value, Owner) : defaultColor;
            valueName = core.lang("BODY_FAT");
         });

         // The icon comes from core.check with the owner. Null values fall back to Normal.
         actionDict.Add(typeof(Weight), () => {
            var weight_condition = value == null ? WeightCondition.Normal : core.check((Weight)value, Owner);
            var weight_condition_icon = new Dictionary<Enum, int> {
               {WeightCondition.Slim, Resource.Drawable.weight_dashboard_wei_2L},
               {WeightCondition.Normal, Resource.Drawable.weight_dashboard_wei_1},
               {WeightCondition.Fat, Resource.Drawable.weight_dashboard_wei_2H},
               {WeightCondition.OverWeight, Resource.Drawable.weight_dashboard_wei_3},
            };
            icon = weight_condition_icon[weight_condition];
            valueString = value != null ? string.Format("{0:F1}", value.values[0]) : "--";
            colorString = value != null ? core.colorforHome((Weight)value, Owner) : defaultColor;
            valueName = core.lang("WEIGHT_VALUE");
         });

         // The default text is set before the action runs, so the F1 formatting for BMI, BodyFat
         // and Weight replaces it. Pulse, Step and BloodSugar keep this raw values[0].
         valueString = value != null ? $"{value.values[0]}" : "--";
         dateString = value != null ? value.local_date_time.ToString("MM/dd") : string.Empty;
         actionDict[type]();

         // Applied after the action, so an unmeasured value shows NOT_MEASURED even when the
         // action formatted a number.
         if (value != null && value.IsUnmeasured) {
            valueString = core.lang("NOT_MEASURED");
         }
         var timeString = $"{dateString} {valueName}";

         textViewList[index].Text = valueString;
         textViewList[index].SetTextColor(Color.ParseColor(colorString));
         textViewList[index].SetCompoundDrawablesWithIntrinsicBounds(icon, 0, 0, 0);

         // These listeners carry the fragment's root View. openMeasureValueActivity uses only its
         // Context, so which view is passed makes no difference to the result.
         textViewList[index].SetOnClickListener(new LinkMeasureListener((v, t) => openMeasureValueActivity(v, t), View, valueWithType.type));
         
         textViewList[index + 2].Visibility = ViewStates.Visible;
         // Trim removes the leading space left by an empty date, so a null value shows just the
         // name.
         textViewList[index + 2].Text = timeString.Trim();

         textViewList[index + 2].SetOnClickListener(new LinkMeasureListener((v, t) => openMeasureValueActivity(v, t), View, valueWithType.type));

      }

      /// <summary>
      /// Binds one list row in the self layouts. The row uses the slot-one ids and has a single
      /// slash image, so index 0 and index / 3 = 0 both fit.
      /// </summary>
      private void OnItemViewBinding(View _view, object _value, int position) {
         var viewList = new List<TextView> {
            _view.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value1_main),
            _view.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value1_top),
            _view.FindViewById<TextView>(Resource.Id.dashboard_module_sub_value1_bottom)
         };
         var imgSlashList = new List<ImageView> {
            _view.FindViewById<ImageView>(Resource.Id.dashboard_module_sub_value1_img_slash),
         };

         SubTextViewHandler(viewList, imgSlashList, (MeasureValueWithType)_value);
      }

      /// <summary>
      /// Chooses the activity type itself and disables subview before calling
      /// openMeasureValueActivity, so that method takes the branch with a known type.
      /// </summary>
      public void OnClick(View v) {
         if (!((HomeViewPageFragment)ParentFragment).IsLoading) {
            Type intentType = null;
            var currentLayout = CurrentLayout;
            if (currentLayout == Resource.Layout.uidashboardpregnantself || currentLayout == Resource.Layout.uidashboardpregnantbkj) {
               intentType = UIHelper.findHistoryActivity(typeof(BloodPressure));
            } else if (currentLayout == Resource.Layout.uidashboardcommonbkj || currentLayout == Resource.Layout.uidashboardcommonself) {
               intentType = UIHelper.findHistoryActivity(typeof(BloodSugar));
            } else if (currentLayout == Resource.Layout.uidashboardweightself || currentLayout == Resource.Layout.uidashboardweightbkj) {
               intentType = UIHelper.findHistoryActivity(typeof(BMI));
            }

            this.subview.Clickable = false;
            this.subview.Focusable = false;
            this.subview.Enabled = false;

            openMeasureValueActivity(v, intentType);
         }
      }

      /// <summary>
      /// Subclasses Java.Lang.Object so it can go to the Java-side SetOnClickListener. On click it
      /// maps the stored measurement type to its history activity and calls the action with the
      /// stored view. A null type does nothing.
      /// </summary>
      private class LinkMeasureListener : Object, View.IOnClickListener
      {
         private View _view;
         private Action<View, Type> _action;
         private Type _type;
         public LinkMeasureListener(Action<View, Type> action, View view, Type type)
         {
            _type = type;
            _action = action;
            _view = view;
         }

         public void OnClick(View v)
         {
            if(_type != null)
               _action(_view, UIHelper.findHistoryActivity(_type));
         }
      }

      /// <summary>
      /// Hit-tests the touch against a circle defined by the target circle view's size and
      /// position. The arguments are half its height, half its width, half its height plus its Y
      /// position, and the touch coordinates. It returns true in every case, so the touch is
      /// consumed whether or not it lands in the circle.
      /// </summary>
      public bool OnTouch(View v, MotionEvent e) {
         var density = Resources.DisplayMetrics.Density;
         var targetView = getTargetView();

         var targetWidth = targetView.Width;
         var targetHeight = targetView.Height;

         var targetX = targetView.GetX();
         var targetY = targetView.GetY();

         var isTouch = model.PointIsWithinCircle(targetHeight / 2, targetWidth / 2, targetHeight / 2 + targetY, e.GetX(), e.GetY());

         if (!((HomeViewPageFragment)ParentFragment).IsLoading && isTouch) {
            Type intentType = null;
            var currentLayout = CurrentLayout;
            if (currentLayout == Resource.Layout.uidashboardpregnantself || currentLayout == Resource.Layout.uidashboardpregnantbkj) {
               intentType = UIHelper.findHistoryActivity(typeof(BloodPressure));
            } else if (currentLayout == Resource.Layout.uidashboardcommonbkj || currentLayout == Resource.Layout.uidashboardcommonself) {
               intentType = UIHelper.findHistoryActivity(typeof(BloodSugar));
            } else if (currentLayout == Resource.Layout.uidashboardweightself || currentLayout == Resource.Layout.uidashboardweightbkj) {
               intentType = UIHelper.findHistoryActivity(typeof(BMI));
            }

            this.subview.Clickable = false;
            this.subview.Focusable = false;
            this.subview.Enabled = false;

            openMeasureValueActivity(v, intentType);

         }

         return true;
      }

      /// <summary>
      /// Prefers the weight circle, then the blood pressure circle, and falls back to the blood
      /// sugar circle without a null check.
      /// </summary>
      private RelativeLayout getTargetView() {
         RelativeLayout targetView;
         if (weightCircleWaterLevelView != null)
            targetView = weightCircleWaterLevelView;
         else if (bpCircleWaterLevelView != null)
            targetView = bpCircleWaterLevelView;
         else
            targetView = bgCircleWaterLevelView;

         return targetView;
      }
   }
}
