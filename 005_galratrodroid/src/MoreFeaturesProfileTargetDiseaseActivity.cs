/*
 * Lets the user choose a target disease, blood pressure or blood sugar, and for blood sugar enter
 * an A1c value or mark it as unknown. The starting choice and A1c come from the "targetdisease"
 * and "a1c" intent extras. After a confirmation dialog, both are returned as an Ok result under
 * the same extra names. "N" marks an unknown A1c on the way in and on the way out, and the A1c
 * section is visible only while blood sugar is selected.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using galratro.application;
using galratro.domain;
using AlertDialog = Android.App.AlertDialog;

namespace galratro.droid
{
    [Activity(Label = "MoreFeaturesProfileTargetDiseaseActivity")]
    public class MoreFeaturesProfileTargetDiseaseActivity : ActivityBase
    {
        private EditText txtA1c;
        private ImageButton btnBack;
        private RelativeLayout rlSugarContent;
        private RadioButton btnPressure;
        private RadioButton btnSugar;
        private Button btnOK;
        private CheckBox btnDoNotKnow;
        private TextView txtQuestion;
        private TextView txtSugarQuestion;
        private TextView txtTitle;
        private galratro.application.AppCore core;
        private galratro.application.MoreFeaturesProfileTargetDiseaseViewModel model;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            core = ApplicationCore.instance;
            model = new MoreFeaturesProfileTargetDiseaseViewModel(core);

            InitUI();
        }

        private void InitUI()
        {
            // A missing "targetdisease" extra gives 0, which is cast to UserTargetdisease as it
            // stands.
            int targetDisease = Intent.GetIntExtra("targetdisease", 0);
            // The radio button handlers and the OK dialog capture this local, so it holds the
            // latest selection until the result is built.
            var targetDissease = (UserTargetdisease)targetDisease;
            string a1c = Intent.GetStringExtra("a1c");

            SetContentView(Resource.Layout.MoreFeatureProfileTargetDiseasepage2);
            txtTitle = FindViewById<TextView>(Resource.Id.txt_title);
            txtTitle.Text = core.lang("TARGET_DISEASE");

            rlSugarContent = FindViewById<RelativeLayout>(Resource.Id.rl_sugarcontent);
            rlSugarContent.Visibility = (targetDissease == UserTargetdisease.BloodSugar) ? ViewStates.Visible : ViewStates.Gone;

            btnPressure = FindViewById<RadioButton>(Resource.Id.btn_pressure);
            btnPressure.Text = core.lang("HYPERTENSION");
            // Both buttons are checked from the incoming value before their handlers are attached,
            // so setting the initial state triggers no handler.
            btnPressure.Checked = targetDissease == UserTargetdisease.BloodPressure;
            btnPressure.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
            {
                // Unchecking does nothing here; the sugar handler hides the A1c section when its
                // own button is unchecked.
                if (btnPressure.Checked)
                {
                    targetDissease = UserTargetdisease.BloodPressure;
                }
            };

            btnSugar = FindViewById<RadioButton>(Resource.Id.btn_sugar);
            btnSugar.Text = core.lang("DIABETES");
            btnSugar.Checked = targetDissease == UserTargetdisease.BloodSugar;
            btnSugar.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
            {
                if (btnSugar.Checked)
                {
                    targetDissease = UserTargetdisease.BloodSugar;
                }
                // Runs on both check and uncheck, so the A1c section follows the sugar button
                // either way.
                rlSugarContent.Visibility = btnSugar.Checked ? ViewStates.Visible : ViewStates.Gone;
            };

            btnBack = FindViewById<ImageButton>(Resource.Id.btn_back);
            btnBack.Click += (object sender, EventArgs e) =>
            {
                Finish();
            };

            btnOK = FindViewById<Button>(Resource.Id.btn_ok);
            btnOK.Text = core.lang("CONFIRM");
            btnOK.Click += (object sender, EventArgs e) =>
            {
                new AlertDialog.Builder(this)
                .SetMessage(core.lang("TARGET_DISEASE_CHANGED"))
                .SetPositiveButton(core.lang("CONFIRM"), (b, d) =>
                {
                    // btnDoNotKnow and txtA1c are looked up further down in InitUI, which works
                    // because this runs only on a click after InitUI is done. While "do not know"
                    // is ticked, "N" is returned whatever the field holds.
                    a1c = btnDoNotKnow.Checked ? "N" : txtA1c.Text;

                    Intent retIntent = new Intent(this, typeof(MoreFeatureProfileActivity));
                    retIntent.PutExtra("targetdisease", (int)targetDissease);
                    retIntent.PutExtra("a1c", a1c);
                    SetResult(Result.Ok, retIntent);
                    Finish();
                })
                .Show();
            };

            txtA1c = FindViewById<EditText>(Resource.Id.txt_a1c);
            btnDoNotKnow = FindViewById<CheckBox>(Resource.Id.btn_do_not_know);

            // Example: an incoming "N" leaves the field empty and disabled and ticks the checkbox,
            // while "6.5" fills the field and leaves it enabled.
            txtA1c.Text = (a1c == "N") ? string.Empty : a1c;
            txtA1c.Hint = core.lang("A1C");
            txtA1c.Enabled = a1c != "N";

            txtQuestion = FindViewById<TextView>(Resource.Id.txt_question);
            txtQuestion.Text = core.lang("MSG_QUESTION_TARGET_DISEASE");

            txtSugarQuestion = FindViewById<TextView>(Resource.Id.txt_sugar_question);
            txtSugarQuestion.Text = core.lang("MSG_QUESTION_SUGAR");

            btnDoNotKnow.Text = ApplicationCore.instance.lang("DoNotKnow");
            // Set before the handler is attached, so the incoming value is not cleared.
            btnDoNotKnow.Checked = a1c == "N";
            btnDoNotKnow.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs e) =>
            {
                // Both ticking and unticking clear the field; unticking also re-enables it for a
                // new value.
                txtA1c.Text = string.Empty;
                txtA1c.Enabled = !e.IsChecked;
            };

        }


        protected override void OnDestroy()
        {
            // Views are disposed and their fields cleared before base.OnDestroy.
            txtA1c.Dispose();
            btnBack.Dispose();
            rlSugarContent.Dispose();
            btnPressure.Dispose();
            btnSugar.Dispose();
            btnOK.Dispose();
            txtQuestion.Dispose();
            txtSugarQuestion.Dispose();

            txtA1c = null;
            btnBack = null;
            rlSugarContent = null;
            btnPressure = null;
            btnSugar = null;
            btnOK = null;
            txtQuestion = null;
            txtSugarQuestion = null;

            base.OnDestroy();
        }
    }
}
