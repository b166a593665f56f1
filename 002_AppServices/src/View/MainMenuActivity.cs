using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using AppServices.Model;
using AppServices.Repository;

namespace AppServices.Activities
{
    /// <summary>
    /// Main menu of the agent for one company (NxCodeToApp, else the first company the agent is
    /// linked to); it opens the spare-part request screen for that company and the job it holds
    /// (CnCodeToApp).
    /// </summary>
    [Activity(Label = "AppServices", MainLauncher = true, Icon = "@mipmap/ic_launcher", Theme = "@style/Theme.DesignDemo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainMenuActivity : AppCompatActivity
    {
        TextView toolbarTitleMainMenu;
        ImageView imgMenuSpareRequest;
        DbRepository db;
        private string SnCode = string.Empty, NxCode = string.Empty, CnCode = string.Empty;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.MainMenu);

            db = new DbRepository();
            SnCode = Intent.GetStringExtra("SnCodeToApp");
            NxCode = Intent.GetStringExtra("NxCodeToApp");
            CnCode = Intent.GetStringExtra("CnCodeToApp");
            if (string.IsNullOrEmpty(NxCode))
            {
                List<AppSnIdsCompanies> links = db.GetAllIdsCompany();
                if (links.Count > 0)
                {
                    NxCode = links[0].NxCode;
                    SnCode = links[0].SnCode;
                }
            }

            toolbarTitleMainMenu = FindViewById<TextView>(Resource.Id.toolbarTitleMainMenu);
            imgMenuSpareRequest = FindViewById<ImageView>(Resource.Id.imgMenuSpareRequest);

            AppSnCompanies company = db.GetCompanyByNxCode(NxCode);
            toolbarTitleMainMenu.Text = company != null ? company.CompanyName : string.Empty;
            imgMenuSpareRequest.Click += ImgMenuSpareRequest_Click;
        }

        void ImgMenuSpareRequest_Click(object sender, EventArgs e)
        {
            Intent spareRequest = new Intent(this, typeof(ListSpareRequestActivity));
            spareRequest.PutExtra("NxCodeToApp", NxCode);
            spareRequest.PutExtra("CnCodeToApp", CnCode);
            StartActivity(spareRequest);
            // the request screen's back starts a new main menu: this one closes
            Finish();
        }
    }
}
