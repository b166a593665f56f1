/*
 * Base for screens that save profile data. It shares an account service, a standard error dialog
 * built from a failed response, and a check that inquiring users have set up credentials before
 * continuing. EnsureNewUserCredentials returns true when no setup is needed or setup is already
 * done. Otherwise it opens the account setup screen and returns that screen's result.
 */
using Express.CustomAttributes;
using System;
using Express.Core.Services.Data;
using System.Threading.Tasks;
using Express.Interfaces;
using Express.Helpers;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.ProfileStates.Enum;
using Express.Models;
using Express.Resources;
using Serilog;
using Express.Validators;
using Express.Services.Dialog.Parameters;
using Express.Services.Data.Impl.Rest;
using Express.ViewModels.Profile;
using MvvmCross.Navigation;

namespace Express.ViewModels
{
    public abstract class SaveProfileInfoBaseViewModel : BaseViewModel
    {
        protected readonly IAccountService AccountService;

        public SaveProfileInfoBaseViewModel(IDataContext dataContext, ILogger logger,
            IAnalyticsService analyticsService, ISettingsService settingsService,
            IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService,
            IAccountService accountService)
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            AccountService = accountService;
        }

        protected async Task ShowStandardErrorDialog(Response response)
        {
            // The dialog carries the response error plus Instabug data tagged with this screen's
            // name.
            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
            
            var errorDialog = new AsyncErrorDialogParametersBuilder()
                .AddError(response.Error)
                .AddInstabugErrorData(instabugErrorData);
            
            await ProcessHUDService.ShowDialogAsync(errorDialog.Build());
        }

        protected async Task<bool> EnsureNewUserCredentials()
        {
            var userInfo = await AccountService.GetCurrentAccount();

            // a user who is not inquiring needs no credential setup
            if (!userInfo.IsInquiringUser)
            {
                return true;
            }

            Response<MobileApi.Dto.Interfaces.ApplicationProfile.ICredentialsUpdatedInfo> response = null;
            // Errors are handled inside the wrapper. If the call throws, response stays null and
            // the code falls through to the setup screen.
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                response = await DataContext.ProfileService.GetCredentialsUpdatedInfo();
            });

            // Both a successful response and the CredentialsUpdated flag are required. The cleared
            // flag is saved, so later calls return early.
            if (response?.Succeed == true && response.Value.CredentialsUpdated)
            {
                userInfo.IsInquiringUser = false;
                await AccountService.UpdateUserInfo(userInfo);
                return true;
            }
            else
            {
                // The setup screen's bool result becomes this method's result.
                return await ShowViewModelWithResultAndCustomParameters<SetupAccountViewModel, bool>(SetupAccountParameters.RequestCode, 
                    new SetupAccountParameters(SetupAccountCode.Setup));
            }
        }
    }

}
