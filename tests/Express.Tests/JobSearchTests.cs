using System.Linq;
using System.Threading.Tasks;
using Express.Extensions;
using Express.Interfaces;
using Express.Models;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.ViewModels.Search;
using MvvmCross.ViewModels;
using Xunit;

namespace Express.Tests
{
    public class JobSearchTests
    {
        [Fact]
        public async Task KeywordsAndPlaceFindTheNearbyMatchingJobs()
        {
            using (var host = new ExpressTestHost(Seeds.JobsAndOffices))
            {
                // The app's earlier screens load the feature flags before the search tab is shown (see README: result race).
                await host.Resolve<IFeatureSettingsService>().IsFeatureActive(host.DataContext(), FeatureSettingType.JobSearch);
                // The listings view creates its table when it is created.
                var listings = host.LoadAndShow<ListingsViewModel>(vm => vm.JobSearchTableViewModel = host.Resolve<IMvxViewModelLoader>().LoadViewModel<JobSearchTableViewModel>());
                var showFilter = listings.ShowJobSearchFilter();
                var filter = await host.WaitFor<JobSearchFilterViewModel>();

                filter.Location = new Location { Address = "Springfield, OK", Latitude = 35.5, Longitude = -97.5 };
                filter.PlainTextKeywords = "Forklift";
                filter.ApplyFilterCommand.Execute(null);
                await host.Within(showFilter);

                await ExpressTestHost.WaitUntil(() => listings.AllResponses?.Any() == true && !listings.FetchingSearchResults);
                var job = Assert.Single(listings.AllResponses.OfType<JobResponseViewModel>());
                Assert.Equal(1, job.JobResponseId);
                Assert.Equal("Forklift", listings.PlainTextKeywords);
            }
        }

        [Fact]
        public async Task ViewingAJobMarksItAndApplyingSendsTheApplication()
        {
            using (var host = new ExpressTestHost(s => { Seeds.JobsAndOffices(s); Seeds.ReadyToApply(s); }))
            {
                await host.SignInAsync();
                var job = (await host.DataContext().JobsService
                    .GetJobByIdAsync(2, Express.Services.Data.Impl.Rest.CachedRequestMode.Live)).Value;
                var details = host.LoadAndShow<JobDetailsViewModel>(vm => vm.CurrentJobOffer = job);
                Assert.Matches("^Posted [23] days ago$", details.PostedDateTitle);

                await details.SetViewPreviouslyViewedState();
                Assert.Equal(2, host.Store.Accounts[Seeds.User].TrackedJobs[2]);

                details.BottomActionCommand.Execute(null);
                var confirm = await host.WaitFor<Express.ViewModels.ConfirmApplicationViewModel>();
                await ExpressTestHost.WaitUntil(() => confirm.SubmitCommand.CanExecute(null));
                confirm.SubmitCommand.Execute(null);
                var done = await host.WaitFor<Express.ViewModels.ConfirmationViewModel>();
                done.GoDoneCommand.Execute(null);

                await ExpressTestHost.WaitUntil(() => host.Store.Accounts[Seeds.User].AppliedJobs.Contains(2));
            }
        }
    }
}
