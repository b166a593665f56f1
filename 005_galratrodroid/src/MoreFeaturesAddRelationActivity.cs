/*
 * Lets the user add a relation by entering a HID and choosing a family title, then submits both
 * through AddRelationViewModel.addRelation. Titles come from FamilyTitleList, whose Values are
 * shown in a bottom NumberPicker dialog. The Key at the chosen position is what gets submitted,
 * tracked through the local pickerSelectedIndex that both the dialog's OK handler and the confirm
 * button's handler capture. On success the screen closes; on failure the exception message is
 * shown on the UI thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using galratro.application;
using Android.Content.PM;
using Android.Support.V7.App;
using Android.Views;
using Android.Support.V4.View;
using System.Linq;
using static galratro.application.AddRelationViewModel;
using Android.Gms.Common.Apis;

namespace galratro.droid
{
    [Activity(Label = "MoreFeaturesAddRelationActivity")]
    public class MoreFeaturesAddRelationActivity : ActivityBase
    {
        private TextView txtTitle;
        private TextView txtRelationMessage;
        private TextView txtRelation;
        private EditText txtHID;
        private Button btnOK;
        private ImageButton btnBack;
        private AppCore core;
        private AddRelationViewModel model;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            core = ApplicationCore.instance;

            model = new AddRelationViewModel(core);
            initUI();
        }

        private void initUI()
        {
            SetContentView(Resource.Layout.more_features_add_relation);
            txtTitle = FindViewById<TextView>(Resource.Id.txtToolbarTitle);
            txtTitle.Text = core.lang("ADD_RELATION");


            txtRelationMessage = FindViewById<TextView>(Resource.Id.txtRelationMessage);
            txtRelationMessage.Text = core.lang("MSG_ADD_RELATION");

           
            txtHID = FindViewById<EditText>(Resource.Id.txtHID);
            txtHID.Hint = core.lang("ADD_HID_HINT");

            var dicFamily = ApplicationCore.instance.FamilyTitleList;
            // Captured by the closures below. It starts at 0, so confirming without opening the
            // picker submits the first key.
            int pickerSelectedIndex = 0;


            btnBack = FindViewById<ImageButton>(Resource.Id.toolbar_back_burron);
            btnBack.Click += delegate(object sender, EventArgs e)
            {
                this.Finish();
            };

            btnOK = FindViewById<Button>(Resource.Id.btnOK);
            btnOK.Text = core.lang("CONFIRM");
                btnOK.Click += delegate(object sender, EventArgs e)
            {
              
                // Keys and Values are indexed at the same position, so the submitted key matches
                // the title that was shown in the picker.
                model.addRelation(txtHID.Text, dicFamily.Keys.ToArray()[pickerSelectedIndex],
                    new AppResultHandler
                    {
                        Success = new AppResultHandler.SuccessDelegate(delegate (object result)
                        {
                            this.Finish();

                        }),
                        Fail = new AppResultHandler.FailDelegate(delegate (Exception ex)
                        {
                            // Only the failure path is sent through RunOnUiThread before it
                            // touches the UI; the success path calls Finish directly.
                            RunOnUiThread(() =>
                            {
                                showErrorMessage(ex.Message);
                            });
                        })
                    });
            };

           txtRelation = FindViewById<TextView>(Resource.Id.txtRelation);
            txtRelation.Hint = ApplicationCore.instance.lang("FamilyTitle");

            txtRelation.Click += delegate (object b, EventArgs d)
            {

                // The dialog sits at the bottom of the screen at full width, offset 50 px on Y.
                var dialog = new Android.App.AlertDialog.Builder(this.Window.Context, Resource.Style.CustomDialog).Create();
                WindowManagerLayoutParams l = dialog.Window.Attributes;
                l.Gravity = GravityFlags.Bottom;
                l.Width = ViewGroup.LayoutParams.MatchParent;
                l.Height = ViewGroup.LayoutParams.WrapContent;
                l.X = 0;
                l.Y = 50;

                View view = this.LayoutInflater.Inflate(Resource.Layout.more_features_choose_title, null, false);


                TextView txt_title = view.FindViewById<TextView>(Resource.Id.txtToolbarTitle);
                NumberPicker pickerLeft = view.FindViewById<NumberPicker>(Resource.Id.numberPickerLeft);
                txt_title.Text = core.lang("CHOOSE_TITLE");                

                pickerLeft.MinValue
                    = 0;
                // With a range of 0 to Count-1, the picker's Value is directly an index into the
                // displayed Values array.
                pickerLeft.MaxValue = dicFamily.Count - 1;

                pickerLeft.Value = pickerSelectedIndex;
                pickerLeft.SetDisplayedValues(dicFamily.Values.ToArray());
            

                Button okButton =  view.FindViewById<Button>(Resource.Id.btnOK);
         
                Button cancelButton =  view.FindViewById<Button>(Resource.Id.btnCancel);

                okButton.Text = ApplicationCore.instance.lang("OK");
                okButton.Click += delegate (object e, EventArgs o)
                {
                    // The label and the stored index are updated together, so the text shown
                    // always matches the key that will be submitted.
                    txtRelation.Text = dicFamily.Values.ToArray()[pickerLeft.Value];
                    pickerSelectedIndex = pickerLeft.Value;
                    dialog.Cancel();
         
                };

                cancelButton.Text = ApplicationCore.instance.lang("CANCEL");
                cancelButton.Click += delegate (object p, EventArgs r)
                {
                    dialog.Cancel();
                };

                dialog.SetView(view);
                dialog.Show();
            };
        }




        /// <summary>
        /// Disposes each view wrapper and clears its field before the base teardown runs.
        /// </summary>
        protected override void OnDestroy()
        {
            txtTitle.Dispose();
            txtTitle = null;

            txtRelationMessage.Dispose();
            txtRelationMessage = null;


            txtHID.Dispose();
            txtHID = null;

            btnOK.Dispose();
            btnOK = null;

            btnBack.Dispose();
            btnBack = null;

            txtRelation.Dispose();
            txtRelation = null;
            base.OnDestroy();
        }
    }
}
