/*
 * Shows a week of body-fat readings as a line chart with summary figures. OnAttach takes a
 * MeasureValueHistoryViewModel<BodyFat> from the hosting activity, and OnCreateView binds the
 * views, puts the model in week mode and calls thisWeek(). DataUpdated refills the source list
 * from model.values. updateView then draws the chart over model.Begin to model.End and fills the
 * body-fat and weight change figures from BodyFat.report(source). Arrow buttons and horizontal
 * flings step the model, and the result comes back through DataUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galratro.application;
using galratro.domain;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace galratro.droid {

public class BodyFatWeeklyFragment: Fragment, Android.Views.View.IOnTouchListener, Android.Views.GestureDetector.IOnGestureListener {
	
	private Android.Views.View view;
	private MeasureValueHistoryViewModel<BodyFat> model;

	/// <summary>
	/// Created at field initialisation so the updateView call in OnCreateView has a list to read
	/// before any update arrives.
	/// </summary>
	private List<BodyFat> source = new List<BodyFat>();

	private ImageButton btnAfter;
	private ImageButton btnBefore;
	private TextView txtDuration;

	private TextView txtFatChangedTitle;
	private TextView txtFatChangedValue;
	private TextView txtFatCondition;

	private TextView txtWeightChangedTitle;
	private TextView txtWeightChangedValue;
	private TextView txtWeightDecription;
	
	private TextView txtEmpty;
	private RelativeLayout rlEmpty;

	private ImageView imgFatArrow;
	private ImageView imgWeightArrow;

	private AppCore core;

	private BodyFatLineChartView bodyFatLineChartView;
	
	public override void OnAttach(Context context) {
		base.OnAttach(context);
		if (context is IHistoryViewModelProvider) {
			this.model = (MeasureValueHistoryViewModel<BodyFat>)((IHistoryViewModelProvider)context).model;
		}
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
		core = ApplicationCore.instance;

		view = inflater.Inflate(Resource.Layout.BodyFatWeeklyFragment, container, false);
		btnAfter = view.FindViewById<ImageButton> (Resource.Id.btnAfter);
		btnBefore = view.FindViewById<ImageButton> (Resource.Id.btnBefore);
		txtDuration = view.FindViewById<TextView> (Resource.Id.txtDuration);
		txtEmpty = view.FindViewById<TextView> (Resource.Id.emptyView);
		rlEmpty = view.FindViewById<RelativeLayout> (Resource.Id.rlEmpty);

		txtFatChangedTitle = view.FindViewById<TextView> (Resource.Id.txtFatChangedTitle);
		txtFatChangedValue = view.FindViewById<TextView> (Resource.Id.txtFatChangedValue);
		txtFatCondition = view.FindViewById<TextView> (Resource.Id.txtFatCondition);

		txtWeightChangedTitle = view.FindViewById<TextView> (Resource.Id.txtWeightChangedTitle);
		txtWeightChangedValue = view.FindViewById<TextView> (Resource.Id.txtWeightChangedValue);
		txtWeightDecription = view.FindViewById<TextView> (Resource.Id.txtWeightDecription);

		imgFatArrow = view.FindViewById<ImageView> (Resource.Id.imgFatArrow);
		imgWeightArrow = view.FindViewById<ImageView> (Resource.Id.imgWeightArrow);

		bodyFatLineChartView = view.FindViewById<BodyFatLineChartView> (Resource.Id.bodyFatLineChartView);

		view.SetOnTouchListener(this);

		gestureDetector = new GestureDetector(this);

		btnAfter.Click += (sender, e) => {
			if (model == null) {
				return;
			}
			model.next ();
		};
		btnBefore.Click += (sender, e) => {
			if (model == null) {
				return;
			}
			model.previous ();
		};

		// The handler is attached before thisWeek() is called, so a DataUpdated raised by that
		// call is handled. The chart's owner and duration are set once here, while its date range
		// is refreshed on every updateView.
		model.DataUpdated += OnDataUpdated;
		model.DurationType = Duration.Week;
		model.thisWeek ();
		bodyFatLineChartView.Owner = model.Owner;
		bodyFatLineChartView.Duration = model.DurationType;
		bodyFatLineChartView.setDateTimeRange (model.Begin, model.End);
		updateView ();

		return view;
	}

	/// <summary>
	/// Setting view to null makes later queued OnDataUpdated callbacks return early. The handler is
	/// removed because the model outlives this fragment's view.
	/// </summary>
	public override void OnDestroyView ()
	{
		btnAfter.Dispose ();
		btnAfter = null;
		btnBefore.Dispose ();
		btnBefore = null;
		txtDuration.Dispose ();
		txtDuration = null;
		view.Dispose ();
		view = null;
		this.model.DataUpdated -= OnDataUpdated;
		base.OnDestroyView ();
	}
	
	private void OnDataUpdated(object sender, DataUpdatedEventArgs e) {

		Activity.RunOnUiThread (() => {
			if (view == null) return;
			source.Clear ();
			if (e.UpdateType == "reload") {
				// The lock only coordinates with other code that locks the same model.values
				// instance while this copy runs.
				lock (model.values) {
					source.AddRange (this.model.values);
					updateView ();
				}
			} else {
				updateView();
			}
			if (e.UpdateType == "clear") {
				this.model.reload ();
			}
		});
	}

	private void updateView() {

		// RunOnUiThread runs the action immediately when already on the UI thread, so calls from
		// OnDataUpdated are not deferred again.
		Activity.RunOnUiThread (() => {
			// Builds a new list on each update, upcasting each BodyFat to MeasureValue for the
			// chart.
			bodyFatLineChartView.Values = source.Select (data => (MeasureValue) data).ToList ();
			bodyFatLineChartView.setDateTimeRange (model.Begin, model.End);
			txtDuration.Text = this.model.Duration;

			txtFatChangedTitle.Text = core.lang ("BODY_FAT_CHANGE_VALUE");
			txtWeightChangedTitle.Text = core.lang ("BODY_WEIGHT_CHANGE_VALUE");

			var bodyFatReport = BodyFat.report (source);
			var emptyDefaultValue = "--";
		
			// The figure is shown as an absolute value, and the arrow below carries the sign. For
			// example, -0.8 shows "0.8" with displayweight_down and a top margin of 25.
			txtFatChangedValue.Text = bodyFatReport == null ? emptyDefaultValue : AppCore.format (Math.Abs(bodyFatReport.BodyFatChanges), String.Empty);
		
			if(!bodyFatReport.BodyFatChanges.Equals(0)) {
				imgFatArrow.Visibility = ViewStates.Visible;
				
				if(bodyFatReport.BodyFatChanges > 0){
					imgFatArrow.SetBackgroundResource(Resource.Drawable.displayweight_up);
				}
				
				if(bodyFatReport.BodyFatChanges < 0){
					imgFatArrow.SetBackgroundResource(Resource.Drawable.displayweight_down);
				}
				setIconMargin(imgFatArrow, bodyFatReport.BodyFatChanges);
			}else {
				imgFatArrow.Visibility = ViewStates.Gone;
			}
		
			// The condition label is based on source[0], and the Count check guards that index.
			txtFatCondition.Text = source.Count > 0 && core.check (source[0], model.Owner) == BodyFatCondition.Normal ? core.lang ("NORMAL") : core.lang("FAT");
			txtFatCondition.Visibility = ViewStates.Visible;
			txtFatCondition.SetBackgroundColor (Color.ParseColor (source.Count > 0 ? core.color (source[0], model.Owner) : core.color (BodyFatCondition.Normal)));
		
			txtWeightChangedValue.Text = bodyFatReport == null ? emptyDefaultValue : AppCore.format (Math.Abs(bodyFatReport.WeightChanges), String.Empty);
			// Builds "{oldest}{unit} - {newest}{unit}". For example, weights 60.5 and 59.8 with
			// unit U give "60.5U - 59.8U".
			txtWeightDecription.Text = String.Format ("{0}{2} - {1}{2}", bodyFatReport == null ? emptyDefaultValue : AppCore.format ((bodyFatReport.OldestWeight), String.Empty), bodyFatReport == null ? emptyDefaultValue : AppCore.format ((bodyFatReport.NewestWeight), String.Empty), core.lang ("WEIGHT_UNIT"));
		
			if(!bodyFatReport.WeightChanges.Equals(0)) {
				imgWeightArrow.Visibility = ViewStates.Visible;
				
				if(bodyFatReport.WeightChanges > 0){
					imgWeightArrow.SetBackgroundResource(Resource.Drawable.displayweight_up);
				} 
			
				if(bodyFatReport.WeightChanges < 0){
					imgWeightArrow.SetBackgroundResource(Resource.Drawable.displayweight_down);
				} 
				
				setIconMargin(imgWeightArrow, bodyFatReport.WeightChanges);
			}else {
				imgWeightArrow.Visibility = ViewStates.Gone;
			}

			bodyFatLineChartView.Invalidate ();
			rlEmpty.Visibility = source.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
			txtEmpty.Text = core.lang ("MSG_VALUES_IS_EMPTY");
		});
	}

	/// <summary>
	/// Positive changes use top margin 0 and negative changes use 25, so the two arrow drawables
	/// sit at different heights. Zero leaves the margin unchanged. Reassigning LayoutParameters
	/// makes the view apply the new margin.
	/// </summary>
	private void setIconMargin(ImageView imgArrow, double changeValue) {
		var param = (ViewGroup.MarginLayoutParams) imgArrow.LayoutParameters;
		if (changeValue > 0) {
			param.TopMargin = 0;
		}
		if (changeValue < 0) {
			param.TopMargin = 25;	
		}
		imgArrow.LayoutParameters = param;
	}

	private GestureDetector gestureDetector;

	public bool OnDown(MotionEvent e) {
		return false;
	}
	
	public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) {
		// Same thresholds as the daily view: flings starting within 125 px of the top are ignored,
		// and a horizontal move of more than 100 px steps next() or previous() depending on
		// direction.
		if(e1.GetY() < 125) {
			return false;
		} else if (e1.GetX() - e2.GetX() > 100) {
			if (model == null) {
				return false;
			}
			model.next();
		} else if (e1.GetX() - e2.GetX() < -100) {
			if (model == null) {
				return false;
			}
			model.previous();
		}
		return false;
	}
	
	public void OnLongPress(MotionEvent e) {
	}
	
	public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) {
		return false;
	}
	
	public void OnShowPress(MotionEvent e) {
	}
	
	public bool OnSingleTapUp(MotionEvent e) {
		return false;
	}

	public bool OnTouch(View v, MotionEvent e) {
		gestureDetector.OnTouchEvent(e);
		// Returning true keeps the touch stream flowing to this listener, so the detector sees the
		// complete gesture.
		return true;
	}

}

} // namespace galratro.droid
