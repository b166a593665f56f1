/*
 * Holds a set of fragments all marked obsolete, most of which do nothing beyond calling the base
 * lifecycle methods. The ones with behavior share one pattern: a MeasureValueHistoryViewModel
 * decides which period is shown, buttons move it backward or forward, and the model's DataUpdated
 * event triggers a UI refresh. MeasureValueCommonFragment pushes its Start and End into the model
 * and reloads it, and MeasureValueListFragment builds on that to redraw a list adapter whenever
 * the model reports new data.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using galratro.application;
using Android.Widget;
using Android.App;
using Android.Support.V4.View;
using Android.Content;

namespace galratro.droid {
	/// <summary>
	/// Creates its own view model in OnCreate instead of taking one from the host, starting on
	/// today with a one-day period.
	/// </summary>
	[Obsolete("deprecated")]
	public class MeasureValuePageViewFragment<T> : Android.Support.V4.App.Fragment {

		protected MeasureValueHistoryViewModel<T> model;
		TextView txtDuration;

		public override void OnCreate (Bundle savedInstanceState) {

			base.OnCreate (savedInstanceState);

			model = new MeasureValueHistoryViewModel<T>(ApplicationCore.instance);
			// today() runs before the period type is set to Day.
			model.today ();
            model.DurationType = Duration.Day;
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState) {

			var view = inflater.Inflate (Resource.Layout.measure_view_pager, container, false);

			txtDuration = view.FindViewById<TextView> (Resource.Id.txtDuration);

			var btnBefore = view.FindViewById<Button> (Resource.Id.btnBefore);
			var btnAfter = view.FindViewById<Button> (Resource.Id.btnAfter);

			// The buttons only move the model to the previous or next period; the duration label
			// is refreshed in replaceFragment.
			btnBefore.Click += (sender, e) => {

				model.previous();

			};

			btnAfter.Click += (sender, e) => {
				
				model.next();
			};

			return view;
		}

		/// <summary>
		/// Replaces the content of the scrollViewLinear container with the given fragment, then
		/// shows the model's current duration text.
		/// </summary>
		void replaceFragment(Android.Support.V4.App.Fragment fragment, int linear) {

			var trans = Activity.SupportFragmentManager.BeginTransaction();
			trans.Replace (Resource.Id.scrollViewLinear, fragment);
			trans.Commit ();

			txtDuration.Text = model.Duration;

		}
	}

	[Obsolete("deprecated")]
	public class MeasureValueLineChartFragment : Android.App.Fragment
	{
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.measure_line_chart_view, container, false);
		}
	}

	/// <summary>
	/// A list of measured values whose adapter is refreshed on the UI thread each time the
	/// inherited model raises DataUpdated; adapter is a public field read here but never assigned
	/// in this class.
	/// </summary>
	[Obsolete("deprecated")]
	public class MeasureValueListFragment<T> : MeasureValueCommonFragment<T> {

		public MeasureValueListAdapter<T> adapter;
		ListView lvValues;

		public override void OnCreate(Bundle savedInstanceState) {

			base.OnCreate (savedInstanceState);

			// The handler is attached in OnCreate and is not removed in this class.
			model.DataUpdated += (sender, e) => {
				Activity.RunOnUiThread (() => {
					adapter.NotifyDataSetChanged();
				});
			};
        }

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {

			// The layout is inflated only once, so a recreated view reuses the same ListView and
			// adapter binding.
			if (view == null) {
				
				view = inflater.Inflate (Resource.Layout.measure_list_view, container, false);

				lvValues = (ListView)view.FindViewById (Resource.Id.lvValues);
				lvValues.Adapter = adapter;
			}
			// Runs on every OnCreateView, so each time the view is shown the model is reset to
			// Start and End and reloaded.
			Update ();

			return view;
		}
	}

    /// <summary>
    /// Base for the list fragment: keeps a period (Start, End) and a values list, and Update copies
    /// that period into the model and reloads it.
    /// </summary>
    [Obsolete("deprecated")]
	public class MeasureValueCommonFragment<T> : Android.Support.V4.App.Fragment {
		protected MeasureValueHistoryViewModel<T> model;
		protected Android.Views.View view;

		public DateTime Start;
		public DateTime End;
		public IList<T> values;

		public override void OnCreate(Bundle savedInstanceState) {

			base.OnCreate (savedInstanceState);

			// values starts empty in OnCreate, so subclasses calling base.OnCreate get a fresh
			// list.
			values = new List<T> ();
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// With this two-argument Inflate overload the layout is attached to container when
			// container is non-null, and the method then returns the base result rather than view.
			view = inflater.Inflate (Resource.Layout.measure_history, container);
			setLayout ();

			Update ();

			return base.OnCreateView (inflater, container, savedInstanceState);
		}

		void setLayout() {

			view.FindViewById<TextView> (Resource.Id.txtDurationTitle);
			view.FindViewById<TextView> (Resource.Id.txtDuration);
		}

		/// <summary>
		/// Start and End are public fields; left unset they hold default(DateTime), which is what
		/// reaches the model.
		/// </summary>
		public void Update() {
			
			model.Begin = Start;
			model.End = End;

			model.reload ();
		}
    }

	/// <summary>
	/// This and the fragment classes after it only call the base lifecycle methods or have no
	/// members.
	/// </summary>
	[Obsolete("deprecated")]
	public class BloodPresureChartContainerFragment : Android.Support.V4.App.Fragment {
		public override void OnCreate(Bundle savedInstanceState) {

			base.OnCreate(savedInstanceState);

		}
	}

	[Obsolete("deprecated")]
	public class BloodPresureViewFragment : Android.Support.V4.App.Fragment {
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}
	}

    [Obsolete("deprecated")]
    public class BloodSugarChartContainerFragment : Android.Support.V4.App.Fragment {
		public override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
		}
	}

	[Obsolete("deprecated")]
	public class PulseChartContainerFragment : Android.Support.V4.App.Fragment {

	}

	[Obsolete("deprecated")]
	public class PulseViewFragment : Android.App.Fragment
	{
	}

	[Obsolete("deprecated")]
	public class BodyFatViewFragment : Android.App.Fragment {
		public override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}

	[Obsolete("deprecated")]
	public class BmiViewFragment : Android.App.Fragment {
		public override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}

	[Obsolete("deprecated")]
	public class TemperatureViewFragment : Android.App.Fragment {
		public override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}

	[Obsolete("deprecated")]
	public class TemperatureTopFragment : Android.App.Fragment {
		public override void OnCreate(Bundle savedInstanceState) {
			base.OnCreate(savedInstanceState);
		}

		public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return base.OnCreateView(inflater, container, savedInstanceState);
		}
	}

	[Obsolete("deprecated")]
	public class StepViewFragment : Android.App.Fragment {

		Android.Views.View view;

		public override void OnCreate(Bundle savedInstanceState) {

			base.OnCreate(savedInstanceState);

		}


	}
}
