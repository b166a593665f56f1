/*
 * Shows one day of pulse readings as a lollipop chart and as a list. Each row has a time, a
 * condition icon, a coloured value and a diary button, and the user steps between days with
 * buttons or a horizontal fling. OnAttach takes a MeasureValueHistoryViewModel<Pulse> from the
 * host. OnCreateView builds the views and the adapter and subscribes to DataUpdated, and OnResume
 * points the model at today. Each update copies the model's values into the list the adapter
 * shares, notifies the adapter and redraws the chart. A footer under the list opens a dialog
 * listing the pulse ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;
using Android.Support.Design.Widget;

using galratro.domain;
using galratro.application;
using Android.Graphics.Drawables;

namespace galratro.droid
{
	public class PulseDailyFragment : Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		private MeasureValueHistoryViewModel<Pulse> model;
		private MeasureValueListAdapter<Pulse> adapter;
		private AppCore core;

		GestureDetector gestureDetector;

		View view, footer;

		/*Daily*/
		ImageButton btnAfter;
		ImageButton btnBefore;
		TextView txtDuration;

		TextView txtWhyTitle, txtWhyMessage, txtPulseTitle;
		TextView txtLowTitle, txtLowValue;
		TextView txtNormalTitle, txtNormalLowValue, txtNormalHighValue;
		TextView txtHighTitle, txtHighValue;

		TextView txtEmpty;
		RelativeLayout rlEmpty;

		Button btnOK;
		ListView lvValues;
		PulseLollipopChartView PulseLollipopChartView;

		/// <summary>
		/// This is the same list instance passed to the adapter in OnCreateView; OnDataUpdated
		/// edits it in place and then calls NotifyDataSetChanged.
		/// </summary>
		List<Pulse> values;

		public override void OnAttach(Android.Content.Context context)
		{
			base.OnAttach(context);

			if (context is IHistoryViewModelProvider)
			{
				model = (context as IHistoryViewModelProvider).model as MeasureValueHistoryViewModel<Pulse>;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;

			// View
			view = inflater.Inflate(Resource.Layout.pulse_daily, container, false);
			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btn_after);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btn_before);
			txtEmpty = view.FindViewById<TextView>(Resource.Id.txt_empty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rl_empty);
			txtDuration = view.FindViewById<TextView>(Resource.Id.txt_duration);
			lvValues = view.FindViewById<ListView>(Resource.Id.lv_values);

			PulseLollipopChartView = view.FindViewById<PulseLollipopChartView>(Resource.Id.PulseLollipopChartView);

			// Inflating with lvValues as parent but without attaching gives the footer the list's
			// layout params; AddFooterView adds it once its click handler is wired.
			footer = inflater.Inflate(Resource.Layout.measure_value_why_is_this_standard_footer, lvValues, false);
			footer.FindViewById<TextView>(Resource.Id.txt_why_is_this_standard).Text = core.lang("WHY_IS_THIS_STANDARD");
			// Each tap builds a new untitled dialog and stores its views in fields again. The
			// range cells are fixed text: below 60 low, 60 to 100 normal, above 100 high.
			footer.Click += (sender, e) =>
			{
				var alertDialog = new Dialog(Activity);
				alertDialog.RequestWindowFeature((int)Android.Views.WindowFeatures.NoTitle);
				alertDialog.SetContentView(Resource.Layout.show_standard_for_measure_value);

				txtWhyTitle = alertDialog.FindViewById<TextView>(Resource.Id.txt_why_is_this_standard_title);
				txtWhyMessage = alertDialog.FindViewById<TextView>(Resource.Id.txt_why_is_this_standard_message);

				txtPulseTitle = alertDialog.FindViewById<TextView>(Resource.Id.txt_title_first_cell);

				txtLowTitle = alertDialog.FindViewById<TextView>(Resource.Id.txt_low);
				txtLowValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_low_value);

				txtNormalTitle = alertDialog.FindViewById<TextView>(Resource.Id.txt_normal);
				txtNormalLowValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_normal_low_value);
				txtNormalHighValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_normal_high_value);

				txtHighTitle = alertDialog.FindViewById<TextView>(Resource.Id.txt_high);
				txtHighValue = alertDialog.FindViewById<TextView>(Resource.Id.txt_high_value);

				btnOK = alertDialog.FindViewById<Button>(Resource.Id.btn_ok);

				txtWhyTitle.Text = core.lang("BODY_FAT_WHY_IS_THIS_STANDARD");
				txtWhyMessage.Text = core.lang("MSG_PULSE_WHY_IS_THIS_STANDARD");

				txtPulseTitle.Text = core.lang("PULSE_VALUE");
				txtLowTitle.Text = core.lang("PULSE_LOW");
				txtNormalTitle.Text = core.lang("PULSE_NORMAL");
				txtHighTitle.Text = core.lang("PULSE_HIGH");

				txtLowValue.Text = "<60";
				txtNormalLowValue.Text = "60";
				txtNormalHighValue.Text = "100";
				txtHighValue.Text = ">100";

				btnOK.Text = core.lang("I_GOT_IT");
				btnOK.Click += (b, d) => { alertDialog.Dismiss(); };

				// A transparent window background leaves only the layout's own background drawn.
				alertDialog.Window.SetBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.Transparent));
				// Nothing is shown while the activity is finishing, since its window is being torn
				// down.
				if (!Activity.IsFinishing)
				{
					alertDialog.Show();
				}

			};

			lvValues.AddFooterView(footer);


			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

			// Listener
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

			// values is assigned inside the call, so the adapter and the fragment hold the same
			// list.
			adapter = new MeasureValueListAdapter<Pulse>(Activity, values = new List<Pulse>(), Resource.Layout.pulse_list_item_cell, OnItemViewBinding);
			lvValues.Adapter = adapter;

			model.DataUpdated += OnDataUpdated;
			// Only the mode is set here; the day is chosen in OnResume, which runs later, so
			// updateView below first draws the still-empty list.
			model.DurationType = Duration.Day;

			PulseLollipopChartView.Duration = model.DurationType;

			updateView();

			return view;
		}

		public override void OnResume()
		{
			base.OnResume();
			// Runs on every resume, so returning to the screen resets to today whatever day the
			// user had stepped to.
			model.today();
		}

		public override void OnDestroyView()
		{
			// Base teardown runs first here; model.DataUpdated is unsubscribed last, so an update
			// raised during teardown finds the adapter set to null and does nothing.
			base.OnDestroyView();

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

			model.DataUpdated -= OnDataUpdated;
		}


		/// <summary>
		/// The adapter guard drops updates that arrive after OnDestroyView. values is cleared for
		/// every type and refilled only on "reload". A "clear" update shows the empty list first
		/// and then asks the model to reload.
		/// </summary>
		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			this.Activity.RunOnUiThread(() =>
			{
				if (adapter == null) return;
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
		/// Called by the adapter for each row with an item from values; the child views are looked
		/// up again on every bind.
		/// </summary>
		private void OnItemViewBinding(View itemView, object itemValue, int position)
		{
			Pulse data = itemValue as Pulse;

			TextView txtItemTime = itemView.FindViewById<TextView>(Resource.Id.txt_time);
			ImageView imgItemIcon = itemView.FindViewById<ImageView>(Resource.Id.img_icon);
			TextView txtItemValue = itemView.FindViewById<TextView>(Resource.Id.txt_value);
			TextView txtItemUnit = itemView.FindViewById<TextView>(Resource.Id.txt_unit);
			ImageButton btnDiary = itemView.FindViewById<ImageButton>(Resource.Id.btn_diary);

			txtItemTime.Text = AppCore.format(data.date_time, "HH:mm");
			imgItemIcon.SetImageResource(this.getIcon(core.check(data)));
			txtItemValue.Text = AppCore.format(data.pulse, "0");
			txtItemValue.SetTextColor(Android.Graphics.Color.ParseColor(core.color(data)));
			txtItemUnit.Text = data.unit;

			// Pen icon when the reading already has a diary entry, add icon when diary_id is null
			// or empty.
			if (!string.IsNullOrEmpty(data.diary_id))
			{
				btnDiary.SetImageResource(Resource.Drawable.btn_list_view_diary_pen);
			}
			else
			{
				btnDiary.SetImageResource(Resource.Drawable.btn_add);
			}
			// The button shows only when the owner is the very same object as the current user,
			// not merely an equal one. A fresh listener carrying this reading and the owner's Hid
			// is set on every bind, so a recycled row acts on its current reading.
			btnDiary.Visibility = (Object.ReferenceEquals(model.Owner, core.CurrentUser)) ? ViewStates.Visible : ViewStates.Gone;
			btnDiary.SetOnClickListener(new MeasureValueListAdapter<MeasureValue>.DiaryButtonClickListener(Activity, data, model.Owner.Hid));
		}


		/// <summary>
		/// Maps the condition from core.check to a drawable; any value other than the three cases
		/// returns 0.
		/// </summary>
		private int getIcon(PulseCondition condition)
		{
			switch (condition)
			{
				case PulseCondition.Slow: return Resource.Drawable.pulse_low;
				case PulseCondition.Normal: return Resource.Drawable.pulse_normal;
				case PulseCondition.Fast: return Resource.Drawable.pulse_high;
			}
			return 0;
		}

		private void updateView()
		{
			txtDuration.Text = model.Duration;
			// The chart gets a new List<MeasureValue> built from values, because a List<Pulse>
			// cannot be assigned as a List<MeasureValue>.
			PulseLollipopChartView.Values = values.Select(data => (MeasureValue)data).ToList();
			PulseLollipopChartView.setDateTimeRange(model.Begin, model.End);
			PulseLollipopChartView.Invalidate();

			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
			// Only txtEmpty is toggled here; the list itself stays visible even when empty.
			txtEmpty.Visibility = values.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
		}

		#region Implement IOnGestureListener
		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Same rules as the annual page: starts above y 125 are ignored, a leftward swipe over 100
		/// pixels goes to the next day, and a rightward one goes to the previous day.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (e1.GetY() < 125)
			{
				return false;
			}

			if (e1.GetX() - e2.GetX() > 100) // NEXT PAGE
			{
				if (model == null) return false;
				model.next();
				return false;
			}
			else if (e1.GetX() - e2.GetX() < -100) // PREVIOUS PAGE
			{
				if (model == null) return false;
				model.previous();
				return false;
			}
			return false;
		}
		#endregion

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
		/// Consumes every touch so the detector receives whole gestures.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
	}
}
