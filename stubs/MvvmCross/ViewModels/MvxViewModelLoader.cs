// Stand-in for MvvmCross.ViewModels.MvxViewModelLoader (MvvmCross 6.x): constructs the view model through the IoC
// container (constructor injection), then Init(bundle) -> ReloadState -> Start -> Prepare -> Prepare(param) ->
// Initialize, whose task is kept in InitializeTask (its exceptions are logged, not thrown).
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using MvvmCross.Exceptions;
using MvvmCross.Navigation.EventArguments;

namespace MvvmCross.ViewModels
{
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;

            var viewModel = Construct(request);
            RunViewModelLifecycle(viewModel, request, savedState, () => { });
            return viewModel;
        }

        public IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;

            var viewModel = Construct(request);
            RunViewModelLifecycle(viewModel, request, savedState, () =>
            {
                if (viewModel is IMvxViewModel<TParameter> parameterViewModel)
                    parameterViewModel.Prepare(param);
                else
                    throw new MvxException("{0} does not take a parameter of type {1}", viewModel.GetType().Name, typeof(TParameter).Name);
            });
            return viewModel;
        }

        private static IMvxViewModel Construct(MvxViewModelRequest request)
        {
            if (request?.ViewModelType == null)
                throw new MvxException("Request does not have a valid viewmodel type");

            try
            {
                return (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(request.ViewModelType);
            }
            catch (Exception exception)
            {
                throw new MvxException(exception, "Failed to construct and initialize ViewModel for type {0} from locator MvxDefaultViewModelLocator - check InnerException for more information", request.ViewModelType);
            }
        }

        private static void RunViewModelLifecycle(IMvxViewModel viewModel, MvxViewModelRequest request, IMvxBundle savedState, Action prepareWithParameter)
        {
            // Only the interface's Init and ReloadState are called here; MvvmCross also calls a
            // view model's own public Init and ReloadState methods by reflection, filling their
            // parameters from the bundle values.
            viewModel.Init(new MvxBundle(request.ParameterValues));
            if (savedState != null)
                viewModel.ReloadState(savedState);

            viewModel.Start();
            viewModel.Prepare();
            prepareWithParameter();
            viewModel.InitializeTask = RunInitialize(viewModel);
        }

        private static async Task RunInitialize(IMvxViewModel viewModel)
        {
            try
            {
                await viewModel.Initialize().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                Trace.WriteLine($"Initialize of {viewModel.GetType().Name} failed: {exception}");
            }
        }
    }
}
