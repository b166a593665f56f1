/*
 * Shows the notification settings list. The ListView is bound to an empty list and a NotifyAdapter
 * first; then model.getNotification fills the list with three toggles (step goal, WARNING,
 * BT_NOTIFY) taken from the returned Notification. The Success handler appends the rows and posts
 * NotifyDataSetChanged to the UI thread. Fail shows the exception message on the UI thread. The
 * back button finishes the activity.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Activity(Label = "NotifySettingActivity")]
    public class NotifySettingActivity : ActivityBase
    {
        ImageButton btnBack;
        ListView lvValues;
        NotifySettingViewModel model;
        AppCore core;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            core = ApplicationCore.instance;
            model = new NotifySettingViewModel(ApplicationCore.instance);

            InitUI();
        }

        private void InitUI()
        {
            this.SetContentView(Resource.Layout.activity_notifyset);

            lvValues = FindViewById<ListView>(Resource.Id.lvValues);

            List<NotivfySet> lstNotifySet = new List<NotivfySet>();
            // lstNotifySet is the object the Success handler appends to later, so the rows appear
            // only after that callback calls NotifyDataSetChanged. Until then the list is empty.
            NotifyAdapter adapter = new NotifyAdapter(this, lstNotifySet,model);
            lvValues.Adapter = adapter;

            model.getNotification(new AppResultHandler()
            {
                Success = delegate (object result)
                {
                    // result must be a galratro.domain.Notification, or the cast throws. The order
                    // of the three Add calls is the order the rows are shown.
                    galratro.domain.Notification notification = (galratro.domain.Notification)result;
                    lstNotifySet.Add(new NotivfySet() { Msg = core.lang("NOTIFICATION_STEP_GOAL"), Checked = notification.step });
                    lstNotifySet.Add(new NotivfySet() { Msg = core.lang("WARNING"), Checked = notification.warning });
                    lstNotifySet.Add(new NotivfySet() { Msg = core.lang("BT_NOTIFY"), Checked = notification.btstart});

                    RunOnUiThread(() =>
                    {
                        adapter.NotifyDataSetChanged();
                    });
                },
                Fail = (ex) =>
                {
                    RunOnUiThread(() =>
                    {
                        showErrorMessage(ex.Message);
                    });
                }
            });


            btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            btnBack.Click += (sender, e) =>
            {
                this.Finish();
            };
        }

        protected override void OnDestroy()
        {
            btnBack.Dispose();
            btnBack = null;
            lvValues.Dispose();
            lvValues = null;

            base.OnDestroy();
        }
    }
}
