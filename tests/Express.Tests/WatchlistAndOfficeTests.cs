using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Extensions;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services.Data.Impl.Rest;
using Express.ViewModels;
using Express.ViewModels.Offices;
using Express.ViewModels.Search;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Xunit;

namespace Express.Tests
{
    public class WatchlistAndOfficeTests
    {
        [Fact]
        public async Task ASavedJobIsOnTheWatchlistUntilItIsRemoved()
        {
            using (var host = new ExpressTestHost(s => { Seeds.JobsAndOffices(s); Seeds.Account(s); }))
            {
                await host.SignInAsync();
                var job = (await host.DataContext().JobsService.GetJobByIdAsync(1, CachedRequestMode.Live)).Value;
                var details = host.LoadAndShow<JobDetailsViewModel>(vm => vm.CurrentJobOffer = job);

                await host.Within(((MvvmCross.Commands.IMvxAsyncCommand)details.SaveCommand).ExecuteAsync());
                Assert.Equal(1, host.Store.Accounts[Seeds.User].TrackedJobs[1] & 1);
                Assert.Contains(host.Hud.Shown, d => d.Title == "1 job saved");

                var track = host.LoadAndShow<TrackViewModel>(vm => vm.SearchTableViewModel = host.Resolve<IMvxViewModelLoader>().LoadViewModel<JobSearchTableViewModel>());
                // the watchlist's own first (cached) load can land after a refresh: refresh, as a user pulls down, until it is in
                for (var i = 0; i < 50 && !track.SearchTableViewModel.Responses.Any(); i++)
                {
                    await track.RefreshItemsOffers(WatchlistViewState.SavedJobs, true);
                    await Task.Delay(100);
                }
                var saved = Assert.Single(track.SearchTableViewModel.Responses.OfType<JobResponseViewModel>());
                Assert.Equal(1, saved.JobResponseId);

                host.Hud.ChooseOption = options => options.First(o => o.IsDestructive);
                details.RemoveCommand.Execute(null);
                await ExpressTestHost.WaitUntil(() => (host.Store.Accounts[Seeds.User].TrackedJobs[1] & 1) == 0);
                await track.RefreshItemsOffers(WatchlistViewState.SavedJobs, true);
                Assert.Empty(track.SearchTableViewModel.Responses);
            }
        }

        private static async Task<OfficeDetailsViewModel> OpenOffice(ExpressTestHost host, int siteCtlNum)
        {
            var office = (await host.DataContext().OfficesService.GetOffice(siteCtlNum, CachedRequestMode.Live)).Value;
            _ = host.Resolve<IMvxNavigationService>().Navigate<OfficeDetailsViewModel, object>(new OfficeDetailsParameters(office, null));
            return await host.WaitFor<OfficeDetailsViewModel>();
        }

        [Fact]
        public async Task ApplyingToAnOfficeCountsAgainstTheDailyLimit()
        {
            using (var host = new ExpressTestHost(s => { Seeds.JobsAndOffices(s); Seeds.ReadyToApply(s); s.MaxDailyOfficeApplications = 1; }))
            {
                await host.SignInAsync();
                var office = await OpenOffice(host, 101);
                Assert.Equal("Springfield, OK 73100", office.StateAndZipCodeAdress);

                office.ApplyNowCommand.Execute(null);
                var confirm = await host.WaitFor<ConfirmApplicationViewModel>();
                await ExpressTestHost.WaitUntil(() => confirm.SubmitCommand.CanExecute(null));
                confirm.SubmitCommand.Execute(null);
                (await host.WaitFor<ConfirmationViewModel>()).GoDoneCommand.Execute(null);
                await ExpressTestHost.WaitUntil(() => host.Store.Accounts[Seeds.User].TrackedOffices.TryGetValue(101, out var s) && (s & 2) != 0);

                var second = await OpenOffice(host, 102);
                second.ApplyNowCommand.Execute(null);
                await ExpressTestHost.WaitUntil(() => host.Presenter.History.OfType<ConfirmApplicationViewModel>().Count() == 2);
                var secondConfirm = host.Presenter.History.OfType<ConfirmApplicationViewModel>().Last();
                await ExpressTestHost.WaitUntil(() => secondConfirm.SubmitCommand.CanExecute(null));
                secondConfirm.SubmitCommand.Execute(null);
                await ExpressTestHost.WaitUntil(() => host.Hud.Shown.Any(d => d.Title == "Limit reached"));
                Assert.False(host.Store.Accounts[Seeds.User].TrackedOffices.ContainsKey(102));
            }
        }
    }
}
