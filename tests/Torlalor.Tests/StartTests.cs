using System.Linq;
using Android.Content;
using Torlalor.Mobile.Droid.Activities;
using Xunit;

namespace Torlalor.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashHandsOverToTheUpdateGateWhichOnlyOffersTheUpdate()
        {
            var d = TorlalorHost.Start();

            Assert.IsType<UpdateRequiredActivity>(d.Current);
            Assert.Contains("has expired", d.Show());
            Assert.DoesNotContain("btnUpdateLater", d.Show());

            d.Tap("btnUpdateNow");

            var intent = d.SentIntents.Last();
            Assert.Equal(Intent.ActionView, intent.Action);
            Assert.StartsWith("https://play.google.com/", intent.Data.ToString());
            Assert.IsType<UpdateRequiredActivity>(d.Current);
        }
    }
}
