/*
 * Shows one day of blood sugar readings as a list and a lollipop chart, using the
 * BGHistoryViewModel taken from the host activity in OnAttach. OnCreateView binds the adapter to
 * the shared values list, subscribes OnDataUpdated to the model and sets the span to Day. OnResume
 * calls model.today(), and each DataUpdated event refills values and redraws through updateView.
 * Arrow buttons and horizontal flings, which OnTouch feeds to the GestureDetector, step days
 * through model.next and model.previous. When the viewer is the owner, a list footer opens a
 * dialog for before-meal and after-meal targets, and each row's time-slot label opens a picker
 * that calls model.setTimeSlot.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using AlertDialog = Android.App.AlertDialog;
using Dialog = Android.App.Dialog;
using Object = Java.Lang.Object;
using Android.Graphics;
using System.Linq;
using Android.Graphics.Drawables;
using Fragment = Android.Support.V4.App.Fragment;

namespace galratro.droid
{
	public class BloodSugarDailyFragment : Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
        /// <summary>
        /// Edit-state keys passed to showEditingView; each one picks which of the three warning
        /// panels in the target dialog is visible.
        /// </summary>
        private const string BEFOREEDIT = "BEFOREEDIT";
        private const string EDITING = "EDITING";
        private const string EDITED = "EDITED";

        private View view;
        private View footer;
        /// <summary>
        /// Set only in OnAttach, and only when the context implements IHistoryViewModelProvider.
        /// The cast assumes the provider's model is a BGHistoryViewModel. OnCreateView uses it
        /// without a null check, so it must be set before the view is created.
        /// </summary>
        private BGHistoryViewModel model;
		private MeasureValueListAdapter<BloodSugar> adapter;
		private ImageButton btnAfter;
		private ImageButton btnBefore;
		private ListView lvValues;
		private TextView txtDuration;
        private TextView txtEmpty;

        private BGLollipopChartView cvHistory;
		/// <summary>
		/// These panels are assigned by SetFooterView each time a target dialog is built, so they
		/// always refer to the most recently created dialog; showEditingView reads them.
		/// </summary>
		private RelativeLayout rlWarringBeforeEdit;
		private RelativeLayout rlWarringEditing;
		private RelativeLayout rlWarringEdited;
		private RelativeLayout rlHeavy;
        private AppCore core;
        private GestureDetector gestureDetector;
        /// <summary>
        /// Also reassigned per dialog in SetFooterView; showEditingView and the panel handlers
        /// toggle Enabled on it.
        /// </summary>
        private Button btnFinish;
        private Button btnCancel;
        /// <summary>
        /// The adapter and the chart share this one instance, so OnDataUpdated changes it in place
        /// instead of replacing it.
        /// </summary>
        private List<BloodSugar> values;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            if (context is IHistoryViewModelProvider)
            {
                model = (BGHistoryViewModel)((IHistoryViewModelProvider)context).model;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            core = ApplicationCore.instance;

            view = inflater.Inflate(Resource.Layout.bloodsugar_daily_fragment, null);
			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btn_after);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btn_before);
			txtEmpty = view.FindViewById<TextView>(Resource.Id.txt_empty);
			lvValues = view.FindViewById<ListView>(Resource.Id.measure_list);
			txtDuration = view.FindViewById<TextView>(Resource.Id.txt_duration);
            cvHistory = view.FindViewById<BGLollipopChartView>(Resource.Id.cv_hisitory);

			// The footer and its target dialog are added only when the current user equals the
			// model's owner; another user's history gets a plain list.
			if (ApplicationCore.instance.CurrentUser.Equals(model.Owner))
			{
                // Inflated with attachToRoot false because AddFooterView below attaches it to the
                // ListView.
                footer = inflater.Inflate(Resource.Layout.bloodsugar_list_footer, lvValues, false);
				footer.FindViewById<TextView>(Resource.Id.btn_more).Text = ApplicationCore.instance.lang("SET_BG_TARGET");
				footer.Click += (sender, e) =>
				{
                    // Each footer tap builds a new Dialog, so SetFooterView fetches fresh views,
                    // adds handlers to them and repoints the shared panel and button fields at
                    // them.
                    Dialog d = new Dialog(this.Activity);
                    d.RequestWindowFeature((int)WindowFeatures.NoTitle);
                    d.SetContentView(Resource.Layout.setting_dialog);
                    SetFooterView(d);

					d.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
					// Show is skipped while the activity is finishing, because its window can no
					// longer host a dialog.
					if (!this.Activity.IsFinishing)
					{
						d.Show();
					}
				};
				lvValues.AddFooterView(footer);
			}
            // Touches on the root view go to OnTouch, which forwards them to the gesture detector
            // for fling navigation.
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

			// The new list is assigned to values inside the argument, so the adapter and the field
			// hold the same list.
			adapter = new MeasureValueListAdapter<BloodSugar>(Activity, values = new List<BloodSugar>(), Resource.Layout.bloodsugar_list_cell, OnItemViewBinding);
			lvValues.Adapter = adapter;
			
			// OnDestroyView removes this subscription.
			model.DataUpdated += OnDataUpdated;
            model.DurationType = Duration.Day;

            // The chart takes its owner and its Day span from the model, so it stays in line with
            // the list.
            cvHistory.Owner = model.Owner;
            cvHistory.Duration = model.DurationType;

            // The first draw runs with an empty list, so the empty message is visible until the
            // model raises DataUpdated.
            updateView();

			return view;
		}

        public override void OnResume()
        {
            base.OnResume();

            // Runs on every resume, so returning to the fragment goes back to the current day; the
            // data arrives through DataUpdated.
            model.today();
        }

        /// <summary>
        /// Fills the target dialog: localized labels, fixed reference figures, the first panel
        /// state, two pickers, and the handlers that move between the EDITING and EDITED panels
        /// before Finish saves.
        /// </summary>
        private void SetFooterView(Dialog alertDialog)
        {
            TextView txtDialogTitle = alertDialog.FindViewById<TextView>(Resource.Id.tx_dialog_title);
            TextView txtMsgSetBgTarget = alertDialog.FindViewById<TextView>(Resource.Id.tx_msg_set_bg_target);
            TextView txtSetAfterMealTitle = alertDialog.FindViewById<TextView>(Resource.Id.tx_set_after_meal_title);
            TextView txtSetBeforeMealTitle = alertDialog.FindViewById<TextView>(Resource.Id.tx_set_before_meal_title);
            TextView txtBloodSugarLower = alertDialog.FindViewById<TextView>(Resource.Id.txt_blood_sugar_lower);
            TextView txtBgLower7 = alertDialog.FindViewById<TextView>(Resource.Id.tx_bg_lower_7);
            TextView txtBgLower8 = alertDialog.FindViewById<TextView>(Resource.Id.tx_bg_lower_8);
            TextView txtBloodSugarNormal = alertDialog.FindViewById<TextView>(Resource.Id.tx_blood_sugar_normal);
            TextView txtBgNormal7 = alertDialog.FindViewById<TextView>(Resource.Id.tx_bg_normal_7);
            TextView txtBgNormal8 = alertDialog.FindViewById<TextView>(Resource.Id.tx_bg_normal_8);
            TextView txtBgNormal13 = alertDialog.FindViewById<TextView>(Resource.Id.tx_bg_normal_13);
            TextView txtBgNormal18 = alertDialog.FindViewById<TextView>(Resource.Id.tx_bg_normal_18);
            TextView txtBloodSugarWarnHighA = alertDialog.FindViewById<TextView>(Resource.Id.tx_blood_sugar_warning_higher_a);
            TextView txtBgWarringHigh = alertDialog.FindViewById<TextView>(Resource.Id.tx_setting_bg_warring);
            TextView txtBloodSugarWarringHigherB = alertDialog.FindViewById<TextView>(Resource.Id.tx_blood_sugar_warning_higher_b);
            TextView txtBgWarringHighB = alertDialog.FindViewById<TextView>(Resource.Id.txt_edited_bg_warring);
            TextView txtBloodSugarWarringHigherC = alertDialog.FindViewById<TextView>(Resource.Id.tx_blood_sugar_warning_higher_c);
            TextView txtBgWarringHigh18 = alertDialog.FindViewById<TextView>(Resource.Id.tx_bg_warring_181);
            TextView txtBgWarringHigh13 = alertDialog.FindViewById<TextView>(Resource.Id.tx_bg_warring_131);
            TextView txtBloodSugarHeavy = alertDialog.FindViewById<TextView>(Resource.Id.txt_blood_sugar_heavy);
            TextView txtAfterHeavyValue = alertDialog.FindViewById<TextView>(Resource.Id.tx_after_higher_value);
            TextView txtBeforeHeavyValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_before_higher_value);
            this.rlWarringBeforeEdit = alertDialog.FindViewById<RelativeLayout>(Resource.Id.rl_warring_before_edit);
            this.rlWarringEditing = alertDialog.FindViewById<RelativeLayout>(Resource.Id.rl_warring_editing);
            this.rlWarringEdited = alertDialog.FindViewById<RelativeLayout>(Resource.Id.rl_warring_edited);
            NumberPicker pickerBeforeMeal = alertDialog.FindViewById<NumberPicker>(Resource.Id.picker_value_before_meal);
            NumberPicker pickerAfterMeal = alertDialog.FindViewById<NumberPicker>(Resource.Id.picker_value_after_meal);
            TextView txtBeforeWarringHighValue = alertDialog.FindViewById<TextView>(Resource.Id.tx_setting_bg_before_warring_value);
            TextView txtAfterWarringHighValue = alertDialog.FindViewById<TextView>(Resource.Id.tx_setting_bg_after_warring_value);
            this.rlHeavy = alertDialog.FindViewById<RelativeLayout>(Resource.Id.rl_heavy);
            btnFinish = alertDialog.FindViewById<Button>(Resource.Id.btn_finish);
            btnCancel = alertDialog.FindViewById<Button>(Resource.Id.btn_cancal);

            txtDialogTitle.Text = core.lang("SET_BG_TARGET");
			txtMsgSetBgTarget.Text = core.lang("MSG_SET_BG_TARGET");
            txtSetAfterMealTitle.Text = core.lang("SET_AFTER_MEAL");
            txtSetBeforeMealTitle.Text = core.lang("SET_BEFORE_MEAL");
            txtBloodSugarLower.Text = core.lang("BLOOD_SUGAR_LOWER");
            // Fixed reference thresholds shown as text; they do not follow the owner's custom
            // baseline.
            txtBgLower7.Text = "<70";
            txtBgLower8.Text = "<80";
            txtBloodSugarNormal.Text = core.lang("BLOOD_SUGAR_NORMAL");
            txtBgNormal7.Text = "70";
            txtBgNormal8.Text = "80";
            txtBgNormal13.Text = "130";
            txtBgNormal18.Text = "180";
            txtBloodSugarWarnHighA.Text = core.lang("BLOOD_SUGAR_WARNHIGHER");
            txtBgWarringHigh.Text = core.lang("SET_BG_WARRING");
            txtBloodSugarWarringHigherB.Text = core.lang("BLOOD_SUGAR_WARNHIGHER");
            txtBgWarringHighB.Text = core.lang("SET_BG_WARRING");
            txtBloodSugarWarringHigherC.Text = core.lang("BLOOD_SUGAR_WARNHIGHER");
            txtBgWarringHigh18.Text = "181";
            txtBgWarringHigh13.Text = "131";
            txtBloodSugarHeavy.Text = core.lang("BLOOD_SUGAR_HIGHER");

            const string heavyFormat = ">{0}";
            // ac feeds the before-meal fields and pc the after-meal fields of the dialog.
            var ac = model.Owner.CustomBloodSugarBaseline.ac_base_line;
            var pc = model.Owner.CustomBloodSugarBaseline.pc_base_line;
            // When both baselines have values, the dialog opens in the EDITED state; otherwise the
            // panels keep the visibility set in the layout.
            if (model.Owner.CustomBloodSugarBaseline != null && !double.IsNaN(ac) && !double.IsNaN(pc))
            {
                showEditingView(EDITED);
            }
            // A NaN baseline falls back to a fixed figure: an unset ac shows ">130", while ac =
            // 140 shows ">140".
            txtBeforeHeavyValue.Text = string.Format(heavyFormat, double.IsNaN(ac) ? "130" : ac.ToString());
            txtAfterHeavyValue.Text = string.Format(heavyFormat, double.IsNaN(pc) ? "180" : pc.ToString());

            txtAfterWarringHighValue.Text = pc.ToString();
            // Tapping a shown target value enters EDITING: the picker panel appears, the heavy row
            // is hidden and Finish stays disabled until the edit is confirmed.
            txtAfterWarringHighValue.Click += ((object b, EventArgs d) =>
            {
                showEditingView(EDITING);
                this.rlHeavy.Visibility = ViewStates.Gone;
                btnFinish.Enabled = false;
            });

            txtBeforeWarringHighValue.Text = ac.ToString();
            txtBeforeWarringHighValue.Click += ((object b, EventArgs d) =>
            {
                showEditingView(EDITING);
                this.rlHeavy.Visibility = ViewStates.Gone;
                btnFinish.Enabled = false;
            });

            // A tap on the before-edit panel does the same as tapping a value.
            rlWarringBeforeEdit.Click += ((object b, EventArgs d) =>
            {
                showEditingView(EDITING);
                this.rlHeavy.Visibility = ViewStates.Gone;
                btnFinish.Enabled = false;
            });

            // While the picker panel is visible, a tap commits the picker values to the labels and
            // enters EDITED. For example, pickers at 150 and 200 show "150" and "200", the heavy
            // row shows ">150" and ">200", and Finish is re-enabled.
            this.rlWarringEditing.Click += ((sender, e) =>
            {
                if (this.rlWarringEditing.Visibility == ViewStates.Visible)
                {
                    showEditingView(EDITED);
                    txtBeforeWarringHighValue.Text = pickerBeforeMeal.Value.ToString();
                    txtAfterWarringHighValue.Text = pickerAfterMeal.Value.ToString();
                    txtBeforeHeavyValue.Text = string.Format(heavyFormat, pickerBeforeMeal.Value.ToString());
                    txtAfterHeavyValue.Text = string.Format(heavyFormat, pickerAfterMeal.Value.ToString());
                    this.rlHeavy.Visibility = ViewStates.Visible;
                    btnFinish.Enabled = true;
                }
                else
                {
                    showEditingView(EDITING);
                }
            });

            // This handler tests the editing panel's visibility, not its own. EDITED hides the
            // editing panel, so a tap here normally takes the else branch and reopens EDITING.
            this.rlWarringEdited.Click += ((sender, e) =>
            {
                if (this.rlWarringEditing.Visibility == ViewStates.Visible)
                {
                    showEditingView(EDITED);
                    txtBeforeWarringHighValue.Text = pickerBeforeMeal.Value.ToString();
                    txtAfterWarringHighValue.Text = pickerAfterMeal.Value.ToString();
                    txtBeforeHeavyValue.Text = string.Format(heavyFormat, pickerBeforeMeal.Value.ToString());
                    txtAfterHeavyValue.Text = string.Format(heavyFormat, pickerAfterMeal.Value.ToString());
                    this.rlHeavy.Visibility = ViewStates.Visible;
                    btnFinish.Enabled = true;
                }
                else
                {
                    showEditingView(EDITING);
                }
            });

            // Before-meal targets can be picked from 132 to 180, and after-meal targets from 182
            // to 230.
            pickerBeforeMeal.MinValue = 132;
            pickerBeforeMeal.MaxValue = 180;
            pickerBeforeMeal.Value = double.IsNaN(ac) ? 0 : int.Parse(ac.ToString());

            pickerAfterMeal.MinValue = 182;
            pickerAfterMeal.MaxValue = 230;
            pickerAfterMeal.Value = double.IsNaN(pc) ? 0 : int.Parse(pc.ToString());

            btnCancel.Text = core.lang("CANCEL");
            btnCancel.Click += (b, d) =>
            {
                alertDialog.Dismiss();
            };

            // Finish sends the picker values, not the label texts, to setCustomSugar.
            btnFinish.Text = core.lang("CONFIRM");
            btnFinish.Click += delegate (object b, EventArgs d)
            {
                this.model.setCustomSugar(pickerBeforeMeal.Value, pickerAfterMeal.Value, new AppResultHandler
                {
                    Success = (result) =>
                    {
                        // The success callback may arrive off the UI thread, so the dismissal is
                        // marshalled to it. The IsShowing check skips the dialog when the
                        // synchronous dismissal below has already closed it.
                        Activity.RunOnUiThread(() =>
                        {
                            if (alertDialog.IsShowing)
                            {
                                alertDialog.Dismiss();
                            }
                        });
                    }
                });
                if (alertDialog.IsShowing)
                {
                    alertDialog.Dismiss();
                }
            };
        }

        /// <summary>
        /// Shows exactly one of the three panels; Finish is enabled in BEFOREEDIT and EDITED and
        /// disabled in EDITING. A status that matches none of the keys changes nothing. == on
        /// strings compares by value in C#.
        /// </summary>
        private void showEditingView(String editStatus)
        {
            if (editStatus == BEFOREEDIT)
            {
                this.rlWarringBeforeEdit.Visibility = ViewStates.Visible;
                this.rlWarringEditing.Visibility = ViewStates.Gone;
                this.rlWarringEdited.Visibility = ViewStates.Gone;
                this.btnFinish.Enabled = true;
            }
            if (editStatus == EDITING)
            {
                this.rlWarringBeforeEdit.Visibility = ViewStates.Gone;
                this.rlWarringEditing.Visibility = ViewStates.Visible;
                this.rlWarringEdited.Visibility = ViewStates.Gone;
                this.btnFinish.Enabled = false;
            }
            if (editStatus == EDITED)
            {
                this.rlWarringBeforeEdit.Visibility = ViewStates.Gone;
                this.rlWarringEditing.Visibility = ViewStates.Gone;
                this.rlWarringEdited.Visibility = ViewStates.Visible;
                this.btnFinish.Enabled = true;
            }

        }

        /// <summary>
        /// Detaches the footer and the adapter before disposing the ListView, then disposes the
        /// other views and nulls the fields so later callbacks can tell the view is gone.
        /// </summary>
        public override void OnDestroyView()
        {
            if (lvValues != null)
            {
                lvValues.RemoveFooterView(footer);
                lvValues.Adapter = null;
                lvValues.Dispose();
                lvValues = null;
            }

            if (adapter != null)
            {
                adapter.Dispose();
                adapter = null;
            }

            if (btnAfter != null)
            {
                btnAfter.Dispose();
                btnAfter = null;
            }

            if (btnBefore != null)
            {
                btnBefore.Dispose();
                btnBefore = null;
            }

            if (txtDuration != null)
            {
                txtDuration.Dispose();
                txtDuration = null;
            }
            
            if (txtDuration != null)
            {
                txtDuration.Dispose();
                txtDuration = null;
            }

            if (view != null)
            {
                view.Dispose();
                view = null;
            }

            if (footer != null)
            {
                footer.Dispose();
                footer = null;
            }

            core = null;

            // Unsubscribing stops the model from calling into this destroyed view on later
            // updates.
            model.DataUpdated -= OnDataUpdated;
			
			base.OnDestroyView();
        }

        /// <summary>
        /// The model may raise DataUpdated off the UI thread, so all list and view work runs on it.
        /// The list is always cleared first. Only "reload" copies model.values back in; "clear"
        /// leaves it empty and then asks the model to reload.
        /// </summary>
        private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
        {
            Activity.RunOnUiThread(() =>
            {
                // Updates already queued when OnDestroyView ran find view null and are dropped.
                if (view == null) return;
                values.Clear();
                if (e.UpdateType == "reload")
                {
                    values.AddRange(model.values);
                }
                adapter.NotifyDataSetChanged();
                updateView();

                if (e.UpdateType == "clear")
                {
                    model.reload();
                }
            });
        }

        /// <summary>
        /// Binds one row. Time is shown as HH:mm and bg with format "0", a whole number. The text
        /// colour and icon both come from the condition that check computes for this reading
        /// against the owner.
        /// </summary>
        private void OnItemViewBinding(View v, object val, int position)
        {
            var value = (BloodSugar)val;
            var txtTime = v.FindViewById<TextView>(Resource.Id.txt_time);
            var txtValue = v.FindViewById<TextView>(Resource.Id.txt_measure_value);
            var txtUnit = v.FindViewById<TextView>(Resource.Id.txt_unit);
            var btnDiary = v.FindViewById<ImageButton>(Resource.Id.btn_diary);
            var imgCondition = v.FindViewById<ImageView>(Resource.Id.iv_condition);
            var txtTimeSlot = v.FindViewById<TextView>(Resource.Id.txt_time_slot);
           
            txtTime.Text = AppCore.format(value.date_time, "HH:mm");
            txtValue.Text = AppCore.format(value.bg, "0").ToString();
            var condition = ApplicationCore.instance.check(value, model.Owner);
            txtValue.SetTextColor(Color.ParseColor(ApplicationCore.instance.color(condition)));
            imgCondition.SetImageResource(getIcon(condition));

            txtUnit.Text = value.unit;

            // A reading with a diary_id gets the care-log icon, so rows that already have a diary
            // entry stand out.
            if (!string.IsNullOrEmpty(value.diary_id))
            {
                btnDiary.SetImageResource(Resource.Drawable.btn_CareLog_Highlight);
            }
            else
            {
                btnDiary.SetImageResource(Resource.Drawable.btn_Care_Highlight);
            }
            // The diary button is visible only when the owner is the current user. Its listener is
            // replaced on every bind, so a recycled row acts on its current reading.
            btnDiary.Visibility = model.Owner == core.CurrentUser ? ViewStates.Visible : ViewStates.Gone;
            btnDiary.SetOnClickListener(new MeasureValueListAdapter<MeasureValue>.DiaryButtonClickListener(Activity, value, model.Owner.Hid));
            
            //时间段
            txtTimeSlot.Text = string.IsNullOrEmpty(value.timeSlot) ? core.lang("PRN") : core.lang(value.timeSlot);

            if (model.Owner == core.CurrentUser)
            {
                txtTimeSlot.SetOnClickListener(new TimeSlotButtonClickListener(onTimeSlotClick, value));
            }
        }

        /// <summary>
        /// The key list order defines picker indexes. Each displayed text is core.lang of the key
        /// at the same index, so the picked index maps straight back to a key; for example, index 2
        /// sends "PC_B".
        /// </summary>
        public void onTimeSlotClick(BloodSugar value)
        {
            var timeSoltKeys = new List<string> { "AC0", "AC_B", "PC_B", "AC_L", "PC_L", "AC_D", "PC_D", "PRN", "HS" };
            var timeSoltVal = new List<string>();
            foreach (var x in timeSoltKeys) timeSoltVal.Add(core.lang(x));

            var dialog = new AlertDialog.Builder(Activity, Resource.Style.dialog).Create();
            // The dialog sits at the bottom of the screen at full width, offset 100 from the
            // bottom edge.
            WindowManagerLayoutParams wm = dialog.Window.Attributes;
            wm.Gravity = GravityFlags.Bottom;
            wm.Width = ViewGroup.LayoutParams.MatchParent;
            wm.Height = ViewGroup.LayoutParams.WrapContent;
            wm.X = 0;
            wm.Y = 100;

            var view = Activity.LayoutInflater.Inflate(Resource.Layout.dialog_numberpicker, null, false);

            var picker = view.FindViewById<NumberPicker>(Resource.Id.time_slot);
            picker.MinValue = 0; 
            picker.MaxValue = timeSoltKeys.Count - 1;
            // An empty slot starts on PRN, as the list shows it; an unknown slot starts on 0 (AC0).
            picker.Value = Math.Max(0, timeSoltKeys.IndexOf(string.IsNullOrEmpty(value.timeSlot) ? "PRN" : value.timeSlot));
            picker.SetDisplayedValues(timeSoltVal.ToArray());

            var BtnUpdate = view.FindViewById<Button>(Resource.Id.btn_ok);
            var BtnCancel = view.FindViewById<Button>(Resource.Id.btn_cancal);

            BtnUpdate.Text = ApplicationCore.instance.lang("OK");
            BtnUpdate.Click += ((b, d) =>
            {
                // The update is sent by the reading's id. On success the model reloads; the dialog
                // closes right away without waiting for the result.
                model.setTimeSlot(value.id, timeSoltKeys[picker.Value], new AppResultHandler()
                {
                    Success = ((e) =>
                    {
                        model.reload();
                    })
                });
                dialog.Cancel();
            });

            BtnCancel.Text = ApplicationCore.instance.lang("CANCEL");
            BtnCancel.Click += ((b, d) =>
            {
                dialog.Cancel();
            });

            dialog.SetView(view);
            dialog.Show();
        }

		/// <summary>
		/// Refreshes the duration label and gives the chart the current values, cast to
		/// MeasureValue, together with the model's Begin to End range. The empty message is shown
		/// only when there are no values.
		/// </summary>
		private void updateView()
		{
			txtDuration.Text = model.Duration;
			cvHistory.Values = values.Select(data => (MeasureValue)data).ToList();
			cvHistory.setDateTimeRange(model.Begin, model.End);
			cvHistory.Invalidate(); //強制執行ondraw
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
			txtEmpty.Visibility = values.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
		}

		/// <summary>
		/// Maps each condition to its row icon; a condition with no case returns 0.
		/// </summary>
		private int getIcon(BloodSugarCondition condition)
		{
            switch (condition)
            {
                case BloodSugarCondition.Lower:
                    return Resource.Drawable.bg_icon_lower;
				case BloodSugarCondition.Normal:
                    return Resource.Drawable.bg_icon_normal;
				case BloodSugarCondition.WarnHigher:
                    return Resource.Drawable.bg_icon_higher;
				case BloodSugarCondition.Higher:
                    return Resource.Drawable.bg_icon_heavy;
			}
			return 0;
		}

        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        /// <summary>
        /// Flings that start above y = 125 are ignored. Otherwise the horizontal travel picks the
        /// step: from x 400 to 250 gives distance 150, which is over 100, so next(); from 250 to
        /// 400 gives -150, so previous(). Travel of 100 or less does nothing, and the method
        /// returns false in every case.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (e1.GetY() < 125)
            {
                return false;
            }

            var distance = e1.GetX() - e2.GetX();
            if (distance > 100)
            {
                if (model == null) return false;
                model.next();
            }
            else if (distance < -100)
            {
                if (model == null) return false;
                model.previous();
            }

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

        /// <summary>
        /// Returns true so the root view consumes the whole gesture from its down event; the
        /// detector needs that down event to recognise a fling.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            gestureDetector.OnTouchEvent(e);

            return true;
        }

        /// <summary>
        /// Extends Java.Lang.Object so it can implement the Android click interface. It keeps the
        /// reading it was built with and passes it to the handler on click.
        /// </summary>
        class TimeSlotButtonClickListener : Object, View.IOnClickListener
        {
            Action<BloodSugar> handler;
            BloodSugar value;

            public TimeSlotButtonClickListener(Action<BloodSugar> handler, BloodSugar value)
            {
                this.handler = handler;
                this.value = value;
            }

            public void OnClick(View v)
            {
                handler(value);
            }
        }
    }
}
