/*
 * Opens each onboarding screen directly in a freshly started host and taps its controls. It then
 * checks the screen that follows, the stored terms version, or the intents sent to other apps. The
 * intro and features screens both lead to the terms, and accepting the terms is what stores the
 * version the launch rule later compares.
 */
using System.Linq;
using Android.Content;
using GalaSoft.MvvmLight.Ioc;
using Torlalor.Mobile.Droid.Activities;
using Torlalor.Mobile.Model;
using Xunit;

namespace Torlalor.Tests
{
    /// <summary>Intro, features, datalink adapters, terms of service and contact, behind the update gate.</summary>
    public class OnboardingTests
    {
        [Fact]
        public void IntroLeadsToTheTermsWhoseAcceptanceIsStoredForThisVersionAndOpensTheHomeScreen()
        {
            var d = TorlalorHost.Start();
            d.Open<IntroActivity>();
            Assert.Contains("Get Started", d.Show());

            // Starting from the intro must lead to the terms screen, not straight to the home
            // screen.
            d.Tap("intro_start_button");
            Assert.IsType<TermsOfServiceActivity>(d.Current);
            Assert.Contains("Cancel", d.Show());
            // The terms are loaded into the web view from the app's bundled asset.
            Assert.Equal("file:///android_asset/TermsOfService.html", d.Find<Android.Webkit.WebView>("webView").Url);

            // Accepting stores "1.0", exactly the version the launch rule checks, and moves on to
            // the home screen.
            d.Tap("btnAccept");

            Assert.IsType<ScanVehicleActivity>(d.Current);
            Assert.Equal("1.0", SimpleIoc.Default.GetInstance<IUserPreferences>().TermsOfServiceAcceptedVersion);
        }

        [Fact]
        public void FeaturesLeadToTheTerms()
        {
            var d = TorlalorHost.Start();
            d.Open<FeaturesActivity>();

            d.Tap("features_start_button");

            Assert.IsType<TermsOfServiceActivity>(d.Current);
        }

        [Fact]
        public void TheFeaturesSupportLinkAnswersItsTouchWithTheSupportSite()
        {
            var d = TorlalorHost.Start();
            d.Open<FeaturesActivity>();

            d.Tap("Tool support website");

            // Exactly one view intent is expected. Single throws if the tap sent none or several.
            Assert.Equal("http://toolsupport.example", d.SentIntents.Single(i => i.Action == Intent.ActionView).DataString);
        }

        [Fact]
        public void ContactUsDialsCustomerCare()
        {
            var d = TorlalorHost.Start();
            d.Open<ContactUsActivity>();

            d.Tap("PhoneNumberText");

            // The dial goes out as a view intent with a tel: URI, and it is the last intent the
            // tap produced.
            var intent = d.SentIntents.Last();
            Assert.Equal(Intent.ActionView, intent.Action);
            Assert.StartsWith("tel:", intent.Data.ToString());
        }
    }
}
