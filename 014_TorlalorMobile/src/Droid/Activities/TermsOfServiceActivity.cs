/*
 * Shows the terms of service from an HTML page bundled in the app's assets, inside a WebView with
 * a transparent background. The Accept and Cancel buttons are bound to the view model's agree and
 * cancel commands, and the Accept label comes from the view model's Title. All of this is set up
 * once in OnCreate after the layout is inflated.
 */
using System.IO;
using Path = System.IO.Path;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Support.V7.View.Menu;
using Android.Views;
using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Messaging;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(Label = "TermsOfServiceActivity"
        , ScreenOrientation = ScreenOrientation.Portrait)]
    class TermsOfServiceActivity : TorlalorActivity
    {
        public override TorlalorViewModel BaseViewModel
        {
            get { return ViewModel; }
        }

        private TermsOfServiceViewModel ViewModel
        {
            get { return App.ViewModelLocator.TermsOfServiceViewModel; }
        }

        #region Controls
        private TorlalorButton BtnAccept
        {
            get { return FindViewById<TorlalorButton>(Resource.Id.btnAccept); }
        }

        private TorlalorButton BtnCancel
        {
            get { return FindViewById<TorlalorButton>(Resource.Id.btnCancel); }
        }

        private Android.Webkit.WebView WebView
        {
            get { return FindViewById<Android.Webkit.WebView>(Resource.Id.webView); }
        }
        #endregion

        /// <summary>
        /// Inflates the shared options menu. When the menu is a MenuBuilder it also shows the icons
        /// of overflow items, and returning true lets the menu be displayed.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.options_menu, menu);
            if (menu is MenuBuilder)
            {
                MenuBuilder menuBuilder = (MenuBuilder)menu;
                menuBuilder.SetOptionalIconsVisible(true);
            }
            return true;
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);


            SetContentView(Resource.Layout.terms_of_service);

            BtnAccept.Text = ViewModel.Title;
            var url = Path.Combine($@"file:///android_asset/", "TermsOfService.html");
            WebView.LoadUrl(url);
            // A transparent background lets the activity's layout show through behind the page
            // content.
            WebView.SetBackgroundColor(Color.Transparent);
            BtnCancel.SetCommand(nameof(BtnCancel.Click), ViewModel.CancelCommand);
            BtnAccept.SetCommand(nameof(BtnAccept.Click), ViewModel.AgreeCommand);
        }
    }
}
