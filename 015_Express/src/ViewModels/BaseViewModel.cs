/*
 * Base for the app's view models: it holds the shared services and drives activation, navigation,
 * language and error handling. On activation it may first require device reauthentication, then
 * checks whether a result-returning navigation has just finished, subscribes to messenger messages
 * and refreshes data. Navigation comes in two result styles: request-code navigation, which waits
 * on a result service and is paired with CloseWithResult(viewModel, code, result), and typed
 * navigation through the MvvmCross navigation service. Parameters that are too rich for navigation
 * are stored under a generated key in the parameter service and read back, then removed, by
 * Prepare(NavigationParameters). Exceptions inside the wrapped blocks are logged or published,
 * never rethrown.
 */
using Express.Configuration;
using Express.Converters;
using Express.Core.Services.Data;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models;
using Express.Models.Enums;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Base;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Presentation;
using Express.Resources;
using Express.Services;
using Express.Services.ContextualHelp.Impl;
using Express.Services.Support;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Authentication;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Input;
using Express.Messages.Parameters;
using Express.Core.Services.Rest;
using Express.Extensions;
using Express.MobileApi.Dto;
using MvvmCross;
using MvvmCross.Binding.Extensions;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Serilog;
using Xamarin.Essentials;

namespace Express.ViewModels
{
    public abstract class BaseViewModel : MvxViewModel, IValidDataContextUsageEvidence, IMvxViewModel<NavigationParameters>, IMvxViewModel<object>
    {
        /// <summary>
        /// Set while OnActivated runs UpdateData, so an activation that arrives meanwhile skips its
        /// own refresh; it is cleared in OnActivated's finally block.
        /// </summary>
        private bool _updatingFlag;
        /// <summary>
        /// Static, so it is shared by all view models: while one instance is showing the sweepstake
        /// screen, message handlers on the others return early.
        /// </summary>
        private static bool _sweepstakeIsAppearing;
        
        /// <summary>
        /// Recorded by Prepare from BaseDialogToHideParameters and consumed once by
        /// OnFinishedLoading.
        /// </summary>
        private string _dialogToHideId;

        protected readonly IDataContext DataContext;
        protected readonly ILogger Logger;
        protected readonly IAnalyticsService Tracker;
        protected readonly ISettingsService SettingsService;
        protected readonly IParameterService ParameterService;
        protected readonly IProcessHUDService ProcessHUDService;
        protected readonly IMvxMessenger MessengerService;
        protected readonly IUserIdleService UserIdleService;
        protected readonly IMvxNavigationService _navigationService;

        private MvxSubscriptionToken _featureSettingsUpdate;
        private MvxSubscriptionToken _sweepstakeToken;

        /// <summary>
        /// Request code of the latest request-code navigation started from here;
        /// ShowViewModelWithResultAndCustomParameters also sets it on the view model that becomes
        /// the source.
        /// </summary>
        public string ViewModelRequestCode { get; internal set; }

        private readonly IViewModelResultNavigationService _navigationResultService;
        
        private readonly IAccountService _accountService;
        private readonly IPresenterHelper _presenterHelper;
        private readonly IFeatureSettingsService _featureSettingsService;

        /// <summary>
        /// Set after each forward navigation from this view model;
        /// ExecuteUpdateDataOnReturnIfNeeded reads it on the next activation to decide whether
        /// UpdateDataOnReturn runs, then clears it.
        /// </summary>
        public bool NavigationToNewViewProceeded { get; private set; }

        public virtual bool HasConnection
        {
            get => _hasInternet;
            set
            {
                _hasInternet = value;
                RaisePropertyChanged(() => HasConnection);
            }
        }

        public DeviceAuthViewModel DeviceAuthViewModel { get; set; }

        private AuthVisibilityEnum _isDeviceAuthVisible;

        public AuthVisibilityEnum IsDeviceAuthVisible
        {
            get => _isDeviceAuthVisible;
            set
            {
                _isDeviceAuthVisible = value;
                RaisePropertyChanged(nameof(IsDeviceAuthVisible));
            }
        }

        private bool _isActivated;

        public bool IsActivated
        {
            get => _isActivated;
            set
            {
                _isActivated = value;
                RaisePropertyChanged(() => IsActivated);
            }
        }

        public string DoneText => GetTranslation("Done");

        /// <summary>
        /// True when the type itself implements ISecuredScreen or when the presenter reports a
        /// secured flow; it gates the reauthentication checks.
        /// </summary>
        public virtual bool IsInSecuredFlow => this is ISecuredScreen || _presenterHelper.IsInSecuredFlow();

        /// <summary>
        /// Starts true, so HasConnection reports a connection until something sets it otherwise.
        /// </summary>
        private bool _hasInternet = true;

        protected readonly string FeatureSettingsFailedMessageId = "FeatureSettingsFailedMessageId";

        /// <summary>
        /// Only some services are injected; the messenger, result service, idle service, account
        /// service, presenter helper and feature settings come from the MvvmCross IoC container, so
        /// they must be registered before any view model is built.
        /// </summary>
        protected BaseViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService trackerService,
            ISettingsService settingsService,
            IParameterService parametersService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService)
        {
            DataContext = dataContext;
            // Registers this view model with the data context as evidence of valid use; the class
            // implements IValidDataContextUsageEvidence for this.
            dataContext.SetValidDataContextUsageEvidence(this);

            SettingsService = settingsService;
            ParameterService = parametersService;

            Logger = logger;
            Tracker = trackerService;
            ProcessHUDService = processHUDService;
            MessengerService = Mvx.IoCProvider.Resolve<IMvxMessenger>();

            // Runs on every construction, so each new view model re-applies the current device
            // culture to the resource classes.
            SwitchLanguage();

            Logger.Information($"{GetType()} created.");

            _navigationResultService = Mvx.IoCProvider.Resolve<IViewModelResultNavigationService>();
            PullToRefreshCommand = new MvxAsyncCommand(PullToRefreshAsync);

            UserIdleService = Mvx.IoCProvider.Resolve<IUserIdleService>();
            _accountService = Mvx.IoCProvider.Resolve<IAccountService>();
            _presenterHelper = Mvx.IoCProvider.Resolve<IPresenterHelper>();
            _featureSettingsService = Mvx.IoCProvider.Resolve<IFeatureSettingsService>();
            _navigationService = navigationService;
        }

        #region PullToRefresh

        public ICommand PullToRefreshCommand { get; }

        private bool _pullToRefreshingFlag;

        public bool PullToRefreshingFlag
        {
            get => _pullToRefreshingFlag;
            set
            {
                _pullToRefreshingFlag = value;
                RaisePropertyChanged(() => PullToRefreshingFlag);
            }
        }

        /// <summary>
        /// Because the wrapper handles any exception thrown by UpdateData, the refreshing flag is
        /// cleared after a failed refresh too, and the spinner stops.
        /// </summary>
        private async Task PullToRefreshAsync()
        {
            PullToRefreshingFlag = true;
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                // Passing true asks subclasses for a live refresh rather than a cached one.
                await UpdateData(true);
            });
            PullToRefreshingFlag = false;
        }

        #endregion

        /// <summary>
        /// A device culture not listed in SupportedCultures falls back to en-US; for example, a
        /// culture outside that list yields en-US for all three resource classes.
        /// </summary>
        private void SwitchLanguage()
        {
            var cultureCode = CultureHelper.GetCultureCode();

            var codeToSet = CultureInfoConfiguration.SupportedCultures.Contains(cultureCode)
                ? cultureCode
                : "en-US";

            General.Culture = new CultureInfo(codeToSet);
            HtmlResources.Culture = new CultureInfo(codeToSet);
            JsonResources.Culture = new CultureInfo(codeToSet);

            // Raising every property lets bound labels pick up strings from the new culture.
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Only sets a default when the user has not chosen one: an en-US culture gives miles, any
        /// other culture gives kilometers.
        /// </summary>
        protected void SwitchDistanceUnit()
        {
            if (SettingsService.IsDistanceUnitForUserSet())
            {
                return;
            }

            var distanceUnit = CultureHelper.GetCultureCode() == "en-US"
                ? DistanceUnit.Miles
                : DistanceUnit.Kilometers;

            SettingsService.SetDistanceUnitForUser(distanceUnit);
            this.RaiseAllPropertiesChanged();
        }

        #region IMvxViewModel

        private bool _isListVisible;

        public bool IsListVisible
        {
            get => _isListVisible;
            set => SetProperty(ref _isListVisible, value);
        }

        private bool _isInputControllerVisible;

        public virtual void HideList()
        {
            IsListVisible = false;
        }

        public bool IsInputControllerVisible
        {
            get => _isInputControllerVisible;
            set
            {
                _isInputControllerVisible = value;
                RaisePropertyChanged(nameof(IsInputControllerVisible));
            }
        }

        #endregion

        #region IMvxViewModel

        public string GetScreenName() => GetType().Name;

        /// <summary>
        /// Looks the key up in the General resources for the culture chosen by SwitchLanguage.
        /// </summary>
        public string GetTranslation(string key) => General.ResourceManager.GetString(key, General.Culture);


        /// <summary>
        /// Translates values into resources on XML files
        /// </summary>
        public IMvxLanguageBinder TextSource => new ResxLanguageBinder();

        #endregion

        #region protected methods

        /// <summary>
        /// Skips a null message, a message with ShowPopUp false, a sweepstake already on screen, or
        /// one that is being opened by another instance.
        /// </summary>
        protected virtual async Task SweepstakeMessageHandler(ShowSweepstakeMessage message)
        {
            if (_sweepstakeIsAppearing || message == null || !message.ShowPopUp || StaticSettings.SweepstakeViewIsVisible)
            {
                return;
            }

            // The sweepstake screen opens from the currently presented view model, so it can
            // appear over whatever is on top, and the call waits for its BaseResult.
            await ProcessHUDService.FadeOutUntilBlockExecutionAsync(false, async () =>
            {
                var sweepstake = message.Sweepstake;
                _sweepstakeIsAppearing = true;
                var parameters = new SweepstakeParameters { Sweepstake = sweepstake };
                var bundle = new MvxBundle(new Dictionary<string, string> { { PresentationInfo.Source, PresentationSource.iOSCurrentPresentedViewModel } });
                await ShowViewModelWithResultAndCustomParameters<SweepstakeViewModel, BaseResult>(SweepstakeParameters.RequestCode, parameters, bundle);
                _sweepstakeIsAppearing = false;
            });
        }
        #endregion

        #region MvxViewmodel

        /// <summary>
        /// Whenever the view model is set and navigated into.
        /// <para>Here happen all the initial set up values.</para>
        /// </summary>
        /// <returns></returns>
        public override async Task Initialize()
        {
            await base.Initialize();
            // Every view model initialisation triggers old-log cleanup.
            Mvx.IoCProvider.Resolve<ILogReportingService>().DeleteOldLogs();
        }

        public virtual async Task<bool> ExternalClose()
        {
            return await _navigationService.Close(this);
        }

        /// <summary>
        /// Resolves the real parameter object stored by AddParameters; the key is removed right
        /// after reading, so each stored parameter can be consumed only once.
        /// </summary>
        public void Prepare(NavigationParameters parameters)
        {
            if (parameters == null || string.IsNullOrEmpty(parameters.Key))
            {
                return;
            }

            var resultParameter = ParameterService.GetParameterForKey<object>(parameters.Key);
            ParameterService.RemoveParameterForKey(parameters.Key);
            if (resultParameter != null)
            {
                // The typed object is handed to the virtual Prepare(object) overload, which
                // subclasses override to read their own parameters.
                Prepare(resultParameter);
                if (resultParameter is BaseDialogToHideParameters dialogToHideParameters)
                {
                    // The dialog ID is kept so that OnFinishedLoading can hide the dialog once
                    // this view has loaded.
                    _dialogToHideId = dialogToHideParameters.DialogToHideId;
                }
            }
        }

        public virtual void Prepare(object parameters)
        {
        }

        /// <summary>
        /// Builds a key such as "AViewModel-&gt;BViewModel 3f2c9" from both type names and the
        /// first five characters of a new GUID, stores the parameters under it and returns only the
        /// key and source type name.
        /// </summary>
        private NavigationParameters AddParameters<TViewModel>(object parameters)
        {
            var parameterKey = GetType().Name + "->" + typeof(TViewModel).Name + " " + Guid.NewGuid().ToString().Substring(0, 5);
            ParameterService.SetParameterForKey(parameterKey, parameters);
            return new NavigationParameters
            {
                Key = parameterKey,
                TypeName = GetType().FullName
            };
        }

        /// <summary>
        /// Only the generated key travels through navigation; the destination's
        /// Prepare(NavigationParameters) reads the real object back from the parameter service.
        /// </summary>
        public async Task ShowViewModelWithCustomParameters<TViewModel>(object parameters, IMvxBundle presentationBundle = null) where TViewModel : BaseViewModel
        {
            await DelayIfDialogToHideParameters(parameters);
            var navigationParameters = AddParameters<TViewModel>(parameters);
            await _navigationService.Navigate<TViewModel, NavigationParameters>(navigationParameters, presentationBundle);
            NavigationToNewViewProceeded = true;
        }

        /// <summary>
        /// The wait is registered with the result service before navigating, so a result stored for
        /// this view model under the code can be picked up; the returned task completes through
        /// that service, not through navigation.
        /// </summary>
        protected async Task<TResult> ShowViewModelWithResult<TDestinationViewModel, TResult>(string code, object parameters = null, IMvxBundle presentationBundle = null)
            where TDestinationViewModel : BaseViewModel
        {
            await DelayIfDialogToHideParameters(parameters);
            ViewModelRequestCode = code;
            // An empty bundle replaces null so the navigation call always receives a bundle.
            presentationBundle ??= new MvxBundle(new Dictionary<string, string>());
            var navigationResult = _navigationResultService.WaitForShowViewModelResult<TResult, TDestinationViewModel>(this);
            await _navigationService.Navigate<TDestinationViewModel, object>(parameters, presentationBundle);
            NavigationToNewViewProceeded = true;
            return await navigationResult;
        }

        /// <summary>
        /// Typed counterpart of ShowViewModelWithResult: the result comes back from the MvvmCross
        /// navigation call itself, so the destination must derive from BaseViewModel&lt;TResult&gt;
        /// and close with its typed CloseWithResult.
        /// </summary>
        protected async Task<TResult> NavigateWithResult<TDestinationViewModel, TResult>(object parameters = null, IMvxBundle presentationBundle = null)
            where TDestinationViewModel : BaseViewModel<TResult>
        {
            await DelayIfDialogToHideParameters(parameters);
            presentationBundle ??= new MvxBundle(new Dictionary<string, string>());
            var result = await _navigationService.Navigate<TDestinationViewModel, object, TResult>(parameters, presentationBundle);
            NavigationToNewViewProceeded = true;
            return result;
        }

        /// <summary>
        /// Waits 50 ms only when the parameters name a dialog to hide; ConfigureAwait(true) resumes
        /// on the captured context so the navigation that follows stays on the UI thread.
        /// </summary>
        private static async Task DelayIfDialogToHideParameters(object parameters)
        {
            if (parameters is BaseDialogToHideParameters dialogToHideParameters && !string.IsNullOrEmpty(dialogToHideParameters.DialogToHideId))
            {
                await Task.Delay(50).ConfigureAwait(true);
            }
        }

        /// <summary>
        /// The StyleOverride entry in the bundle tells the presenter to show the destination as a
        /// child; ShowViewModelAsModal below differs only in the Modal style.
        /// </summary>
        protected async Task ShowViewModelAsChild<TViewModel>(object parameters = null) where TViewModel : BaseViewModel
        {
            await DelayIfDialogToHideParameters(parameters);
            var customStyle = new MvxBundle(new Dictionary<string, string> { { PresentationInfo.StyleOverride, PresentationStyle.Child } });
            await _navigationService.Navigate<TViewModel, object>(parameters, customStyle);
            NavigationToNewViewProceeded = true;
        }

        protected async Task ShowViewModelAsModal<TViewModel>(object parameters = null) where TViewModel : BaseViewModel
        {
            await DelayIfDialogToHideParameters(parameters);
            var customStyle = new MvxBundle(new Dictionary<string, string> { { PresentationInfo.StyleOverride, PresentationStyle.Modal } });
            await _navigationService.Navigate<TViewModel, object>(parameters, customStyle);
            NavigationToNewViewProceeded = true;
        }

        /// <summary>
        /// Same as ShowViewModelAsChild, but the parameters go through the parameter service under
        /// a generated key.
        /// </summary>
        protected async Task ShowViewModelAsChildWithCustomParameters<TViewModel>(object parameters) where TViewModel : BaseViewModel
        {
            await DelayIfDialogToHideParameters(parameters);
            var navigationParameters = AddParameters<TViewModel>(parameters);
            var customStyle = new MvxBundle(new Dictionary<string, string> { { PresentationInfo.StyleOverride, PresentationStyle.Child } });
            await _navigationService.Navigate<TViewModel, NavigationParameters>(navigationParameters, customStyle);
            NavigationToNewViewProceeded = true;
        }

        public async Task ShowViewModelAsModalWithCustomParameters<TViewModel>(object parameters) where TViewModel : BaseViewModel
        {
            await DelayIfDialogToHideParameters(parameters);
            var navigationParameters = AddParameters<TViewModel>(parameters);
            var customStyle = new MvxBundle(new Dictionary<string, string> { { PresentationInfo.StyleOverride, PresentationStyle.Modal } });
            await _navigationService.Navigate<TViewModel, NavigationParameters>(navigationParameters, customStyle);
            NavigationToNewViewProceeded = true;
        }

        /// <summary>
        /// The request code and result wait are attached to the view model returned by
        /// GetCurrentPresentedViewModel for the given bundle, which may differ from this one; the
        /// code is also set on this instance.
        /// </summary>
        protected async Task<TResult> ShowViewModelWithResultAndCustomParameters<TDestinationViewModel, TResult>(string code, object parameters = null, IMvxBundle presentationBundle = null)
            where TDestinationViewModel : BaseViewModel
        {
            ViewModelRequestCode = code;
            var source = this;
            source = _presenterHelper.GetCurrentPresentedViewModel(source, presentationBundle);
            source.ViewModelRequestCode = code;

            // The wait is registered before navigating so the result cannot be missed.
            var navigationResult = _navigationResultService.WaitForShowViewModelResult<TResult, TDestinationViewModel>(source);

            presentationBundle ??= new MvxBundle(new Dictionary<string, string>());

            // With no parameters the destination is opened without a parameter key, so its
            // Prepare(NavigationParameters) is not reached with one.
            if (parameters != null)
            {
                await DelayIfDialogToHideParameters(parameters);
                var navigationParameters = AddParameters<TDestinationViewModel>(parameters);
                await _navigationService.Navigate<TDestinationViewModel, NavigationParameters>(navigationParameters, presentationBundle);
                NavigationToNewViewProceeded = true;
            }
            else
            {
                await _navigationService.Navigate<TDestinationViewModel>(presentationBundle);
                NavigationToNewViewProceeded = true;
            }

            return await navigationResult;
        }

        /// <summary>
        /// Typed variant of the method above: no request code and no source lookup, and the result
        /// comes straight from the navigation call.
        /// </summary>
        protected async Task<TResult> NavigateWithResultAndCustomParameters<TDestinationViewModel, TResult>(object parameters = null, IMvxBundle presentationBundle = null) where TDestinationViewModel : BaseViewModel<TResult>
        {
            presentationBundle ??= new MvxBundle(new Dictionary<string, string>());

            if (parameters != null)
            {
                await DelayIfDialogToHideParameters(parameters);
                var navigationParameters = AddParameters<TDestinationViewModel>(parameters);
                var result = await _navigationService.Navigate<TDestinationViewModel, NavigationParameters, TResult>(navigationParameters, presentationBundle);
                NavigationToNewViewProceeded = true;
                return result;
            }
            else
            {
                var result = await _navigationService.Navigate<TDestinationViewModel, TResult>(presentationBundle);
                NavigationToNewViewProceeded = true;
                return result;
            }
        }

        /// <summary>
        /// Adds the Child presentation style and defers to
        /// ShowViewModelWithResultAndCustomParameters.
        /// </summary>
        protected async Task<TResult> ShowViewModelAsChildWithResultAndCustomParameters<TDestinationViewModel, TResult>(string code, object parameters = null)
            where TDestinationViewModel : BaseViewModel
        {
            var customStyle = new MvxBundle(new Dictionary<string, string> { { PresentationInfo.StyleOverride, PresentationStyle.Child } });
            return await ShowViewModelWithResultAndCustomParameters<TDestinationViewModel, TResult>(code, parameters, customStyle);
        }


        protected async Task<TResult> NavigateAsChildWithResultAndCustomParameters<TDestinationViewModel, TResult>(object parameters = null)
            where TDestinationViewModel : BaseViewModel<TResult>
        {
            var customStyle = new MvxBundle(new Dictionary<string, string> { { PresentationInfo.StyleOverride, PresentationStyle.Child } });
            return await NavigateWithResultAndCustomParameters<TDestinationViewModel, TResult>(parameters, customStyle);
        }

        /// <summary>
        /// Null until the first activation; true means the result service just finished a
        /// request-code navigation for this view model.
        /// </summary>
        private bool? FinishedLastNavigationTaskWithResult { get; set; }

        protected bool IsOnActivatedRunning { get; private set; }

        /// <summary>
        /// Funcion called when the view model has been activated.
        /// <para>Opposite to onDeactivated()</para>
        /// </summary>
        public virtual async void OnActivated()
        {
            try
            {
                IsOnActivatedRunning = true;

                await ExecuteInCatchBlockWithErrorHandling(async () =>
                {
                    IsActivated = true;

                    // Records this as the currently presented view model, which the sweepstake
                    // flow uses as a navigation source.
                    PresentationSource.CurrentPresentedViewModel = this;

                    // When reauthentication is enabled, featureResult becomes true only if the
                    // user check fails, and activation then stops before subscriptions and data
                    // refresh; with the feature off, activation continues.
                    var featureResult = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.EnableReauthentication);
                    if (featureResult)
                    {
                        featureResult = !(await EnsureUserIsActiveAndRegisterForIdleEvent());
                    }

                    if (featureResult)
                    {
                        return;
                    }

                    // Returning from a request-code navigation that produced a result skips
                    // UpdateData, so a refresh does not overwrite state set from the result.
                    FinishedLastNavigationTaskWithResult = _navigationResultService.CheckForFinishingShowViewModel(this);

                    // Subscriptions are taken on each successful activation and released in
                    // OnDeactivated.
                    EnableMessageTokens();

                    if (FinishedLastNavigationTaskWithResult != true && !_updatingFlag)
                    {
                        _updatingFlag = true;
                        await ExecuteInCatchBlockWithErrorHandling(async () =>
                        {
                            await UpdateData();
                            await ExecuteUpdateDataOnReturnIfNeeded();

                        });
                    }
                });
            }
            finally
            {
                IsOnActivatedRunning = false;
                _updatingFlag = false;
            }
        }

        /// <summary>
        /// UpdateDataOnReturn runs only on an activation that follows a forward navigation from
        /// here; clearing the flag means a later activation without navigation skips it.
        /// </summary>
        private async Task ExecuteUpdateDataOnReturnIfNeeded()
        {
            if (NavigationToNewViewProceeded)
            {
                await UpdateDataOnReturn();
            }

            NavigationToNewViewProceeded = false;
        }

        /// <summary>
        /// Hides the dialog named in the parameters once, then clears the ID so later calls do
        /// nothing.
        /// </summary>
        public void OnFinishedLoading()
        {
            if (!string.IsNullOrEmpty(_dialogToHideId))
            {
                ProcessHUDService.HideDialog(_dialogToHideId);
                _dialogToHideId = string.Empty;
            }
        }

        /// <summary>
        /// Runs the idle check and registers it as the idle callback when the view is secured and
        /// the auth view is hidden, or when its visibility is still Undefined; otherwise the user
        /// counts as active.
        /// </summary>
        public async Task<bool> EnsureUserIsActiveAndRegisterForIdleEvent()
        {
            if ((IsInSecuredFlow && IsDeviceAuthVisible == AuthVisibilityEnum.Hide) || IsDeviceAuthVisible == AuthVisibilityEnum.Undefined)
            {
                UserIdleService.OnUserIdleCallback = OnUserIdleActionResult;
                return await OnUserIdleActionResult();
            }

            return true;
        }

        /// <summary>
        /// Reauthentication is needed only when a user is signed in, reauthentication is enabled in
        /// settings and the idle service reports the idle limit was passed.
        /// </summary>
        public bool ShouldShowAuthenticationView => _accountService.IsCurrentUserAuthenticated() && SettingsService.ReauthenticationEnabled && UserIdleService.UserRequireReauthenticationAfterBeingIdle();

        private async Task<bool> OnUserIdleActionResult()
        {
            //  If is in the process of authentication, then we let the authentication process to refresh tha idle time
            //  Then next check will be positive and then return not reloading the current viewmodel
            if (IsDeviceAuthVisible == AuthVisibilityEnum.Show || !IsInSecuredFlow || !ShouldShowAuthenticationView)
            {
                return true;
            }

            // Open dialogs are hidden before the auth view is shown over them.
            ProcessHUDService.HideAllDialogs();
            IsDeviceAuthVisible = AuthVisibilityEnum.Show;
            // Without a DeviceAuthViewModel, the method returns false while the auth view is left
            // marked as shown.
            if (DeviceAuthViewModel is null)
            {
                return false;
            }

            var authenticationResult = await DeviceAuthViewModel.IsAuthenticationSuccessfulTask;
            IsDeviceAuthVisible = AuthVisibilityEnum.Hide;
            if (authenticationResult)
            {
                // A successful authentication resets the idle timer, so the next check passes.
                UserIdleService.TrackUserActivity();
            }

            return authenticationResult;
        }

        /// <summary>
        /// Funcion called when the view model has been deactivated.
        /// <para>Opposite to OnActivated()</para>
        /// </summary>
        public virtual void OnDeactivated()
        {
            IsActivated = false;

            // Delegates to the same method on the same instance compare equal, so the callback is
            // cleared only if this view model registered it, not if another one did.
            if (UserIdleService.OnUserIdleCallback == new Func<Task<bool>>(OnUserIdleActionResult))
            {
                UserIdleService.OnUserIdleCallback = null;
            }

            // A pending authentication is finished as failed when the view leaves, unless native
            // authentication is in progress, and the auth view is marked hidden.
            if (IsDeviceAuthVisible == AuthVisibilityEnum.Show && DeviceAuthViewModel is not null && !DeviceAuthViewModel.DuringNativeAuthentication)
            {
                DeviceAuthViewModel.FinishAuthTask(false);
                IsDeviceAuthVisible = AuthVisibilityEnum.Hide;
            }

            DisableMessageTokens();
        }

        /// <summary>
        /// Both handlers run on the main thread; the tokens are kept in fields because the
        /// subscriptions last only as long as their tokens.
        /// </summary>
        protected virtual void EnableMessageTokens()
        {
            _featureSettingsUpdate = MessengerService.SubscribeOnMainThread<FeatureSettingsUpdateMessage>(FeatureSettingsUpdate);
            _sweepstakeToken = MessengerService.SubscribeOnMainThread<ShowSweepstakeMessage>(async message =>
            {
                await SweepstakeMessageHandler(message);
            });
        }

        /// <summary>
        /// Disposing a token ends that subscription; nulling the fields lets the next activation
        /// subscribe again.
        /// </summary>
        protected virtual void DisableMessageTokens()
        {
            _featureSettingsUpdate?.Dispose();
            _featureSettingsUpdate = null;
            _sweepstakeToken?.Dispose();
            _sweepstakeToken = null;
        }

        protected virtual void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message) { }

        /// <summary>
        /// Cancels any result wait pending for this view model in the result service.
        /// </summary>
        public void Destroy()
        {
            CancelNavigationTask();
        }

        public void CancelNavigationTask()
        {
            _navigationResultService.TryCancelTask(this);
        }

        /// <summary>
        /// Stores the result for the given view model and request code before closing it, so the
        /// matching wait set up by ShowViewModelWithResult or
        /// ShowViewModelWithResultAndCustomParameters can read it.
        /// </summary>
        protected async Task<bool> CloseWithResult<TResult>(BaseViewModel viewModel, string code, TResult result)
        {
            _navigationResultService.StoreResultForShowViewModel(viewModel, code, result);
            return await _navigationService.Close(viewModel);
        }

        /// <summary>
        /// Closes all the view models above this one on the modal "viewModelNavigationStack"
        /// </summary>
        protected void CloseModalFlow()
        {
            // Stored results are discarded before the modal flow closes.
            _navigationResultService.RemoveAllResults();
            _presenterHelper.CloseModalFlow();
        }

        #endregion

        #region Exception Handlers

        /// <summary>
        /// An invalid refresh token publishes RefreshTokenFailedMessage, with true as its second
        /// argument; every other exception, cancellations included, is only logged as a warning,
        /// and none is rethrown.
        /// </summary>
        public async Task HandleUnhandledServiceException(Exception e)
        {
            if (e is RefreshTokenInvalidException)
            {
                Logger.Warning("Failed to refresh token, logging out user");

                MessengerService.Publish(new RefreshTokenFailedMessage(this, true));
            }
            else if (e is OperationCanceledException || e is TaskCanceledException)
            {
                Logger.Warning(e.ToString());
            }
            else
            {
                Logger.Warning(e.ToString());
            }
        }

        /// <summary>
        /// Caller member, line and file are filled in by the compiler through the caller
        /// attributes; any failure while logging falls back to writing the exception message to the
        /// console.
        /// </summary>
        public static void ExceptionHandler(System.Exception ex, ExceptionLevel exceptionLevel = ExceptionLevel.UI, string friendlyMessage = "", string userMessage = "", [CallerMemberName] string callerMemberName = "", [CallerLineNumber] int callerLinerNumber = 0, [CallerFilePath] string callerFilePath = "")
        {
            try
            {
                var log = new ApplicationLogger
                {
                    CallerFilePath = callerFilePath,
                    CallerLinerNumber = callerLinerNumber,
                    CallerMember = callerMemberName,
                    ExceptionLevel = exceptionLevel,
                    ExceptionMessage = ex.Message,
                    ExceptionStacktraceMessage = ex.StackTrace?.ToString(),
                    FriendlyMessage = friendlyMessage,
                    Id = Guid.NewGuid(),
                    InternalExceptionMessage = ex.InnerException?.Message,
                    InternalExceptionStacktraceMessage = ex.InnerException?.StackTrace,
                    UserMessage = userMessage,
                    ApplicationPlatform = $"{DeviceInfo.Platform}-{DeviceInfo.Idiom}"
                };
                // The version text is "Version" plus the number when the platform service can read
                // it, otherwise a fixed fallback text.
                log.ApplicationVersion = Mvx.IoCProvider.Resolve<IPlatformProviderService>().TryGetVersionNumber(out var versionNumber)
                    ? $"Version {versionNumber}"
                    : "Cant Get App Version";

                ApplicaitonLogger.LogExceptions(ex, exceptionLevel, friendlyMessage, userMessage, 
                    callerMemberName, callerLinerNumber, callerFilePath);
            }
            catch (Exception)
            {
                Console.WriteLine(ex.Message);
            }
        }

        #endregion

        #region view model's initialisation and de-initialisation methods

        /// <summary>
        /// Does nothing but log here; subclasses override it to load data, with live set to true
        /// when the refresh comes from pull-to-refresh.
        /// </summary>
        public virtual async Task UpdateData(bool live = false)
        {
            Logger.Debug($"UpdateData executed {live}");
        }

        //  To be overriden if UpdateData() is used just for onEntering, not onReturning
        protected virtual async Task UpdateDataOnReturn() { }

        public virtual void ClearViewModelData()
        {
            Logger.Debug($"ClearViewModelData executed on {this}");
        }

        #endregion

        #region Do wrappers

        /// <summary>
        /// Execute a block in a safe way in base of the exceptions that can be throw by Validations and other operations
        /// </summary>
        /// <param name="block"></param>
        /// <param name="onComplete"></param>
        protected async Task ExecuteInCatchBlockWithErrorHandling(Func<Task> block, Action failureCallback = null, Action onComplete = null)
        {
            try
            {
                await block();
                onComplete?.Invoke();
            }
            catch (Exception e)
            {
                // Exceptions are handled and not rethrown, so callers continue after a failed
                // block.
                await HandleUnhandledServiceException(e);
                failureCallback?.Invoke();
            }
        }

        #endregion

        #region Static methods

        /// <summary>
        /// Funcion that gets the ContextualHelpElementData based in the provider and adds the TextMessage
        /// </summary>
        /// <param name="provider">(e.g.   ()=>ContextualHelpElementData.AddAccount())</param>
        /// <param name="textMessage">(e.g.   Resources.General.AddAccountContextualHelpMessage)</param>
        /// <returns>ContextualHelpElementData</returns>
        protected static ContextualHelpElementData GetContextualHelpElement(Func<ContextualHelpElementData> provider, string textMessage)
        {
            if (provider is null)
            {
                return null;
            }

            var contextualElement = provider();
            if (contextualElement != null)
            {
                contextualElement.Text = textMessage;
            }
            return contextualElement;
        }

        /// <summary>
        /// Same as the overload above, but the provider takes an integer argument supplied by the
        /// caller.
        /// </summary>
        protected static ContextualHelpElementData GetContextualHelpElement(Func<int, ContextualHelpElementData> provider,
            int providerParameter, string textMessage)
        {
            if (provider is null)
            {
                return null;
            }

            var contextualElement = provider(providerParameter);
            if (contextualElement != null)
            {
                contextualElement.Text = textMessage;
            }
            return contextualElement;
        }

        /// <summary>
        /// Returns the "InvalidInput" translation when value has non-whitespace content, and an
        /// empty string for null, empty or whitespace-only input.
        /// </summary>
        protected string TranslationIfEmpty(string value) =>
            !value.IsNullOrWhiteSpace() ? GetTranslation("InvalidInput") : string.Empty;

        /// <summary>
        /// Returns true if the trimed field text it's not empty or null (and updates it to the trimmed string).
        /// </summary>
        protected static bool TrimField(ref string fieldText)
        {
            if (fieldText.IsNullOrEmpty())
            {
                return false;
            }

            fieldText = fieldText.Trim();
            return true;
        }

        #endregion
    }
}
