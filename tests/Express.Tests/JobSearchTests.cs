using System.Linq;
using System.Threading.Tasks;
using Express.Extensions;
using Express.Models;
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
                // The listings view creates its table when it is created.
                var listings = host.LoadAndShow<ListingsViewModel>(vm => vm.JobSearchTableViewModel = host.Resolve<IMvxViewModelLoader>().LoadViewModel<JobSearchTableViewModel>());
                var showFilter = listings.ShowJobSearchFilter();
                var filter = await host.WaitFor<JobSearchFilterViewModel>();

                filter.Location = new Location { Address = "Springfield, OK", Latitude = 35.5, Longitude = -97.5 };
                filter.PlainTextKeywords = "Forklift";
                filter.ApplyFilterCommand.Execute(null);
                await host.Within(showFilter);

                await ExpressTestHost.WaitUntil(() => listings.AllResponses?.Any() == true);
                System.Console.WriteLine(string.Join("\n", host.Store.RequestLog));
                var job = Assert.Single(listings.AllResponses.OfType<JobResponseViewModel>());
                Assert.Equal(1, job.JobResponseId);
                Assert.Equal("Forklift", listings.PlainTextKeywords);
            }
        }
    }
}
