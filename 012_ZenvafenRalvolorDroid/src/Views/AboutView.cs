/*
 * Shows the about screen, filling the version text from a localized format string and the
 * package's versionName.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Zenvafen.Ralvolor.Core;
using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.UITest.Droid;
using Zenvafen.Ralvolor.Core.ViewModels;
using Zenvafen.Ralvolor.Droid.Views.Base;
using Cirrious.MvvmCross.Binding.BindingContext;

namespace Zenvafen.Ralvolor.Droid.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutView : BaseActivityView
    {
        /// <summary>
        /// Layout that the base activity inflates.
        /// </summary>
        protected override int LayoutId
        {
            get { return Resource.Layout.AboutView; }
        }

        

        /// <summary>
        /// Runs once the layout is inflated, since it looks up `tvVersion` in it.
        /// </summary>
        protected override void InitView()
        {
            var versioninfo = FindViewById<TextView>(Resource.Id.tvVersion);
            versioninfo.Text = GetVersionName();
        }

        /// <summary>
        /// The screen has no bindings; it only sets the version text directly.
        /// </summary>
        protected override void CreateBinding()
        {
         
        }

        /// <summary>
        /// Reads `PackageInfo` with flags 0, the basic info that includes `VersionName`.
        /// </summary>
        private string GetVersionName()
        {
            // The localized RalvolorVersion text must hold a {0} placeholder for the package
            // versionName.
            return string.Format(Localizer.GetText("RalvolorVersion"),
                ApplicationContext.PackageManager.GetPackageInfo(ApplicationContext.PackageName, 0).VersionName);
        }

    }
}
