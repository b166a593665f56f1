/*
 * Lists health service cases: it builds an empty list, wraps it in a HealthServiceAdapter, and
 * asks HealthServiceViewModel for the cases. A successful result replaces the list contents and
 * refreshes the view on the UI thread. A failure shows an error message instead. The back button
 * just finishes the activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using galratro.application;
using static Android.Manifest;

namespace galratro.droid
{
    [Activity(Label = "HealthServiceActivity")]
    public class HealthServiceActivity : ActivityBase
    {
        HealthServiceViewModel model;
        ImageButton btnBack;
        ListView lvHealthService;
        TextView txtTitle;

        AppCore core;
        List<HealthService> lst;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The list is created before InitUI because the adapter built there wraps this same
            // instance and later refills go into it.
            lst = new List<HealthService>();
            model = new HealthServiceViewModel(ApplicationCore.instance);
            InitUI();
        }
        void InitUI()
        {
            SetContentView(Resource.Layout.lvHealthService);

            core = ApplicationCore.instance;
            txtTitle = FindViewById<TextView>(Resource.Id.txtTitle);
            btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            lvHealthService = FindViewById<ListView>(Resource.Id.lvHealthService);
            
            txtTitle.Text = core.lang("HEALTH_SERVICE_CASE");

            btnBack.Click += (object sender, EventArgs e) =>
            {
                this.Finish();
            };
            var adapter = new HealthServiceAdapter(this, lst);
            lvHealthService.Adapter = adapter;

            // Fetches the cases once, when the activity is created; nothing here reloads them on
            // resume.
            model.getHealthService(new AppResultHandler()
            {
                Success = (result) =>
                {
                    // The list is refilled and the adapter notified on the UI thread, so the list
                    // view never reads it half filled.
                    RunOnUiThread(() =>
                    {
                        lst.Clear();
                        // The success result must be a List<HealthService>, or this cast throws.
                        lst.AddRange((List<HealthService>)result);
                        adapter.NotifyDataSetChanged();
                    });
                },
                Fail = (ex) =>
                {
                    // On failure the list stays empty and only the error text is shown.
                    showErrorMessage(ex.Message);
                }
            });

        }
    }
}
