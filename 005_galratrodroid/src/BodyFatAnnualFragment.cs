/*
 * Shows body-fat measurements for a yearly period as a line chart, with fat and weight change
 * summaries, using a history view model taken from the host activity. OnAttach fetches the model.
 * OnCreateView binds the widgets, subscribes to DataUpdated and sets the model to a yearly period
 * before the first render. OnDataUpdated copies the model's values into source on a "reload"
 * update and redraws through updateView. The arrow buttons and horizontal flings on the root view
 * move the model to the next or previous period, and OnDestroyView unsubscribes and drops widget
 * references.
 */
using System.Linq;
using System;

using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.OS;
using Android.Views.InputMethods;
using Android.Widget;


using Android.Support.V7.Widget;
using Android.Support.V7.App;


using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using galratro.application;
using Android.Graphics;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.droid
{

    /// <summary>
    /// The fragment is its own touch and gesture listener, so the root view's touches can be fed to
    /// a GestureDetector that calls back into this class.
    /// </summary>
    public class BodyFatAnnualFragment : Android.Support.V4.App.Fragment ,View.IOnTouchListener, GestureDetector.IOnGestureListener
    {
        View view;
        /// <summary>
        /// The history view model comes from the host activity in OnAttach and stays null when the
        /// activity is not an IHistoryViewModelProvider.
        /// </summary>
        MeasureValueHistoryViewModel<BodyFat> model;
        ImageButton btnAfter;
        ImageButton btnBefore;
        TextView txtDuration;
        TextView txtFatChangedTitle;
        TextView txtFatChangedValue;
        TextView txtFatCondition;
        TextView txtWeightChangedTitle;
        TextView txtWeightChangedValue;
        TextView txtWeightDecription;
        TextView txtEmpty;
        RelativeLayout rlEmpty;
        ImageView imgFatArrow;
        ImageView imgWeightArrow;

        AppCore core;
        BodyFatLineChartView bodyFatLineChartView;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The as cast yields null for a host that lacks the provider interface, so model is
            // assigned only for providers.
            var owner = (context as IHistoryViewModelProvider);
            if (owner != null)
            {
                model = (MeasureValueHistoryViewModel<BodyFat>)owner.model;
            }

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            core = ApplicationCore.instance;

            view = inflater.Inflate(Resource.Layout.fragment_body_fat_month, container, false);

            btnAfter = view.FindViewById<ImageButton>(Resource.Id.btn_after_of_system_setting_screen);
            btnBefore = view.FindViewById<ImageButton>(Resource.Id.btn_before_of_system_setting_screen);

            txtDuration = view.FindViewById<TextView>(Resource.Id.txt_body_fat_view_title);
            txtEmpty = view.FindViewById<TextView>(Resource.Id.txt_account_list_empty);
            rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.relative_account_list_empty);

            txtFatChangedTitle = view.FindViewById<TextView>(Resource.Id.txt_body_not_change_title);
            txtFatChangedValue = view.FindViewById<TextView>(Resource.Id.txt_body_not_change_value);
            txtFatCondition = view.FindViewById<TextView>(Resource.Id.txt_body_fat_level);

            txtWeightChangedTitle = view.FindViewById<TextView>(Resource.Id.txt_weight_not_change_title);
            txtWeightChangedValue = view.FindViewById<TextView>(Resource.Id.txt_weight_not_change_value);
            txtWeightDecription = view.FindViewById<TextView>(Resource.Id.txt_weight_description);

            imgFatArrow = view.FindViewById<ImageView>(Resource.Id.img_fat_time_previous_value);
            imgWeightArrow = view.FindViewById<ImageView>(Resource.Id.img_weight_time_previous_value);

            bodyFatLineChartView = view.FindViewById<BodyFatLineChartView>(Resource.Id.body_fat_chart);
            // Root-view touches go to OnTouch, which forwards them to the detector created next;
            // OnFling turns horizontal swipes into period changes.
            view.SetOnTouchListener(this);
            gestureDetector = new GestureDetector(this);


            btnAfter.Click += (sender, e) =>
            {
                if (model == null) return;
                model.next();
            };
            btnBefore.Click += (sender, e) =>
            {
                if (model == null) return;
                model.previous();
            };

            // This needs model from OnAttach, because it is used here without a null check.
            // Subscribing before thisYear() means any DataUpdated that call raises reaches
            // OnDataUpdated.
            this.model.DataUpdated += OnDataUpdated;
            this.model.DurationType = Duration.Year;
            this.model.thisYear();
            // The chart gets its owner and period kind only here; updateView later refreshes just
            // its values and date range.
            bodyFatLineChartView.Owner = this.model.Owner;
            bodyFatLineChartView.Duration = this.model.DurationType;
            bodyFatLineChartView.setDateTimeRange(this.model.Begin, this.model.End);

            // On first creation source is still empty, so this draws the placeholder state ("--"
            // values, empty panel) until a reload update fills it.
            updateView();
            return view;
        }

        public override void OnDestroyView()
        {
            btnAfter.Dispose();
            btnAfter = null;
            btnBefore.Dispose();
            btnBefore = null;

            txtDuration.Dispose();
            txtDuration = null;

            view.Dispose();
            view = null;

            // Unsubscribing stops the model from calling into this fragment after its widgets are
            // disposed. With view null, any callback already queued returns early.
            this.model.DataUpdated -= OnDataUpdated;

            base.OnDestroyView();
        }
        /// <summary>
        /// Holds a copy of the model's values for the chart and report. Only a "reload" update
        /// fills it, and every other update leaves it empty.
        /// </summary>
        List<BodyFat> source = new List<BodyFat>();
        void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            this.Activity.RunOnUiThread(() => {
                if (view == null) return;
                source.Clear();
                if (e.UpdateType == "reload")
                {
                    // Locks the model's list while copying, so the copy does not interleave with
                    // other code that locks the same list.
                    lock (this.model.values)
                    {
                        source.AddRange(this.model.values);
                        updateView();
                    }
                }
                else
                {
                    updateView();
                }

                // After a "clear" update the view has just been drawn empty, and the model is then
                // asked to reload its values.
                if (e.UpdateType == "clear")
                {
                    this.model.reload();
                }
            });
        }

        void updateView()
        {
            this.Activity.RunOnUiThread(() => {
                // Each BodyFat is cast to MeasureValue because the chart takes a MeasureValue
                // list.
                bodyFatLineChartView.Values = source.Select(data => (MeasureValue)data).ToList();
                bodyFatLineChartView.setDateTimeRange(model.Begin, model.End);
                txtDuration.Text = model.Duration;
                txtFatChangedTitle.Text = core.lang("BODY_FAT_CHANGE_VALUE");
                txtWeightChangedTitle.Text = core.lang("BODY_WEIGHT_CHANGE_VALUE");
                // The report may be null, and each summary field below then shows the "--"
                // placeholder.
                var report = BodyFat.report(source);
                string unknown = "--";
                // Shows only the magnitude, because the arrow carries the sign. For example, a
                // change of -0.8 displays "0.8" with the down arrow.
                txtFatChangedValue.Text = (report == null ? unknown : AppCore.format(Math.Abs(report.BodyFatChanges), "0.0"));
                // A zero change hides the arrow, and so does a missing report.
                if (report != null && !report.BodyFatChanges.Equals(0))
                {
                    imgFatArrow.Visibility = ViewStates.Visible;
                        if (report.BodyFatChanges > 0)
                        {
                            imgFatArrow.SetBackgroundResource(Resource.Drawable.icon_time_up_green);
                        }
                        if (report.BodyFatChanges < 0)
                        {
                            imgFatArrow.SetBackgroundResource(Resource.Drawable.icon_time_down_blue);
                        }
                        setIconMargin(imgFatArrow, report.BodyFatChanges);
                  
                }
                else
                {
                    imgFatArrow.Visibility = ViewStates.Gone;
                }

                // Only source[0] decides the condition. With an empty source the text is the FAT
                // string, while the background below uses the Normal color.
                txtFatCondition.Text = source.Count>0 && core.check(source[0], model.Owner) == BodyFatCondition.Normal ? core.lang("NORMAL") : core.lang("FAT");
                txtFatCondition.Visibility = ViewStates.Visible;
                txtFatCondition.SetBackgroundColor(Color.ParseColor(source.Count>0 ? core.color(source[0], model.Owner) : core.color(BodyFatCondition.Normal)));

                txtWeightChangedValue.Text =(report==null?unknown:AppCore.format(Math.Abs(report.WeightChanges), "0.0"));
                // With oldest 62.3 and newest 61.8 this gives "62.3{unit} - 61.8{unit}", taking
                // the unit from core.lang. Without a report both numbers become "--".
                txtWeightDecription.Text = string.Format("{0}{2} - {1}{2}", report == null ? unknown : AppCore.format(report.OldestWeight, "0.0"), report == null ? unknown : AppCore.format(report.NewestWeight, "0.0"), core.lang("WEIGHT_UNIT")); 
                if (report != null && !report.WeightChanges.Equals(0))
                {
                    imgWeightArrow.Visibility = ViewStates.Visible;
                    {
                        if (report.WeightChanges > 0)
                        {
                            imgWeightArrow.SetBackgroundResource(Resource.Drawable.icon_time_up_green);
                        }
                        if (report.WeightChanges < 0)
                        {
                            imgWeightArrow.SetBackgroundResource(Resource.Drawable.icon_time_down_blue);
                        }
                        setIconMargin(imgWeightArrow, report.WeightChanges);

                    }
                }
                else
                {
                    imgWeightArrow.Visibility = ViewStates.Gone;
                }

                // Invalidate makes the chart redraw with the values and range set at the top of
                // this method.
                bodyFatLineChartView.Invalidate();
                rlEmpty.Visibility= source.Count== 0 ? ViewStates.Visible : ViewStates.Gone;
                txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
            });
        }
        
        /// <summary>
        /// A positive change sets the arrow's top margin to 0 and a negative one sets it to 25.
        /// Zero leaves the margin unchanged, but updateView hides the arrow in that case.
        /// Reassigning LayoutParameters applies the new margin.
        /// </summary>
        private void setIconMargin(ImageView imgArrow, double changeValue)
        {
            var param = (ViewGroup.MarginLayoutParams)imgArrow.LayoutParameters;
            if (changeValue > 0)
            {
                param.TopMargin = 0;
            }
            if (changeValue < 0)
            {
                param.TopMargin = 25;
            }
            imgArrow.LayoutParameters = param;
        }

        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // Flings that start less than 125 pixels from the view's top are ignored.
            if (e1.GetY() < 125)
            {
                return false;
            }

            // A leftward swipe of more than 100 pixels moves to the next period; for example, x
            // going from 400 to 250 gives a difference of 150. A rightward swipe of more than 100
            // goes back, and shorter moves do nothing.
            if (e1.GetX() - e2.GetX() > 100)
            {
                if (model == null) return false;
                model.next();
            }
            else
            if (e1.GetX() - e2.GetX() < -100)
            {
                if (model == null) return false;
                model.previous();
            }
            // Returns false whether or not a period change happened.
            return false;
        }

        public void OnLongPress(MotionEvent e)
        {
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }
        GestureDetector gestureDetector;
        /// <summary>
        /// Returns true for every event so the view keeps receiving the whole gesture, including
        /// the move and up events the detector needs to recognise a fling.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            gestureDetector.OnTouchEvent(e);
            return true;
        }
    }
}
