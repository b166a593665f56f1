using System;
using System.IO;
using System.Linq;
using Android.Content;
using Torlalor.Mobile.Droid.Activities;
using Xunit;

namespace Torlalor.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashHandsOverToTheUpdateGateWhichFollowsTheYearlyExpiry()
        {
            // The gate's rule: the app expires on 1 July of this year, "about to expire" in the 15 days before.
            var daysLeft = (new DateTime(DateTime.Now.Year, 7, 1) - DateTime.Today).Days;
            var d = TorlalorHost.Start();
            // The start put the app's RP1210 INI files into its Personal folder.
            Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "rp121032.ini")));

            if (daysLeft > 15)
            {
                Assert.IsType<IntroActivity>(d.Current);
                return;
            }

            Assert.IsType<UpdateRequiredActivity>(d.Current);
            Assert.Contains(daysLeft <= 0 ? "has expired" : "expires on", d.Show());
            Assert.Equal(daysLeft > 0, d.Show().Contains("Later"));

            d.Tap("btnUpdateNow");

            var intent = d.SentIntents.Last();
            Assert.Equal(Intent.ActionView, intent.Action);
            Assert.StartsWith("https://play.google.com/", intent.Data.ToString());
            Assert.IsType<UpdateRequiredActivity>(d.Current);
        }
    }
}
