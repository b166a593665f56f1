/*
 * Adds a typed result to the base view model: the close completion source is completed with a
 * value by CloseWithResult, or cancelled in ViewDestroy when the view finishes while the source is
 * still pending, so anything awaiting it is not left hanging.
 */
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Serilog;
using System;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using MvvmCross.Navigation;

namespace Express.ViewModels
{
    public abstract class BaseViewModel<TResult> : BaseViewModel, IMvxViewModelResult<TResult>, IMvxViewModel<NavigationParameters, TResult>, IMvxViewModel<object, TResult>
    {
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        /// <summary>
        /// Only a finishing view cancels the source; a view destroyed with viewFinishing false
        /// leaves any pending awaiter untouched.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && CloseCompletionSource != null &&
                !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
                CloseCompletionSource?.TrySetCanceled();

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// The result is set before Close is called, so awaiters see the value even if closing
        /// reports false.
        /// </summary>
        protected async Task<bool> CloseWithResult(TResult result)
        {
            CloseCompletionSource?.SetResult(result);
            return await _navigationService.Close(this);
        }


        protected BaseViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService trackerService, ISettingsService settingsService, IParameterService parametersService, IProcessHUDService processHUDService, IMvxNavigationService navigationService)
            : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
        }
    }
}
