/*
 * Shows a user's latest health readings in a layout chosen by the user's target disease and opens
 * the matching history screen when tapped. It holds one inflated child at a time. Setting Owner to
 * a different user first runs destoryView, which disposes the text views and removes the old
 * child. It then runs createView, which inflates the blood pressure, blood sugar or BMI report
 * layout for the user's targetdisease and fills it from the user's Overview. The view registers
 * itself as click listener on the layout's relativeLayout. A click opens the history activity that
 * UIHelper.findHistoryActivity returns for that disease's record type, passing the user's Hid.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using galratro.domain;
using Android.Content.Res;
using Android.Util;
using System.Timers;
namespace galratro.droid
{
    public class HumanStatusView : ViewGroup, View.IOnClickListener
    {
        private TextView txtBg;

        private TextView txtBp;

        private TextView txtStep;

        private View subview;

        private galratro.domain.User owner;

        public HumanStatusView(Context context) : base(context)
        {
            this.Initialize();
        }

        public HumanStatusView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.Initialize();
        }

        public HumanStatusView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.Initialize();
        }

        private void Initialize()
        {
        }

        public domain.User Owner
        {
            get
            {
                return this.owner;
            }

            set
            {
                // Assigning the same reference again does nothing. Assigning null clears the child
                // and leaves the view empty, since createView returns at once.
                if (this.owner == value)
                {
                    return;
                }
                this.destoryView();
                this.owner = value;
                this.createView();
            }
        }

        private void destoryView()
        {
            if (this.txtBp != null)
            {
                this.txtBp.Dispose();
            }

            this.txtBp = null;
            if (this.txtBg != null)
            {
                this.txtBg.Dispose();
            }

            this.txtBg = null;
            if (this.txtStep != null)
            {
                this.txtStep.Dispose();
            }

            this.txtStep = null;
            if (this.subview != null)
            {
                this.RemoveView(this.subview);
                this.subview.Dispose();
            }

            this.subview = null;
        }

        private void createView()
        {
            if (this.owner == null)
            {
                return;
            }
            LayoutInflater inflater = (LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService);
            var viewId = -1;
            // Any other targetdisease falls back to the blood pressure layout.
            switch (this.owner.targetdisease)
            {
                case domain.UserTargetdisease.BloodPressure:
                    viewId = Resource.Layout.view_report_bp;
                    break;
                case domain.UserTargetdisease.BloodSugar:
                    viewId = Resource.Layout.view_report_glucose;
                    break;
                case domain.UserTargetdisease.BMI:
                    viewId = Resource.Layout.view_report_bmi;
                    break;
                default:
                    viewId = Resource.Layout.view_report_bp;
                    break;
            }
            // Inflated with this view as parent for layout params but not attached, then added
            // explicitly with AddView.
            this.subview = inflater.Inflate(viewId, this, false);
            // A layout may lack some of these ids; the matching field then stays null and
            // updateView skips it.
            this.txtBg = this.subview.FindViewById<TextView>(Resource.Id.txtBg);
            this.txtBp = this.subview.FindViewById<TextView>(Resource.Id.txtBp);
            this.txtStep = this.subview.FindViewById<TextView>(Resource.Id.txtStep);
            this.subview.FindViewById<RelativeLayout>(Resource.Id.relativeLayout).SetOnClickListener(this);
            this.AddView(this.subview);
            this.updateView();
        }

        public void OnClick(View v)
        {
            System.Type type = null;
            switch (this.owner.targetdisease)
            {
                case galratro.domain.UserTargetdisease.BloodSugar:
                    type = galratro.droid.UIHelper.findHistoryActivity(typeof(galratro.domain.BloodSugar));
                    break;
                case galratro.domain.UserTargetdisease.BloodPressure:
                    type = galratro.droid.UIHelper.findHistoryActivity(typeof(galratro.domain.BloodPressure));
                    break;
                case galratro.domain.UserTargetdisease.BMI:
                    type = galratro.droid.UIHelper.findHistoryActivity(typeof(galratro.domain.BMI));
                    break;
            }
            var activityIntent = new Intent(v.Context, type);
            activityIntent.PutExtra("hid", this.owner.Hid);
            // ReorderToFront brings an existing instance of that history activity to the front
            // instead of stacking a new one.
            activityIntent.SetFlags(ActivityFlags.ReorderToFront);
            v.Context.StartActivity(activityIntent);
        }

        private void updateView()
        {
            // With no Overview, blood sugar and pressure show a fixed placeholder text and steps
            // show 0. Otherwise each missing reading has its own fallback (blood sugar 0, pressure
            // empty, steps 0), and a pressure of sys 120 and dia 80 shows as 120/80.
            galratro.domain.HealthOverview ov = this.owner.Overview;
            if (ov == null)
            {
                if (this.txtBg != null) this.txtBg.Text = "未量測";
                if (this.txtBp != null) this.txtBp.Text = "未量測";
                if (this.txtStep != null) this.txtStep.Text = "0";
                return;
            }
            if (this.txtBg != null) this.txtBg.Text = ov.bgdata == null ? "0" : string.Format("{0}", ov.bgdata.bg);
            if (this.txtBp != null) this.txtBp.Text = ov.bpdata == null ? "" : string.Format("{0}/{1}", ov.bpdata.sys, ov.bpdata.dia);
            if (this.txtStep != null) this.txtStep.Text = ov.stepdata == null ? "0" : ov.stepdata.step.ToString();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
