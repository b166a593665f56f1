/*
 * Shows one month of off-fat measurements as a line chart plus a change summary, and moves between
 * months with the two arrow buttons or a horizontal fling. The view model comes from the hosting
 * context in OnAttach and is shared with the host. OnCreateView subscribes to its DataUpdated
 * event, selects the current month and draws once. Updates are applied on the UI thread and fill
 * the local source list before updateView redraws.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using Java.Util;
using System;
using System.Collections.Generic;

namespace galratro.droid
{

	/// <summary>
	/// Monthly page of the off-fat history.
	/// </summary>
	public class OffFatMonthlyFragment : Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		private OffFatHistoryViewModel model;
		private AppCore core;

		private View view;
		private ImageButton btnAfter;
		private ImageButton btnBefore;
		private TextView txtDuration;

		private TextView lblBMIChangedTitle;
		private TextView lblBMIChangedValue;
		private TextView lblBMIRange;

		private TextView txtEmpty;
		private RelativeLayout rlEmpty;

		private OffFatLineChartView BMILineChartView;
		private ImageView imgBMIArrow;

		private GestureDetector gestureDetector;

		/// <summary>
		/// Takes the view model from the hosting context.
		/// </summary>
		/// <param name="context">Context.</param>
		public override void OnAttach(Context context)
		{
			base.OnAttach(context);
			// A context that is not an IHistoryViewModelProvider, or whose model has another type,
			// leaves model null. The click and fling handlers check for this; OnCreateView relies
			// on a model being present.
			var vmprovider = context as IHistoryViewModelProvider;
			if (vmprovider != null)
			{
				model = vmprovider.model as OffFatHistoryViewModel;
			}
		}

		/// <summary>
		/// Ons the create view.
		/// </summary>
		/// <returns>The create view.</returns>
		/// <param name="inflater">Inflater.</param>
		/// <param name="container">Container.</param>
		/// <param name="savedInstanceState">Saved instance state.</param>
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;

			view = inflater.Inflate(Resource.Layout.off_fat_monthly_pager, container, false);
			btnAfter = view.FindViewById<ImageButton>(Resource.Id.b1);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.b2);
			txtDuration = view.FindViewById<TextView>(Resource.Id.t1);
			txtEmpty = view.FindViewById<TextView>(Resource.Id.empty);
			rlEmpty = view.FindViewById<RelativeLayout>(Resource.Id.rl_empty);
			lblBMIChangedTitle = view.FindViewById<TextView>(Resource.Id.tvBMIChangedTitle);
			lblBMIChangedValue = view.FindViewById<TextView>(Resource.Id.tvBMIChangedValue);
			lblBMIRange = view.FindViewById<TextView>(Resource.Id.tvBMIRange);
			BMILineChartView = view.FindViewById<OffFatLineChartView>(Resource.Id.lcv);
			imgBMIArrow = view.FindViewById<ImageView>(Resource.Id.imgBMIArrow);

			view.SetOnTouchListener(this);

			//Add Gesture Detection
			gestureDetector = new GestureDetector(this);

			lblBMIChangedTitle.Text = core.lang("OFF_FAT_CHANGED");

			btnAfter.Click += delegate
			{
				if (model == null)
					return;
				
				model.next();
			};

			btnBefore.Click += delegate
			{
				if (model == null)
					return;
				
				model.previous();
			};

			// Subscribing first means DataUpdated raised by thisMonth() is handled. The chart
			// duration is then copied from the model so both use the monthly range.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Month;
			model.thisMonth();
			BMILineChartView.Duration = model.DurationType;
			updateView();

			return view;
		}

		/// <summary>
		/// Ons the destroy view.
		/// </summary>
		public override void OnDestroyView()
		{
			view.Dispose();
			view = null;
			btnAfter.Dispose();
			btnAfter = null;
			btnBefore.Dispose();
			btnBefore = null;
			lblBMIChangedTitle.Dispose();
			lblBMIChangedTitle = null;
			lblBMIChangedValue.Dispose();
			lblBMIChangedValue = null;
			lblBMIRange.Dispose();
			lblBMIRange = null;
			imgBMIArrow.Dispose();
			imgBMIArrow = null;

			// Detaching from the model's event stops the host-owned model from calling into this
			// fragment once its views are released.
			model.DataUpdated -= OnDataUpdated;
			base.OnDestroyView();
		}

		private void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{

			Activity.RunOnUiThread(() =>
			{
				// view is nulled in OnDestroyView, so an update queued on the UI thread before
				// that returns here.
				if (view == null) return;
				source.Clear();

				// Only "reload" copies data. Any other type redraws with the emptied list, and
				// "clear" additionally asks the model to reload after that redraw.
				if (e.UpdateType == "reload")
				{
					// The copy holds the lock on model.values, so it sees a consistent list
					// relative to any code that locks the same list.
					lock (model.values)
					{
						source.AddRange(model.values);
						updateView();
					}
				}
				else
				{
					updateView();
				}

				if (e.UpdateType == "clear")
				{
					model.reload();
				}
			});
		}

		private List<MeasureValue> source = new List<MeasureValue>();

		private void updateView()
		{
			txtDuration.Text = model.Duration;
			BMILineChartView.Values = source;
			BMILineChartView.setDateTimeRange(model.Begin,model.End);
			BMILineChartView.Invalidate();

			// A missing report gives "--" in both labels, a dark grey condition background and no
			// arrow. For a change of 2.0, the value label shows 2.0, the arrow is ic_upward and
			// its top margin becomes 0.
			OffFatReport report = model.report;
			string nullString = "--";
			lblBMIChangedValue.Text = report == null ?
				nullString : AppCore.format(Math.Abs(report.OffFatChanges), string.Empty);
			lblBMIRange.Text = report == null
				? nullString : getConditionText(report.NewestCondition);

			string colorHex = report == null
				? "#333333" : core.color(report.NewestCondition);
			lblBMIRange.SetBackgroundColor(Color.ParseColor(colorHex));

			int iconValue = report == null
				? 0 : getIcon(report.OffFatChanges);
			imgBMIArrow.SetBackgroundResource(iconValue);
			setIconMargin(imgBMIArrow,
				report == null ? 0f : report.OffFatChanges);

			// The empty panel follows the copied source list, not the report.
			rlEmpty.Visibility = source.Count == 0
				? ViewStates.Visible : ViewStates.Gone;
			txtEmpty.Text = core.lang("MSG_VALUES_IS_EMPTY");
		}

		/// <summary>
		/// Returns the arrow drawable for the sign of the change, or 0 for exactly zero. NaN
		/// matches no branch and gives -1.
		/// </summary>
		private int getIcon(double changeValue)
		{
			if (changeValue > 0f)
			{
				return Resource.Drawable.ic_upward;
			}
			if (changeValue < 0f)
			{
				return Resource.Drawable.ic_downward;
			}
			if (changeValue.Equals(0f))
			{
				return 0;
			}
			return -1;
		}

		private string getConditionText(
			OffFatCondition condition)
		{
			return core.lang("BMI_STATUS_NORMAL");
		}

		/// <summary>
		/// A negative change moves the arrow down 25 pixels and a positive one resets it to 0. Zero
		/// leaves the last margin in place.
		/// </summary>
		private void setIconMargin(ImageView imgArrow, double changeValue)
		{
			var vp = (ViewGroup.MarginLayoutParams)imgArrow.LayoutParameters;

			if (changeValue > 0f)
			{
				vp.TopMargin = 0;
			}
			if (changeValue < 0f)
			{
				vp.TopMargin = 25;
			}

			imgArrow.LayoutParameters = vp;
		}

		#region gesture_detect
		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		/// <summary>
		/// Flings starting above y = 125 return without action. Otherwise a horizontal travel of
		/// more than 100 pixels selects the next month (leftward) or the previous month
		/// (rightward). Travel of 100 or less does nothing.
		/// </summary>
		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			if (e1.GetY() < 125)
			{
				return false;
			}

			// right to left swipe
			if (e1.GetX() - e2.GetX() > 100)
			{
				if (model == null)
					return false;
				
				model.next();
			}
			// left to right swipe
			else if (e1.GetX() - e2.GetX() < -100)
			{
				if (model == null)
					return false;
				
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
		/// Every touch is fed to the detector and consumed, which lets it see whole fling
		/// sequences.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}
		#endregion
	}
}
