using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Droid.Views;
using MvvmCross;
using MvvmCross.ViewModels;
using Xunit;

namespace Express.Tests
{
    /// <summary>
    /// Steps of the core tests in the started app: the test thread is the app's UI thread, so a task is awaited while
    /// the UI queue runs.
    /// </summary>
    public static class CoreSteps
    {
        public static T Resolve<T>(this DroidTestHost host) where T : class => Mvx.IoCProvider.Resolve<T>();

        public static T Run<T>(this DroidTestHost host, Task<T> task)
        {
            host.Run((Task)task);
            return task.Result;
        }

        public static void Run(this DroidTestHost host, Task task)
        {
            Assert.True(host.App.WaitFor(() => task.IsCompleted, 30000), host.App.Show());
            task.GetAwaiter().GetResult();
        }

        /// <summary>A data context as a view model gets one (the test stands in as its user).</summary>
        public static IDataContext DataContext(this DroidTestHost host)
        {
            var dataContext = host.Resolve<IDataContext>();
            dataContext.SetValidDataContextUsageEvidence(new Evidence());
            return dataContext;
        }

        /// <summary>Signs the seeded user in through the app's authentication facade once the tour is shown.</summary>
        public static IDataContext SignIn(this DroidTestHost host)
        {
            host.WaitForActivity<TourGetStartedView>();
            var facade = host.Resolve<Express.Services.Facade.IAuthenticationFacade>();
            facade.DataContext = host.DataContext();
            var response = host.Run(facade.SignIn(Seeds.User, Seeds.Password));
            Assert.True(response.Succeed, response.Error?.Message);
            return facade.DataContext;
        }

        /// <summary>Loads a view model as the app's navigation does (Prepare with the parameter, Initialize).</summary>
        public static T Load<T>(this DroidTestHost host, object parameter = null) where T : class, IMvxViewModel
        {
            var loader = host.Resolve<IMvxViewModelLoader>();
            var request = MvxViewModelRequest.GetDefaultRequest(typeof(T));
            var viewModel = (T)(parameter == null ? loader.LoadViewModel(request, null) : loader.LoadViewModel(request, parameter, null));
            host.Run(viewModel.InitializeTask);
            return viewModel;
        }

        private class Evidence : IValidDataContextUsageEvidence
        {
        }
    }
}
