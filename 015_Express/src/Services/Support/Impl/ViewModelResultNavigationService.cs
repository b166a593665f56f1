/*
 * Lets a view model await a result from another view model it navigates to.
 * WaitForShowViewModelResult registers one completion under both a source key and a destination
 * key. The destination stores its result by the destination key, and finishing the source by its
 * key completes the awaited task with that stored result; cancelling the source cancels the task
 * instead. Finishing or cancelling removes every key that points to the completion.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using Serilog;

namespace Express.Services.Support.Impl
{
    public class ViewModelResultNavigationService : IViewModelResultNavigationService
    {
        internal readonly ConcurrentDictionary<string, INavigationTaskCompletionSource> _navCompletions;

        internal ILogger _logger;

        public ViewModelResultNavigationService(ILogger logger)
        {
            _logger = logger;

            _navCompletions = new ConcurrentDictionary<string, INavigationTaskCompletionSource>();
        }

        public Task<TResult> WaitForShowViewModelResult<TResult, TDestinationViewModel>(ViewModels.BaseViewModel viewModel) where TDestinationViewModel : ViewModels.BaseViewModel
        {
            var tcs = new TaskCompletionSource<TResult>();
            var navTcs = new NavigationTaskCompletionSource<TResult>(tcs);

            // Each key joins a prefix, a type name and the request code. A source type
            // FooViewModel with code 7 navigating to BarViewModel gives SourceFooViewModel7 and
            // DestinationBarViewModel7, both mapped to the same completion.
            var sourceKey = $"Source{viewModel.GetType().Name}{viewModel.ViewModelRequestCode}";
            var destinationKey = $"Destination{typeof(TDestinationViewModel).Name}{viewModel.ViewModelRequestCode}";

            _logger.Information($"Waiting for show ViewModel: {sourceKey} {destinationKey}");

            // An entry already under the same key is replaced, so it can no longer be completed
            // through that key.
            _navCompletions.AddOrUpdate(destinationKey, navTcs, (key, oldValue) => navTcs);
            _navCompletions.AddOrUpdate(sourceKey, navTcs, (key, oldValue) => navTcs);

            return tcs.Task;
        }

        public void RemoveAllResults()
        {
            _navCompletions.Clear();
        }

        public void StoreResultForShowViewModel<TResult>(ViewModels.BaseViewModel viewModel, string code, TResult result)
        {
            // The code is passed in rather than read from the view model, and it must equal the
            // source's request code for the key to match. Nothing happens when no entry exists.
            var key = $"Destination{viewModel.GetType().Name}{code}";
            if (_navCompletions.ContainsKey(key))
            {
                var navigationCompletion = _navCompletions[key];
                if (navigationCompletion is NavigationTaskCompletionSource<TResult>)
                {
                    var navigationTaskCompletion = (NavigationTaskCompletionSource<TResult>) navigationCompletion;
                    navigationTaskCompletion.Result = result;
                    navigationTaskCompletion.HasResult = true;
                }
                else
                {
                    var error = $"Unexpected target value when StoringResultForShowViewModel, trying to set {typeof(NavigationTaskCompletionSource<TResult>)} to {_navCompletions[key].GetType()}";
                    _logger.Error(error);

                    // After a result-type mismatch the stored Result stays at its default, so
                    // finishing still completes the task with default(TResult).
                    navigationCompletion.HasResult = false;
                    navigationCompletion.SetDefaultResult();
                }
            }
        }

        public bool CheckForFinishingShowViewModel(ViewModels.BaseViewModel viewModel)
        {
            var code = viewModel.ViewModelRequestCode;
            var viewModelName = viewModel.GetType().Name;

            return TrySetResultForTcs(viewModelName, code);
        }

        public void CheckForFinishingShowSweepstakeViewModel()
        {
            // Uses fixed values, the TabBarViewModel name and the sweepstake request code, instead
            // of a view model instance.
            var code = ViewModels.SweepstakeParameters.RequestCode;
            var viewModelName = nameof(ViewModels.TabBarViewModel);

            TrySetResultForTcs(viewModelName, code);
        }

        private bool TrySetResultForTcs(string viewModelName, string requestCode)
        {
            var key = $"Source{viewModelName}{requestCode}";

            if (_navCompletions.ContainsKey(key))
            {
                var navTcs = _navCompletions[key];
                // Removal happens before completion, so a repeated finish for the same key finds
                // nothing and returns false instead of completing twice.
                Remove(navTcs);

                navTcs.SetResult();
                return true;
            }

            return false;
        }

        private void Remove(INavigationTaskCompletionSource navTcs)
        {
            // Scans all entries by reference, so both the source and destination keys of one
            // navigation are removed.
            var keysToRemove = _navCompletions.Where(v => v.Value == navTcs).Select(k => k.Key).ToList();
            foreach (var key in keysToRemove)
            {
                INavigationTaskCompletionSource kv;
                _navCompletions.TryRemove(key, out kv);
            }
        }

        public async Task TryCancelTask(ViewModels.BaseViewModel viewModel)
        {
            var key = $"Source{viewModel.GetType().Name}{viewModel.ViewModelRequestCode}";
            // If a finishing call completes the entry during this 100 ms wait, the key is gone and
            // nothing is cancelled. The continuation resumes on the captured context.
            await Task.Delay(100).ConfigureAwait(true);

            if (_navCompletions.ContainsKey(key))
            {
                var navTcs = _navCompletions[key];
                Remove(navTcs);
                navTcs.Cancel();
            }
        }
    }

    internal class NavigationTaskCompletionSource<TResult> : INavigationTaskCompletionSource
    {
        public TResult Result { get; set; }

        public TaskCompletionSource<TResult> TaskCompletionSource { get; }

        public bool HasResult { get; set; }

        public NavigationTaskCompletionSource(TaskCompletionSource<TResult> taskCompletion)
        {
            TaskCompletionSource = taskCompletion;
        }

        public void SetResult()
        {
            TaskCompletionSource.SetResult(Result);
        }

        public void Cancel()
        {
            TaskCompletionSource.TrySetCanceled();
        }

        public void SetDefaultResult()
        {
            Result = default(TResult);
        }
    }
}
