/*
 * A support-library fragment shows one person's health overview: a list header with avatar and
 * name, a list of their latest measurements, and, for the signed-in user only, a footer of up to
 * twelve not-yet-measured types whose labels open device screens. A view model is built in
 * OnCreateView for the id in Hid, which is kept across recreation through the saved-state bundle.
 * While the fragment is resumed it listens to the model's change event and asks the model to sync.
 * Each event refills the list shared with the adapter on the UI thread, turning a BMI reading into
 * extra rows, then refreshes the footer and the adapter. OnPause drops the listener and OnDestroy
 * disposes the model.
 */
namespace galratro.droid
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Android.Content;
    using Android.App;
    using Android.Widget;
    using Android.OS;
    using Android.Views;

    
    using galratro.application;
    using galratro.domain;
    
    using Android.Support.V4.App;

    public class HealthOverviewStatusViewFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Created once in OnCreateView and kept when the view is rebuilt, because the fragment
        /// instance outlives its view.
        /// </summary>
        private HealthOverviewStatusViewModel model;
        private HealthOverviewListAdapter adapter;
        private AppCore core;
        private TextView txtTargetTitle;
        private TextView txtNonSet;
        private TextView txtCaseSurvey;
        private ListView lvValues;
        private View view;
        private View lvHeaderView;
        private View lvFooterView;
        private ImageView imgAvatar;
        /// <summary>
        /// Cached lookups for the current footer view; null until setFooterView first runs for that
        /// footer.
        /// </summary>
        Holder footerViewHolder;
        
        /// <summary>
        /// The same list instance is given to the adapter, so it is cleared and refilled in place.
        /// OnCreateView makes a new one for each view.
        /// </summary>
        private IList<MeasureValue> _measureValues;
        private IList<string> _notMeasureValues;

        /// <summary>
        /// Must be set before OnCreateView first builds the model, since the model reads it only
        /// then.
        /// </summary>
        public string Hid { get; set; }

        public HealthOverviewStatusViewFragment()
        {
            core = ApplicationCore.instance;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Only a recreated fragment gets a bundle; a new fragment keeps the Hid its creator
            // assigned.
            if (savedInstanceState != null)
            {
                Hid = savedInstanceState.GetString("hid");
            }

            base.OnCreate(savedInstanceState);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            // Written here so OnCreate can restore it when the fragment is recreated.
            outState.PutString("hid", Hid);
            base.OnSaveInstanceState(outState);
        }

        private string noMeasureValueList = "";
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Fresh lists for each view, because the adapter built below is new and holds this
            // list.
            _measureValues = new List<MeasureValue>();
            _notMeasureValues = new List<String>();
            
            // Reused when the view comes back from the back stack, so Hid is read only at first
            // creation.
            if (model == null)
            {
                model = new HealthOverviewStatusViewModel( ApplicationCore.instance, Hid );
            }
            
            view = inflater.Inflate(Resource.Layout.HealthOverViewStatusController, container, false);
            lvValues = view.FindViewById<ListView>(Resource.Id.lvValues);

            lvHeaderView = Activity.LayoutInflater.Inflate(Resource.Layout.HealthOverViewStatusControllerHeader, lvValues, false);
            imgAvatar = lvHeaderView.FindViewById<ImageView>(Resource.Id.imgAvatar);
            imgAvatar.SetScaleType(ImageView.ScaleType.CenterCrop);
            txtTargetTitle = lvHeaderView.FindViewById<TextView>(Resource.Id.txtTargetTitle);
            // The signed-in user sees their nickname and others see their name; loadNickName may
            // later replace it with the overview's nickname.
            txtTargetTitle.Text = model.IsCurrentUser ? model.Owner.Profile["nickname"] : model.Owner.Profile["name"];
            
            // The header takes list position 0, which shifts every measurement row down by one.
            lvValues.AddHeaderView(lvHeaderView);
            loadAvatar();
            
            adapter = new HealthOverviewListAdapter(this.Activity,_measureValues,model,ApplicationCore.instance );
            lvValues.Adapter = adapter;
            lvValues.ItemClick += (s, e) => {
                // Footer taps are ignored here; the footer's labels handle their own clicks.
                if (e.View == lvFooterView)
                    return;

                // Position 0 is the header, so position n maps to adapter item n-1; for example
                // position 3 opens the history for adapter[2].
                if (e.Position > 0)
                {
                    galratro.domain.MeasureValue data = adapter[e.Position - 1];
                    Intent intent = new Intent(Context, UIHelper.findHistoryActivity(data));
                    intent.PutExtra("hid", model.Owner.Hid);
                    // The model's not-measured list is passed, not the local copy kept for the
                    // footer.
                    intent.PutStringArrayListExtra("noMeasureValueList", model.NotMeasureValues);
                    
                    // ReorderToFront brings an existing instance of the history screen forward
                    // instead of stacking another one.
                    intent.SetFlags(ActivityFlags.ReorderToFront);
                    StartActivity(intent);
                }

            };
            
            lvFooterView = Activity.LayoutInflater.Inflate(Resource.Layout.HealthOverViewStatusControllerFooter, lvValues, false);
            // A view made again (back from the back stack) has a new footer, whose labels
            // setFooterView must look up again.
            footerViewHolder = null;

            // Other people's overviews get no footer at all, and setFooterView is never called for
            // them.
            if(model.IsCurrentUser)
            {
                lvValues.AddFooterView(lvFooterView);
            }
            
            return view;
        }
        
        public override void OnResume()
        {
            base.OnResume();

            // The handler is attached before syncOverview is called, so it is in place while the
            // sync runs.
            model.initialize();
            model.MeasureValuesChanged += OnMeasureValuesChanged;
            model.syncOverview();
        }
        
        public override void OnPause()
        {
            base.OnPause();

            // Pairs with OnResume: each resume adds the handler once and each pause removes it, so
            // it is never attached twice.
            model.release();
            model.MeasureValuesChanged -= OnMeasureValuesChanged;
        }
        
        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The model outlives the view, so it is let go only when the fragment itself goes.
            model?.Dispose();
        }
        
        /// <summary>
        /// Holds the footer's looked-up views. SetEventHandler must run after all twelve labels are
        /// assigned, because it builds lstLblOverView from them, and lstLblOverView stays null
        /// until then.
        /// </summary>
        private class Holder
        {
            public LinearLayout linearContent { get; set; }
            public TextView txtNerverMeasure { get; set; }
            public TextView labOverView01 { get; set; }
            public TextView labOverView02 { get; set; }
            public TextView labOverView03 { get; set; }
            public TextView labOverView04 { get; set; }
            public TextView labOverView05 { get; set; }
            public TextView labOverView06 { get; set; }
            public TextView labOverView07 { get; set; }
            public TextView labOverView08 { get; set; }
            public TextView labOverView09 { get; set; }
            public TextView labOverView10 { get; set; }
            public TextView labOverView11 { get; set; }
            public TextView labOverView12 { get; set; }
            public LinearLayout llLine1 { get; set; }
            public LinearLayout llLine2 { get; set; }
            public LinearLayout llLine3 { get; set; }
            public View viewSplit1 { get; set; }
            public View viewSplit2 { get; set; }

            public List<TextView> lstLblOverView { get; set; }

            public void SetEventHandler(EventHandler handler)
            {
                // List order sets slot order: index 0 is labOverView01 and index 11 is
                // labOverView12.
                lstLblOverView = new List<TextView>() {
                    labOverView01, labOverView02, labOverView03, labOverView04,
                    labOverView05, labOverView06, labOverView07, labOverView08,
                    labOverView09, labOverView10, labOverView11, labOverView12
                };

                lstLblOverView.ForEach(v =>
                {
                    v.Click += handler;
                });
            }
        }
        
        private void setFooterView(IList<string> lstNullValues)
        {
            // The label views are looked up and the click handlers attached only once per footer
            // view. Running this again would add the handler a second time to each label and open
            // the screen twice per tap.
            if (footerViewHolder == null)
            {
                footerViewHolder = new Holder();
                footerViewHolder.linearContent = lvFooterView.FindViewById<LinearLayout>(Resource.Id.linearContent);
                footerViewHolder.txtNerverMeasure = lvFooterView.FindViewById<TextView>(Resource.Id.txtNerverMeasure);
                // The caption is set once per footer, since this block runs only when the holder
                // is new.
                footerViewHolder.txtNerverMeasure.Text = core.lang("NOT_MEASURE");
                footerViewHolder.labOverView01 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView01);
                footerViewHolder.labOverView02 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView02);
                footerViewHolder.labOverView03 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView03);
                footerViewHolder.labOverView04 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView04);
                footerViewHolder.labOverView05 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView05);
                footerViewHolder.labOverView06 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView06);
                footerViewHolder.labOverView07 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView07);
                footerViewHolder.labOverView08 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView08);
                footerViewHolder.labOverView09 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView09);
                footerViewHolder.labOverView10 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView10);
                footerViewHolder.labOverView11 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView11);
                footerViewHolder.labOverView12 = lvFooterView.FindViewById<TextView>(Resource.Id.labOverView12);
                footerViewHolder.llLine1 = lvFooterView.FindViewById<LinearLayout>(Resource.Id.llLine1);
                footerViewHolder.llLine2 = lvFooterView.FindViewById<LinearLayout>(Resource.Id.llLine2);
                footerViewHolder.llLine3 = lvFooterView.FindViewById<LinearLayout>(Resource.Id.llLine3);
                footerViewHolder.viewSplit1 = lvFooterView.FindViewById<View>(Resource.Id.viewSplit1);
                footerViewHolder.viewSplit2 = lvFooterView.FindViewById<View>(Resource.Id.viewSplit2);

                footerViewHolder.SetEventHandler(OnNotMeasureClick);
                
            }
            
            // Every label is emptied first, so a slot past a list that has shrunk keeps no type.
            footerViewHolder.lstLblOverView.ForEach(v => { v.Text = string.Empty; v.Tag = null; v.SetCompoundDrawables(null, null, null, null); });
            foreach(string val in lstNullValues)
            {
                // Each type is placed in the label at its own index in the list, so the list order
                // sets the footer order. A repeated type would give IndexOf its first position and
                // write over that label again.
                TextView lblOverView = footerViewHolder.lstLblOverView[lstNullValues.IndexOf(val)];
                // setLabel fills the label at once here, because RunOnUiThread runs immediately
                // when called on the UI thread, and this method is reached from a UI-thread
                // callback.
                setLabel(lblOverView, core.lang(val), getNotMeasureIcon(val));
                // The type string stored in Tag is what OnNotMeasureClick reads to choose a
                // screen.
                lblOverView.Tag = (Java.Lang.Object)val;
            }

            // An empty list hides both the content and the whole footer view.
            footerViewHolder.linearContent.Visibility = (lstNullValues.Count().Equals(0)) ? ViewStates.Gone : ViewStates.Visible;
            lvFooterView.Visibility = (lstNullValues.Count().Equals(0)) ? ViewStates.Gone : ViewStates.Visible;

            // Rows appear at the counts 1, 5 and 9. For example, with 5 types llLine1, llLine2 and
            // viewSplit1 show, while llLine3 and viewSplit2 stay hidden.
            footerViewHolder.llLine1.Visibility = lstNullValues.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
            footerViewHolder.llLine2.Visibility = lstNullValues.Count > 4 ? ViewStates.Visible : ViewStates.Gone;
            footerViewHolder.llLine3.Visibility = lstNullValues.Count > 8 ? ViewStates.Visible : ViewStates.Gone;
            footerViewHolder.viewSplit1.Visibility = lstNullValues.Count > 4 ? ViewStates.Visible : ViewStates.Gone;
            footerViewHolder.viewSplit2.Visibility = lstNullValues.Count > 8 ? ViewStates.Visible : ViewStates.Gone;
        }
        
        /// <summary>
        /// Step count pairs with a sports device, and every other type pairs with a measuring
        /// device. An unknown tag, or none (an empty slot), opens nothing.
        /// </summary>
        void OnNotMeasureClick(object sender, EventArgs e)
        {
            // Slots that setFooterView cleared have a null Tag, so tag is null and no case
            // matches.
            var tag = ((TextView)sender).Tag?.ToString();

            switch (tag)
            {
                case "BLOOD_SUGAR":
                case "BLOOD_PRESSURE":
                case "PULSE":
                case "BODY_FAT":
                case "BODY_TEMPERATURE":
                case "BMI":
                case "OFF_FAT":
                case "BMR":
                case "MUSCLE_RATIO":
                    Activity.StartActivity(typeof(MeasureDevicesActivity));
                    break;
                case "STEP":
                    Activity.StartActivity(typeof(SportDevicesActivity));
                    break;
            }
        }

        /// <summary>
        /// Maps a not-measured type to its gray icon; any unknown type returns 0.
        /// </summary>
        private int getNotMeasureIcon(String type)
        {
            switch (type)
            {
                case "BLOOD_SUGAR":
                    return Resource.Drawable.icon_my_data_sugar_gray;

                case "BLOOD_PRESSURE":
                    return Resource.Drawable.icon_my_data_blood_gray;

                case "PULSE":
                    return Resource.Drawable.icon_my_data_rate_gray;

                case "STEP":
                    return Resource.Drawable.icon_my_data_step_gray;

                case "BMI":
                    return Resource.Drawable.icon_my_data_bmi_gray;

                case "BODY_FAT":
                    return Resource.Drawable.icon_my_data_fat_gray;

                case "BODY_TEMPERATURE":
                    return Resource.Drawable.icon_my_data_temp_gray;

                case "OFF_FAT":
                    return Resource.Drawable.icon_my_data_offfat_gray;

                case "BMR":
                    return Resource.Drawable.icon_my_data_bmr_gray;

                case "MUSCLE_RATIO":
                    return Resource.Drawable.icon_my_data_muscle_gray;

                default:
                    return 0;
            }
        }
        
        /// <summary>
        /// The icon is placed above the text, since it is the second argument. Bounds are set from
        /// the drawable's minimum size because SetCompoundDrawables does not size the drawable
        /// itself.
        /// </summary>
        void setLabel(TextView lblOverView, string text, int resource)
        {
            Activity.RunOnUiThread(() => {
                var img = Resources.GetDrawable(resource);
                img.SetBounds(0, 0, img.MinimumWidth, img.MinimumHeight);
                //set text
                lblOverView.Text = text;
                //set image from resource to label
                lblOverView.SetCompoundDrawables(null, img, null, null);
            });
        }
        
        private void loadAvatar()
        {
            // Loads the avatar into the header image in the background; this runs at view creation
            // and again on every change event.
            ImageDownloader image = new ImageDownloader(imgAvatar);
            image.Execute(new String[] { model.Owner.AvatarURL });
        }

        private void loadNickName() 
        {
            // Without an overview, or with an empty nickname, the title keeps the text set in
            // OnCreateView.
            if (model.Owner.Overview == null)
                return;

            if (!string.IsNullOrEmpty(model.Owner.Overview.nickname))
                txtTargetTitle.Text = model.Owner.Overview.nickname;
        }

        void OnMeasureValuesChanged(object sender, EventArgs e)
        {
            // All list and view changes go through RunOnUiThread, so they happen on the UI thread
            // whichever thread raised the event.
            Activity.RunOnUiThread(() => {
                loadAvatar();
                loadNickName();
                
                // Cleared rather than replaced because the adapter holds these exact list
                // instances.
                _measureValues.Clear();
                _notMeasureValues.Clear();

                foreach(MeasureValue measureValue in model.MeasureValues)
                {
                    _measureValues.Add(measureValue);

                    // One BMI reading becomes four rows: the BMI, then off fat, BMR and muscle
                    // ratio, each with the BMI's date_time. For example, a model holding a pulse
                    // and a BMI reading gives five rows.
                    if (measureValue is BMI)
                    {
                        BMI bmi = (BMI)measureValue;
                        _measureValues.Add(new OffFat() { offFat = bmi.offFat, date_time = bmi.date_time });
                        _measureValues.Add(new BMR() { bmr = bmi.bmr, date_time = bmi.date_time });
                        _measureValues.Add(new MuscleRatio() { muscle_ratio = bmi.muscleRatio, date_time = bmi.date_time });
                    }
                }
                
                foreach(string NotMeasure in model.NotMeasureValues)
                {
                    _notMeasureValues.Add(NotMeasure);
                }
                
                // The footer is updated for the signed-in user only. When the list becomes empty,
                // setFooterView hides it.
                if(model.IsCurrentUser)
                {
                    setFooterView(_notMeasureValues);
                }
                
                // Called after the refill so the list redraws from the new contents.
                adapter.NotifyDataSetChanged();
            });

        }
    }
}
