/*
 * Checks that sharing a job opens Android's chooser with text that carries the job's title and its
 * link. The link is the base URL in server setting 9 with the job's Id appended.
 */
using Android.Content;
using Express.Interfaces;
using Express.Services.Data.Impl.Rest;
using Xunit;

namespace Express.Tests
{
    public class ShareTests
    {
        [Fact]
        public void SharingAJobSendsItsLink()
        {
            using (var host = new DroidTestHost(s => { Seeds.JobsAndOffices(s); Seeds.Account(s); s.Settings[9] = "https://jobs.staffing.example/job/"; }))
            {
                var data = host.SignIn();
                var job = host.Run(data.JobsService.GetJobByIdAsync(1, CachedRequestMode.Live)).Value;

                host.Run(host.Resolve<IShareService>().ShareJobOfferWithJobResponse(new[] { job }, data));

                // Assert.Single also fails if more than one chooser was sent. The text sits on the
                // intent wrapped under ExtraIntent, not on the chooser itself.
                var chooser = Assert.Single(host.App.SentIntents, i => i.Action == Intent.ActionChooser);
                var text = ((Intent)chooser.GetParcelableExtra(Intent.ExtraIntent)).GetStringExtra(Intent.ExtraText);
                Assert.Contains("https://jobs.staffing.example/job/1", text);
                Assert.Contains("Forklift Operator", text);
            }
        }
    }
}
