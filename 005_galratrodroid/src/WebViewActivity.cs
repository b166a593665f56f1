/*
 * Shows a web page inside the app. The title and address arrive as the "title" and "url" intent
 * extras, and the page loads in a WebView with JavaScript enabled. CustWebViewClient keeps any
 * link followed from the page inside the same view.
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
using Android.Webkit;

namespace galratro.droid
{


    [Activity(Label = "WebViewActivity")]
    public class WebViewActivity : ActivityBase
    {
        private WebView web;
        private ImageButton btnBack;
        private TextView txtTitle;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            InitUI();
        }

        private void InitUI()
        {
            SetContentView(Resource.Layout.WebView);
            
            var title = Intent.GetStringExtra("title");
            var url = Intent.GetStringExtra("url");
            txtTitle = FindViewById<TextView>(Resource.Id.txt_title);
            txtTitle.Text = title;

            web = FindViewById<WebView>(Resource.Id.webview);
            web.Settings.JavaScriptEnabled = true;
            web.LoadUrl(url);
            web.SetWebViewClient(new CustWebViewClient());

            btnBack = FindViewById<ImageButton>(Resource.Id.btn_back);
            btnBack.Click += (object sender, EventArgs e) =>
            {
                Finish();
            };
        }
    }

    // Custom WebViewClient subclass     
    internal class CustWebViewClient : WebViewClient
    {
        /// <summary>
        /// Loads every requested address in the same WebView and returns true, so the system does
        /// not hand the link to another app.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            view.LoadUrl(url);
            return true;
        }
    }
}
