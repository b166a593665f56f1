/*
 * Shows one user's latest blood sugar, blood pressure and step values in a layout chosen by the
 * user's target disease, and opens the matching history screen on tap. The owner comes from the
 * constructor, or after recreation from the hid saved in the instance state. While resumed, the
 * fragment listens to AllUserHealthOverviewStatusUpdated and refills its text views on the UI
 * thread from owner.Overview.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;
using Android.Content;
using Android.Runtime;
using Android.Graphics;

namespace galratro.droid
{
	public class HumanStatusViewFragment : Android.Support.V4.App.Fragment, View.IOnClickListener
	{



		//target disease - 1高血壓2糖尿病3肥胖

		TextView txtBg;
		TextView txtBp;
		TextView txtStep;
		TextView txtBgDetail;
		TextView txtBpDetail;
		User owner;
		public HumanStatusViewFragment()
		{
		}
		public HumanStatusViewFragment(User owner)
		{
			this.owner = owner;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			// A fragment the system recreates comes through the parameterless constructor, so its
			// owner is found again from the hid saved with its state.
			if (savedInstanceState != null)
			{
				owner = ApplicationCore.instance.userWithHID(savedInstanceState.GetString("hid"));
			}

			base.OnCreate(savedInstanceState);
		}

		public override void OnSaveInstanceState(Bundle outState)
		{
			// Saving the hid lets OnCreate find the owner again when the system recreates the
			// fragment through the parameterless constructor.
			outState.PutString("hid", owner.Hid);
			base.OnSaveInstanceState(outState);
		}
		public override void OnResume()
		{
			base.OnResume();
			// The listener is attached only while resumed, and OnPause detaches it.
			ApplicationCore.instance.AllUserHealthOverviewStatusUpdated += OnViewStateChanged;
		}

		public override void OnPause()
		{
			base.OnPause();
			ApplicationCore.instance.AllUserHealthOverviewStatusUpdated -= OnViewStateChanged;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View v = null;
			int resId = -1;
			// Blood pressure, blood sugar and BMI owners each get their own layout; the same text
			// view ids are then looked up in whichever layout was inflated.
			switch (owner.targetdisease)
			{
				case UserTargetdisease.BloodPressure:
					resId = Resource.Layout.activity_human_bp;
					break;
				case UserTargetdisease.BloodSugar:
					resId = Resource.Layout.activity_human_bg;
					break;
				case UserTargetdisease.BMI:
					resId = Resource.Layout.activity_human_bmi;
					break;

			}
			v = inflater.Inflate(resId, container, false);
			txtBg = v.FindViewById<TextView>(Resource.Id.txtBg);
			txtBp = v.FindViewById<TextView>(Resource.Id.txtBp);
			txtStep = v.FindViewById<TextView>(Resource.Id.txtStep);

			var rl = v.FindViewById<RelativeLayout>(Resource.Id.rlHumanView);
			rl.SetOnClickListener(this);
			// The values are filled once at creation, before any update event arrives.
			OnViewStateChanged(this, EventArgs.Empty);
			return v;
		}
		public void OnClick(View v)
		{



			Type type = null;
			// The history activity is found by the measurement type that matches the target
			// disease, and the owner's hid goes with it.
			switch (owner.targetdisease)
			{
				case UserTargetdisease.BloodSugar:
					type = UIHelper.findHistoryActivity(typeof(BloodSugar));
					break;
				case UserTargetdisease.BloodPressure:
					type = UIHelper.findHistoryActivity(typeof(BloodPressure));
					break;

				case UserTargetdisease.BMI:
					type = UIHelper.findHistoryActivity(typeof(BMI));
					break;
			}

			Intent i = new Intent(v.Context, type);
			i.PutExtra("hid", owner.Hid);
			//不加可能造成多次跳轉
			i.SetFlags(ActivityFlags.ReorderToFront);

			v.Context.StartActivity(i);
		}

		void OnViewStateChanged(object sender, EventArgs e)
		{
			// The event can come from the shared core, so the update is posted to the UI thread.
			Activity.RunOnUiThread(() =>
			{
				updateView();
			});
		}

		
		private void updateView()
		{
			{
				HealthOverview overview = owner.Overview;
				// With no overview, both measurements show a not-measured text and steps show 0.
				if (overview == null)
				{
					txtBg.Text = "未量測";
					txtBp.Text = "未量測";
					txtStep.Text = "0";

					return;

				}


				// Each part falls back separately: missing blood sugar shows "0", missing blood
				// pressure shows empty, and missing steps show "0"; blood pressure is shown as
				// sys/dia, such as 120/80.
				txtBg.Text = overview.bgdata == null ? "0" : string.Format("{0}", overview.bgdata.bg);
				txtBp.Text = overview.bpdata == null ? "" : string.Format("{0}/{1}", overview.bpdata.sys, overview.bpdata.dia);
				txtStep.Text = overview.stepdata == null ? "0" : overview.stepdata.step.ToString();
				//輔助數值（量測日跟時段）
				if (txtBpDetail != null)
					txtBpDetail.Text = overview.bpdata == null ? "" : AppCore.format(overview.bpdata.date_time, "MM/dd");
				if (txtBgDetail != null)
					txtBgDetail.Text = overview.bgdata == null ? "" : string.Format("{0}{1}", AppCore.format(overview.bgdata.date_time, "MM/dd"), overview.bgdata.timeSlot);

			}
		}

	}
}
