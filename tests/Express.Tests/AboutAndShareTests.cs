using System.Linq;
using System.Threading.Tasks;
using Express.Interfaces;
using Express.ViewModels.Profile.About;
using MvvmCross.Navigation;
using Xunit;

namespace Express.Tests
{
    public class AboutAndShareTests
    {
        [Fact]
        public async Task LicencesEulaAndPrivacyShowTheirTexts()
        {
            using (var host = new ExpressTestHost())
            {
                _ = host.Resolve<IMvxNavigationService>().Navigate<LicencesViewModel>();
                var licences = await host.WaitFor<LicencesViewModel>();
                await ExpressTestHost.WaitUntil(() => licences.Licences?.Any() == true);
                Assert.Contains(licences.Licences, l => l.Title == "Json.NET");

                _ = host.Resolve<IMvxNavigationService>().Navigate<EulaViewModel>();
                Assert.Contains("End User Licence Agreement", (await host.WaitFor<EulaViewModel>()).HtmlContent);

                _ = host.Resolve<IMvxNavigationService>().Navigate<PrivacyViewModel>();
                var privacy = (await host.WaitFor<PrivacyViewModel>()).HtmlContent;
                Assert.Contains("555-0100", privacy);
                Assert.DoesNotContain("{{", privacy);
            }
        }

        [Fact]
        public async Task SharingAJobSendsItsLinkAndRecordsTheShare()
        {
            using (var host = new ExpressTestHost(s => { Seeds.JobsAndOffices(s); Seeds.Account(s); s.Settings[9] = "https://jobs.staffing.example/job/"; }))
            {
                await host.SignInAsync();
                var data = host.DataContext();
                var job = (await data.JobsService.GetJobByIdAsync(1, Express.Services.Data.Impl.Rest.CachedRequestMode.Live)).Value;

                await host.Resolve<IShareService>().ShareJobOfferWithJobResponse(new[] { job }, data);

                var shared = Assert.Single(host.Shares.Shared);
                Assert.Contains("https://jobs.staffing.example/job/1", shared.Text);
                Assert.Contains("Forklift Operator", shared.Text);
            }
        }
    }
}
