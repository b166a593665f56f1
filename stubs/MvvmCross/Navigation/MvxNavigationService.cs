// Stand-in for MvvmCross.Navigation.MvxNavigationService (MvvmCross 6.x): loads the view model (IoC construction,
// Prepare, Initialize), hands the request to the IMvxViewDispatcher (and so to the presenter), waits for
// Initialize, and for result forms waits until the view model closes with a result (a cancelled wait gives default).
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    public class MvxNavigationService : IMvxNavigationService
    {
        private IMvxViewDispatcher _viewDispatcher;

        public MvxNavigationService(IMvxViewModelLoader viewModelLoader)
        {
            ViewModelLoader = viewModelLoader;
        }

        /// <summary>
        /// The navigation cache is ignored here, whereas MvvmCross keeps it on the service.
        /// </summary>
        public MvxNavigationService(IMvxNavigationCache navigationCache, IMvxViewModelLoader viewModelLoader) : this(viewModelLoader)
        {
        }

        protected IMvxViewModelLoader ViewModelLoader { get; }

        public IMvxViewDispatcher ViewDispatcher
        {
            get => _viewDispatcher ??= Mvx.IoCProvider.Resolve<IMvxViewDispatcher>();
            set => _viewDispatcher = value;
        }

        public Task Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
        {
            var request = new MvxViewModelInstanceRequest(typeof(TViewModel)) { PresentationValues = presentationBundle?.Data };
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null, new MvxNavigateEventArgs(null, NavigationMode.Show));
            return Navigate(request, request.ViewModelInstance, cancellationToken);
        }

        public Task Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
        {
            var request = new MvxViewModelInstanceRequest(typeof(TViewModel)) { PresentationValues = presentationBundle?.Data };
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, param, null, new MvxNavigateEventArgs(null, NavigationMode.Show));
            return Navigate(request, request.ViewModelInstance, cancellationToken);
        }

        public async Task<TResult> Navigate<TViewModel, TResult>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModelResult<TResult>
        {
            var request = new MvxViewModelInstanceRequest(typeof(TViewModel)) { PresentationValues = presentationBundle?.Data };
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null, new MvxNavigateEventArgs(null, NavigationMode.Show));
            return await NavigateForResult<TResult>(request, cancellationToken).ConfigureAwait(false);
        }

        public async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var request = new MvxViewModelInstanceRequest(typeof(TViewModel)) { PresentationValues = presentationBundle?.Data };
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, param, null, new MvxNavigateEventArgs(null, NavigationMode.Show));
            return await NavigateForResult<TResult>(request, cancellationToken).ConfigureAwait(false);
        }

        private async Task<TResult> NavigateForResult<TResult>(MvxViewModelInstanceRequest request, CancellationToken cancellationToken)
        {
            var completionSource = new TaskCompletionSource<object>();
            if (request.ViewModelInstance is IMvxViewModelResult<TResult> resultViewModel)
                resultViewModel.CloseCompletionSource = completionSource;

            await Navigate(request, request.ViewModelInstance, cancellationToken).ConfigureAwait(false);

            using (cancellationToken.Register(() => completionSource.TrySetCanceled()))
            {
                try
                {
                    return (TResult)await completionSource.Task.ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return default;
                }
            }
        }

        /// <summary>
        /// No WillNavigate or DidNavigate events are raised around this step, unlike MvvmCross.
        /// </summary>
        protected virtual async Task Navigate(MvxViewModelRequest request, IMvxViewModel viewModel, CancellationToken cancellationToken)
        {
            await ViewDispatcher.ShowViewModel(request).ConfigureAwait(false);

            if (viewModel.InitializeTask != null)
                await viewModel.InitializeTask.ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike MvvmCross, this raises no WillClose or DidClose events and never reads the
        /// cancellation token.
        /// </summary>
        public Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            return ViewDispatcher.ChangePresentation(new MvxClosePresentationHint(viewModel));
        }
    }
}
