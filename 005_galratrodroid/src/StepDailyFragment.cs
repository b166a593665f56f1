/*
 * Shows one day's step meter, distance and calories for the owner of a StepHistoryViewModel, which
 * OnAttach takes from the host context. Buttons and horizontal flings move to the next or previous
 * period. OnCreateView wires the views, subscribes OnDataUpdated, sets a daily duration and calls
 * today(). OnDataUpdated copies model.values into the local list on a "reload" update and redraws
 * through updateView. When the owner is the current user, the screen also offers a step-goal
 * dialog with a 1000–20000 picker. It also shows a button that opens the fitness app or its store
 * page if that device is connected. OnDestroyView disposes the views and unsubscribes from the
 * model.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using galratro.domain;
using galratro.application;
using Android.Support.V4.App;
using Android.Net;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;

namespace galratro.droid
{
	public class StepDailyFragment
		:Android.Support.V4.App.Fragment, View.IOnTouchListener, GestureDetector.IOnGestureListener
	{
		/// <summary>
		/// Set only in OnAttach. It stays null when the host does not implement
		/// IHistoryViewModelProvider or when its model is not a StepHistoryViewModel, and
		/// OnCreateView reads model.Owner without a null check.
		/// </summary>
		StepHistoryViewModel model;
		private galratro.application.AppCore core;
		View view;
		View viewSplit;
		ImageButton btnAfter;
		ImageButton btnBefore;
		TextView txtDuration;
		TextView lblDistanceTitle;
		TextView lblDistanceValue;
		TextView lblDistanceUnit;
		TextView lblCaloriesTitle;
		TextView lblCaloriesValue;
		TextView lblCaloriesUnit;
		Button btnSetStepTarget;
		StepMeterView StepMeterView;
		ImageView imgWalkman;
		/// <summary>
		/// These dialog fields are reassigned each time the goal dialog opens, so the nested
		/// handlers always refer to the newest dialog's views.
		/// </summary>
		Button btnCancel, btnOK;
		TextView txtTitle;
		TextView txtDescp;
		/// <summary>
		/// The goal in steps confirmed in a picker, always a multiple of 1000 from 1000 to 20000.
		/// It stays 0 until a picker OK is pressed and keeps its value across later dialogs.
		/// </summary>
		private int selectStep = 0;
		Button btnPicker;
		TextView txtTargetStep;
		GestureDetector gestureDetector;
		Button btnGoogleFit;

		/// <summary>
		/// Holds the model values copied on the last "reload". Only the first element is drawn.
		/// </summary>
		List<Step> values;

		#region implemented abstract members of Fragment

		public override void OnAttach(Android.Content.Context context)
		{
			base.OnAttach(context);
			if (context as IHistoryViewModelProvider != null)
				model = (context as IHistoryViewModelProvider).model as StepHistoryViewModel;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			core = ApplicationCore.instance;
			view = inflater.Inflate(Resource.Layout.step_daily_fragment, container, false);

			btnAfter = view.FindViewById<ImageButton>(Resource.Id.btn_after);
			btnBefore = view.FindViewById<ImageButton>(Resource.Id.btn_before);
			txtDuration = view.FindViewById<TextView>(Resource.Id.lbl_duration);
			lblDistanceTitle = view.FindViewById<TextView>(Resource.Id.lbl_walk_title);
			lblDistanceValue = view.FindViewById<TextView>(Resource.Id.lbl_walk_value);
			lblDistanceUnit = view.FindViewById<TextView>(Resource.Id.lbl_walk_unit);
			lblCaloriesTitle = view.FindViewById<TextView>(Resource.Id.lbl_calory_title);
			lblCaloriesValue = view.FindViewById<TextView>(Resource.Id.lbl_calory_value);
			lblCaloriesUnit = view.FindViewById<TextView>(Resource.Id.lbl_calory_unit);
			btnSetStepTarget = view.FindViewById<Button>(Resource.Id.btn_set_step_target);
			viewSplit = view.FindViewById<View>(Resource.Id.garment_line_type_1);

			StepMeterView = view.FindViewById<StepMeterView>(Resource.Id.step_meter_view);
			btnGoogleFit = view.FindViewById<Button>(Resource.Id.btn_google_fit);

			// googlefit
			var googleFit = core.ConnectedDevices.Where(x => x.id.Equals(DeviceIdentifier.GoogleFit)).FirstOrDefault();
			// The button shows only for the user's own data and only when a connected device has
			// the GoogleFit identifier.
			if (core.CurrentUser == model.Owner && googleFit != null)
				btnGoogleFit.Visibility = ViewStates.Visible;
			else
				btnGoogleFit.Visibility = ViewStates.Gone;

			// Every touch on the root view is fed to the gesture detector, which reports flings
			// back through OnFling.
			view.SetOnTouchListener(this);
			gestureDetector = new GestureDetector(this);

			lblDistanceTitle.Text = core.lang("DISTANCE");
			lblDistanceUnit.Text = core.lang("DISTANCE_UNIT");
			lblCaloriesTitle.Text = core.lang("CALORIE");
			lblCaloriesUnit.Text = core.lang("CALORIE_UNIT");
			btnGoogleFit.Text = core.lang("OPEN_GOOGLEFIT");

			btnGoogleFit.Click += (object sender, EventArgs e) =>
				{
					// decide googlefit android package. if installed, open.
					if (IsGoogleFitInstalled())
					{
						// An installed package is started through its launch intent, and otherwise
						// a store page opens with ActionView.
						var intent = this.Context.PackageManager.GetLaunchIntentForPackage(googleFitPackageName);
						StartActivity(intent);
					}
					else
					{
						// if not, open play store googlefit page
						var uri = Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + googleFitPackageName);
						var intent = new Intent(Intent.ActionView, uri);
						StartActivity(intent);
					}
				};

			btnAfter.Click += (object sender, EventArgs e) =>
				{
					// The null guards make a missing model turn taps into no-ops instead of
					// exceptions.
					if (model == null) return;
					model.next();
				};

			btnBefore.Click += (object sender, EventArgs e) =>
				{
					if (model == null) return;
					model.previous();
				};

			// FindViewById returns null when the layout lacks this id, so the divider is optional.
			if (viewSplit != null)
				viewSplit.Visibility = ApplicationCore.instance.CurrentUser.Equals(model.Owner) ? ViewStates.Visible : ViewStates.Gone;
			btnSetStepTarget.Visibility = ApplicationCore.instance.CurrentUser.Equals(model.Owner) ? ViewStates.Visible : ViewStates.Gone;
			btnSetStepTarget.Text = core.lang("SET_STEP_TARGET");
			btnSetStepTarget.Click += (sender, e) =>
				{
					// A new dialog is built on every click, and the picker labels and handlers are
					// re-created with it.
					Activity.RunOnUiThread(() =>
						{
							var alertDialog = new Dialog(Activity);
							alertDialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
							alertDialog.SetContentView(Resource.Layout.setting_step_goal_layout);
							imgWalkman = alertDialog.FindViewById<ImageView>(Resource.Id.img_walkman);
							btnCancel = alertDialog.FindViewById<Button>(Resource.Id.btn_cancel);
							btnOK = alertDialog.FindViewById<Button>(Resource.Id.btn_ok);
							txtTitle = alertDialog.FindViewById<TextView>(Resource.Id.txt_title);
							txtDescp = alertDialog.FindViewById<TextView>(Resource.Id.txt_descp);
							txtTargetStep = alertDialog.FindViewById<TextView>(Resource.Id.txt_target_step);
							btnPicker = alertDialog.FindViewById<Button>(Resource.Id.btn_picker);
							btnCancel.Text = core.lang("CANCEL");
							btnOK.Text = core.lang("OK");
							txtTitle.Text = core.lang("SET_STEPTARGET_TITLE");
							txtDescp.Text = core.lang("SET_STEPTARGET_DESCP");
							// The hint displays the default goal of 8000 until a value is picked.
							txtTargetStep.Hint = core.lang("DEFAULT_TARGET") + "8000" + core.lang("STEP_UNIT");
							if (!Activity.IsFinishing)
								alertDialog.Show();

							// Index i is labelled (i+1)*1000 plus the unit, so index 0 reads 1000,
							// index 7 reads 8000 and index 19 reads 20000. Both pickers below
							// share these labels.
							var pickerText = new string[20];
							var value = 0;
							for (int i = 0; i < 20; i++)
							{
								value = (i + 1) * 1000;
								pickerText[i] = value.ToString() + core.lang("STEP_UNIT");
							}

							btnCancel.Click += (ss, ee) =>
							{
								alertDialog.Dismiss();
							};

							btnOK.Click += (ss, ee) =>
								{
									// Sends whatever selectStep holds, which is 0 if no picker
									// value has been confirmed yet. Dismissing the dialog and
									// reloading happen only in Success.
									model.setStepGoal(selectStep, new AppResultHandler
										{
											Success = delegate(object result)
											{
												if (alertDialog.IsShowing)
													alertDialog.Dismiss();
												model.reload();
											}
										});
								};

							// Tapping the target text and tapping btnPicker open the same bottom
							// picker.
							txtTargetStep.Click += (ss, ee) =>
								{
									AlertDialog dialog = new AlertDialog.Builder(Context, galratro.droid.Resource.Style.BottomDialog).Create();
									// Places the picker at the bottom of the screen, full width,
									// 100 pixels up.
									WindowManagerLayoutParams wml = dialog.Window.Attributes;
									wml.Gravity = GravityFlags.Bottom;
									wml.Width = ViewGroup.LayoutParams.MatchParent;
									wml.Height = ViewGroup.LayoutParams.WrapContent;
									wml.X = 0;
									wml.Y = 100;

									var view = Activity.LayoutInflater.Inflate(Resource.Layout.dialog_picker, null, false);
									var picker = view.FindViewById<NumberPicker>(Resource.Id.min_picker);
									var title = view.FindViewById<TextView>(Resource.Id.txt_title);
									picker.MinValue = 0;
									picker.MaxValue = 19;
									picker.SetDisplayedValues(pickerText);
									var btnOK = view.FindViewById<Button>(Resource.Id.btn_ok);
									var btnCancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
									btnOK.Text = core.lang("OK");
									btnCancel.Text = core.lang("CANCEL");
									title.Text = "";
									btnOK.Click += delegate
									{
										// The picker index maps back to steps: index 7 gives 8000.
										// Goals under 8000 show walkman1, exactly 8000 shows
										// walkman2 and goals above it show walkman3.
										selectStep = (picker.Value + 1) * 1000;
										txtTargetStep.Text = core.lang("STEP_TARGET") + selectStep.ToString() + core.lang("STEP_UNIT");
										txtTargetStep.SetTextColor(Color.Black);

										if (selectStep < 8000)
										{
											imgWalkman.SetImageResource(Resource.Drawable.help_walkman1);
										}
										else if (selectStep > 8000)
										{
											imgWalkman.SetImageResource(Resource.Drawable.help_walkman3);
										}
										else
										{
											imgWalkman.SetImageResource(Resource.Drawable.help_walkman2);
										}
										dialog.Cancel();
										// this.btnOK is the goal dialog's OK field, not the
										// picker's local btnOK that shadows it here.
										this.btnOK.Enabled = true;
									};
									btnCancel.Click += delegate
									{
										dialog.Cancel();
									};
									dialog.SetView(view);
									dialog.Show();
								};
							btnPicker.Click += (ss, ee) =>
								{
									AlertDialog dialog = new AlertDialog.Builder(Context, galratro.droid.Resource.Style.BottomDialog).Create();
									WindowManagerLayoutParams wml = dialog.Window.Attributes;
									wml.Gravity = GravityFlags.Bottom;
									wml.Width = ViewGroup.LayoutParams.MatchParent;
									wml.Height = ViewGroup.LayoutParams.WrapContent;
									wml.X = 0;
									wml.Y = 100;

									var view = Activity.LayoutInflater.Inflate(Resource.Layout.dialog_picker, null, false);
									var picker = view.FindViewById<NumberPicker>(Resource.Id.min_picker);
									var title = view.FindViewById<TextView>(Resource.Id.txt_title);
									picker.MinValue = 0;
									picker.MaxValue = 19;
									picker.SetDisplayedValues(pickerText);
									var btnOK = view.FindViewById<Button>(Resource.Id.btn_ok);
									var btnCancel = view.FindViewById<Button>(Resource.Id.btn_cancel);
									btnOK.Text = core.lang("OK");
									btnCancel.Text = core.lang("CANCEL");
									title.Text = "";
									btnOK.Click += delegate
									{
										selectStep = (picker.Value + 1) * 1000;
										txtTargetStep.Text = core.lang("STEP_TARGET") + selectStep.ToString() + core.lang("STEP_UNIT");
										txtTargetStep.SetTextColor(Color.Black);

										if (selectStep < 8000)
										{
											imgWalkman.SetImageResource(Resource.Drawable.help_walkman1);
										}
										else if (selectStep > 8000)
										{
											imgWalkman.SetImageResource(Resource.Drawable.help_walkman3);
										}
										else
										{
											imgWalkman.SetImageResource(Resource.Drawable.help_walkman2);
										}
										dialog.Cancel();
										this.btnOK.Enabled = true;
									};
									btnCancel.Click += delegate
									{
										dialog.Cancel();
									};
									dialog.SetView(view);
									dialog.Show();
								};
						});
				};

			// The list is created before the subscription, so OnDataUpdated never sees a null
			// list.
			values = new List<Step>();

			// Subscribing before today() lets any DataUpdated that today() raises reach
			// OnDataUpdated.
			model.DataUpdated += OnDataUpdated;
			model.DurationType = Duration.Day;
			model.today();

			StepMeterView.Owner = model.Owner;
			// The first draw has an empty list, so both values show "--".
			updateView();
			return view;
		}

		/// <summary>
		/// GetPackageInfo throws when the package is absent, and any exception is treated as not
		/// installed.
		/// </summary>
		private bool IsGoogleFitInstalled()
		{
			var installed = false;
			try
			{
				this.Context.PackageManager.GetPackageInfo(googleFitPackageName, PackageInfoFlags.Activities);
				installed = true;
			}
			catch (Exception)
			{
				installed = false;
			}
			return installed;
		}

		private string googleFitPackageName = "com.google.android.apps.fitness";

		public override void OnDestroyView()
		{
			// Setting view to null makes callbacks already queued in OnDataUpdated return early,
			// and the unsubscription below stops new ones.
			view.Dispose();
			view = null;

			btnAfter.Dispose();
			btnAfter = null;

			btnBefore.Dispose();
			btnBefore = null;

			txtDuration.Dispose();
			txtDuration = null;

			lblDistanceTitle.Dispose();
			lblDistanceTitle = null;

			lblDistanceValue.Dispose();
			lblDistanceValue = null;

			lblDistanceUnit.Dispose();
			lblDistanceUnit = null;

			lblCaloriesTitle.Dispose();
			lblCaloriesTitle = null;

			lblCaloriesValue.Dispose();
			lblCaloriesValue = null;

			lblCaloriesUnit.Dispose();
			lblCaloriesUnit = null;

			btnSetStepTarget.Dispose();
			btnSetStepTarget = null;

			StepMeterView.Dispose();
			StepMeterView = null;

			model.DataUpdated -= OnDataUpdated;

			base.OnDestroyView();
		}
		#endregion

		void OnDataUpdated(object sender, DataUpdatedEventArgs e)
		{
			Activity.RunOnUiThread(() =>
				{
					if (view == null) return;
					// The list is always cleared and refilled only on "reload", so any other
					// update type leaves it empty and the labels show "--".
					values.Clear();
					if (e.UpdateType == "reload")
						values.AddRange(model.values);

					updateView();

					// After the empty state is drawn, a "clear" update requests a reload, whose
					// later "reload" update refills the list.
					if (e.UpdateType == "clear")
						model.reload();
				});
		}

		void updateView()
		{
			txtDuration.Text = model.Duration;

			// Gives null when there is no data for the period.
			StepMeterView.Value = values.FirstOrDefault();
			StepMeterView.Owner = model.Owner;
			StepMeterView.Invalidate();

			var report = model.report;

			var nonDataString = "--";
			var caloryFormat = "N0";
			var walkFormat = "0.0#";

			// Both labels show "--" unless a report exists and at least one value is loaded.
			lblDistanceValue.Text = report == null || values.Count == 0 ? nonDataString : AppCore.format(report.TotalDistance, walkFormat);
			lblCaloriesValue.Text = report == null || values.Count == 0 ? nonDataString : AppCore.format(report.TotalCalories, caloryFormat);
		}

		#region IOnGestureListener implementation

		public bool OnDown(MotionEvent e)
		{
			return false;
		}

		public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
		{
			// Flings that start above y = 125 are ignored.
			if (e1.GetY() < 125f) return false;

			// The horizontal travel must exceed 100 pixels. For example, a start x of 400 and an
			// end x of 250 give 150, which moves to next, while an end x of 550 gives -150, which
			// moves to previous. The method always returns false.
			if (e1.GetX() - e2.GetX() > 100)
			{
				if (model == null) return false;
				model.next();
			}
			else if (e1.GetX() - e2.GetX() < -100)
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

		#endregion

		#region IOnTouchListener Implementation

		/// <summary>
		/// Returning true keeps the move and up events coming to this view, and the detector needs
		/// them to recognise a fling.
		/// </summary>
		public bool OnTouch(View v, MotionEvent e)
		{
			gestureDetector.OnTouchEvent(e);
			return true;
		}

		#endregion
	}
}
