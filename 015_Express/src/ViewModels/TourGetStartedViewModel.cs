/*
 * Landing screen of the onboarding tour. Get Started flags that it ran and opens TourViewModel.
 * Skip (ShowAppCommand) stores the tour-complete marker, opens the tab bar and closes this screen.
 * Sign In opens the sign-in flow and, on success, runs Get Started. UpdateData shows a welcome
 * line and disables sign-in when a user is already authenticated.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels
{
    [ScreenName("Get Started Tour")]
    public class TourGetStartedViewModel : BaseViewModel
    {
        private readonly IAccountService _accountService;

        /// <summary>
        /// Public flag set once Get Started has run, whether from the button or after a successful
        /// sign-in; nothing here resets it.
        /// </summary>
        public bool GetStartedCommandExecuted = false;

        private string _welcomeText;
        private bool _signInEnabled = true;

        public TourGetStartedViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, IParameterService parameterService, 
            ISettingsService settingsService,
         IProcessHUDService processHUDService, IMvxNavigationService navigationService, IAccountService accountService, IKeyValueStoreService keyValueService) : 
            base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _accountService = accountService;

            GetStartedCommand = new MvxAsyncCommand(async () =>
            {
                GetStartedCommandExecuted = true;
                await _navigationService.Navigate<TourViewModel>();
            });

            ShowAppCommand = new MvxCommand(() =>
            {
                // This literal key matches TourViewModel.TourCompletedKey, so skipping here marks
                // the tour as done just as finishing it does.
                keyValueService.SetValueForKey("TourComplete", "Launched");
                _navigationService.Navigate<TabBarViewModel>();
                _navigationService.Close(this);
            });

            SignInCommand = new MvxAsyncCommand(SignIn);
        }
        
        public string GetStartedText => GetTranslation("GetStarted");
        public string PoweredByText => GetTranslation("PoweredBy");
        public string ExistingAccountText => GetTranslation("ExistingAccount");
        public string SignInText => GetTranslation("SignIn");
        public string SkipText => GetTranslation("Skip");

        public ICommand GetStartedCommand { get; }
        public ICommand ShowAppCommand { get; }
        public ICommand SignInCommand { get; }


        public bool SignInEnabled
        {
            get => _signInEnabled;
            set => SetProperty(ref _signInEnabled, value);
        }

        public string WelcomeText
        {
            get => _welcomeText;
            set => SetProperty(ref _welcomeText, value);
        }
        
        public override async Task UpdateData(bool pullLiveData = false)
        {
            await base.UpdateData(pullLiveData);

            // For an unauthenticated user nothing changes: SignInEnabled stays true and
            // WelcomeText stays null.
            if (_accountService.IsCurrentUserAuthenticated())
            {
                SignInEnabled = false;

                var userInfo = await _accountService.GetCurrentAccount();

                // The text is the translated greeting followed by the first and last names, each
                // separated by one space.
                WelcomeText = GetTranslation("Welcome") + " " + userInfo.FirstName + " " + userInfo.LastName;
            }
        }

        private async Task SignIn()
        {
            // The sign-in screen returns a bool, which is true when the user ended up signed in.
            var isSignedIn = await this.NavigateWithResultAndCustomParameters<SignInAndUpViewModel, bool>(new SignInAndUpParameters { LoginSource = LoginSource.Preferences }, null);

            // Reuses GetStartedCommand so that a sign-in also sets GetStartedCommandExecuted and
            // continues into the tour.
            if (isSignedIn)
                GetStartedCommand.Execute(null);
        }
    }
}
