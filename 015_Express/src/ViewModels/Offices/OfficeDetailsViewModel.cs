/*
 * Displays one office and the actions a user can take on it. Prepare sets the office and its
 * distance text. The Office setter refreshes the address, status name and status colour, which are
 * all computed from it. The commands open the office website, dial its phone, compose an email,
 * open map directions or apply, and show a dialog when an action cannot be completed. UpdateData
 * starts three background requests: the office record and two images whose widths come from
 * delegates the view must set first. It then applies the images, then the office, and shares one
 * cancellation source that CancelUpdating cancels and discards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using Express.CustomAttributes;
using System.Threading.Tasks;
using Express.Configuration;
using Express.Core.Services.Data;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.Models.Shared;
using Express.Services;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.Services.Support;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using Splat;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Xamarin.Essentials;

namespace Express.ViewModels.Offices
{
    /// <summary>
    /// Immutable pair handed to Prepare. DistanceWithSource may be null.
    /// </summary>
    public class OfficeDetailsParameters
    {
        public OfficeDetailsParameters(IOffice office, DistanceWithSource distanceWithSource)
        {
            Office = office;
            DistanceWithSource = distanceWithSource;
        }

        public IOffice Office { get; }
        public DistanceWithSource DistanceWithSource { get; }
    }

    [ScreenName("Office Details")]
    public class OfficeDetailsViewModel : JobApplyViewModel
    {
        private readonly IContactService _contactService;
        private readonly IMapNavigationService _mapNavigationService;
        private readonly INativeAppService _nativeAppService;

        private IOffice _office;
        private string _mainOfficeImagePath;
        private bool _mainOfficeImageLoaded;
        private string _salesOfficeImagePath;
        private bool _salesOfficeImageLoaded;
        /// <summary>
        /// Created lazily by the CancellationTokenSource property and set to null by CancelUpdating
        /// after cancelling.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public string CallUsText => GetTranslation("CallUs");
        public string DirectionsButtonText => GetTranslation("Directions");
        public string DistanceAwayText => GetTranslation("DistanceAway");
        public string EmailUsText => GetTranslation("EmailUs");
        public string OfficeHoursText => GetTranslation("OfficeHours");
        public string ExpressEmploymentProfessionalsText => GetTranslation("ExpressEmploymentProfessionals");
        public string VisitSiteText => GetTranslation("VisitSite");

        public string JobsAvailableText => GetTranslation("JobsAvailable");
        public string ApplyNowButtonTitle => GetTranslation("ApplyNow");

        /// <summary>
        /// Each read of these expression-bodied properties creates a new command instance.
        /// </summary>
        public ICommand VisitUsCommand => new MvxAsyncCommand(OnVisitUs);
        public ICommand CallUsCommand => new MvxAsyncCommand(OnCallUs);
        public ICommand EmailUsCommand => new MvxAsyncCommand(OnEmailUs);
        public ICommand NavigateToOfficeCommand => new MvxAsyncCommand(OnNavigateToOffice);
        public ICommand ApplyNowCommand => new MvxAsyncCommand(ApplyToOffice);

        /// <summary>
        /// Set from PrepareOfficeData as a plain property, without a change notification.
        /// </summary>
        public string Distance { get; set; }
        public IOffice Office
        {
            get => _office;
            set
            {
                // The computed address and status properties are raised after the office changes,
                // because bindings cannot see that they depend on it.
                SetProperty(ref _office, value);
                RaisePropertyChanged(() => StateAndZipCodeAdress);
                RaisePropertyChanged(() => OfficeStatusName);
                RaisePropertyChanged(() => OfficeStatusColor);
            }
        }

        public string MainOfficeImagePath
        {
            get => _mainOfficeImagePath;
            set
            {
                _mainOfficeImagePath = value;
                RaisePropertyChanged(() => MainOfficeImagePath);
            }
        }

        public bool MainOfficeImageLoaded
        {
            get => _mainOfficeImageLoaded;
            set
            {
                _mainOfficeImageLoaded = value;
                RaisePropertyChanged(() => MainOfficeImageLoaded);
            }
        }

        public string SalesOfficeImagePath
        {
            get => _salesOfficeImagePath;
            set
            {
                _salesOfficeImagePath = value;
                RaisePropertyChanged(() => SalesOfficeImagePath);
            }
        }

        public bool SalesOfficeImageLoaded
        {
            get => _salesOfficeImageLoaded;
            set
            {
                _salesOfficeImageLoaded = value;
                RaisePropertyChanged(() => SalesOfficeImageLoaded);
            }
        }

        /// <summary>
        /// Supplied by the view and invoked by UpdateData to size the requested images. UpdateData
        /// needs both to be set before it runs.
        /// </summary>
        public Func<int> GetMainOfficeImageWidth { get; set; }
        public Func<int> GetSalesOfficeImageWidth { get; set; }

        /// <summary>
        /// For CityName "Springfield", StateAbbr "IL" and PostalCode "62701" this gives
        /// "Springfield, IL 62701".
        /// </summary>
        public string StateAndZipCodeAdress => Office != null ? $"{Office.CityName}, {Office.StateAbbr} {Office.PostalCode}" : string.Empty;

        public OfficeDetailsViewModel(IDataContext dataContext, IProfileFacade profileFacade, IAuthenticationFacade authenticationFacade,
            ILogger logger, IAnalyticsService tracker,
            ISettingsService settingsService,
            IProcessHUDService processHUDService, IMvxNavigationService navigationService,
            IContactService contactService, IParameterService parameterService,
            IAccountService accountService, IMapNavigationService mapNavigationService, INativeAppService nativeAppService)
            : base(dataContext, profileFacade, authenticationFacade, logger, tracker, settingsService, parameterService, processHUDService,
                navigationService, contactService, accountService)
        {
            _contactService = contactService;
            _mapNavigationService = mapNavigationService;
            _nativeAppService = nativeAppService;
        }

        private TrackedOfficeStatus Status => Office.TrackedOfficeStatus;
        /// <summary>
        /// HasFlag is used because the status can combine several flags, with Applied being one of
        /// them.
        /// </summary>
        private bool HasAppliedFlag => Status.HasFlag(TrackedOfficeStatus.Applied);

        /// <summary>
        /// A null AppliedAt yields an empty string, which makes OfficeStatusName leave the date
        /// off.
        /// </summary>
        private string OfficeAppliedAtFormatted => Office.AppliedAt == null ? string.Empty : TimeHelpers.DefaultMonthDayYearDateFormatWithSlashes(Office.AppliedAt.Value);

        public string OfficeStatusName
        {
            get
            {
                var statusText = OfficeStateHelper.GetCurrentName(Status);
                // The date is appended as "<status name> - <formatted date>" only when the Applied
                // flag is set and a date exists.
                if (HasAppliedFlag && !string.IsNullOrEmpty(OfficeAppliedAtFormatted))
                {
                    statusText += " - " + OfficeAppliedAtFormatted;
                }

                return statusText;
            }
        }

        public SplatColor OfficeStatusColor => OfficeStateHelper.GetCurrentColor(Status);

        public override void Prepare(object parameters)
        {
            if (parameters == null) return;

            if (parameters is OfficeDetailsParameters officeParameters)
            {
                PrepareOfficeData(officeParameters);
            }
        }

        private void PrepareOfficeData(OfficeDetailsParameters officeParameters)
        {
            Office = officeParameters.Office;
            // Without distance data the translated NotAvailable text is shown instead.
            Distance = officeParameters.DistanceWithSource != null
                ? officeParameters.DistanceWithSource.GetDistanceAndUnitText()
                : GetTranslation("NotAvailable");
        }

        private async Task OnVisitUs()
        {
            // Falls back to a fixed site address when the office has no URL of its own.
            await _nativeAppService.OpenUrl(Office.OfficeUrl ?? "http://www.staffing.example");
        }

        private async Task OnCallUs()
        {
            // With no office a null number is passed. A false result shows the missing phone
            // number dialog.
            var success = _contactService.CallPhoneNumber(Office?.OfficePhone);
            if (success == false)
            {
                await ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(GetTranslation("OfficePhoneNumber"), GetTranslation("OfficePhoneNumberMissingMessage"))).ConfigureAwait(true);
            }
        }

        private async Task OnEmailUs()
        {
            var status = _contactService.SendEmail(Office?.EmailAddress);
            // A missing address and a device with no mail account each get their own dialog.
            // Success and any other status show nothing.
            switch (status)
            {
                case SendEmailStatus.NoPhoneOrEmailMessage:
                    await ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(
                            GetTranslation("OfficeEmailAddress"), GetTranslation("OfficeEmailMissingMessage")))
                        .ConfigureAwait(true);
                    break;
                case SendEmailStatus.EmailNotSupported:
                    await ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(
                            GetTranslation("SetupAnEmailAccount"), GetTranslation("SetupAnEmailAccountBody")))
                        .ConfigureAwait(true);
                    break;
                case SendEmailStatus.EmailHasBeenSentSuccessfully:
                    break;
                default:
					//No default action needed
                    break;
            }
        }

        private async Task OnNavigateToOffice()
        {
            // When the maps app cannot be opened, an error dialog with only a title is shown.
            var success = _mapNavigationService.ShowDirectionsInMaps(Office.Coordinates, Office.GetFullAddress());
            if (success == false)
            {
                var builder = new AsyncErrorDialogParametersBuilder()
                    .AddTitle(GetTranslation("CouldNotOpenTheMapWithTheGivenLocation"));
                await ProcessHUDService.ShowDialogAsync(builder.Build());
            }
        }

        private async Task ApplyToOffice()
        {
            Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.OfficeApplyNowSelected);
            // Reuses the base class's multi-office apply with a one-item list. A BuildYourProfile
            // result asks the tab bar to switch to the Profile section.
            var result = await ApplyToOffices(new List<IOffice> { Office });
            if (result == ApplicationResult.BuildYourProfile)
            {
                MessengerService.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Profile));
            }

            // Reloads afterwards so the status and applied date reflect the new application.
            await UpdateData();
        }

        /// <summary>
        /// Marks an update in progress. It is cleared at the end of the success path and in the
        /// error callback.
        /// </summary>
        bool UpdatingDataFlag { get; set; }

        public override async Task UpdateData(bool live = false)
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                // A second call while one is running cancels the shared token. A token passed to
                // Task.Run only stops tasks that have not started yet.
                if (UpdatingDataFlag) CancelUpdating();

                UpdatingDataFlag = true;

                var officesService = DataContext.OfficesService;

                // All three requests are started before any await, so they run concurrently.
                var getOfficeTask = Task.Run(() => officesService.GetOffice(Office.SiteCtlNum, CachedRequestMode.Auto), CancellationTokenSource.Token);

                var mainOfficeImageWidth = GetMainOfficeImageWidth.Invoke();
                var getMainOfficeImageTask =
                    Task.Run(() => officesService.GetOfficeImage(Office.SiteCtlNum, Office.Images.Background, mainOfficeImageWidth, CachedFileRequestMode.CachedIfNotModified), CancellationTokenSource.Token);

                var salesOfficeImageWidth = GetSalesOfficeImageWidth.Invoke();
                var getSalesOfficeImageTask =
                    Task.Run(() => officesService.GetOfficeImage(Office.SiteCtlNum, Office.Images.Profile, salesOfficeImageWidth, CachedFileRequestMode.CachedIfNotModified), CancellationTokenSource.Token);

                // The images are awaited before the office. Each loaded flag is set even when no
                // image came back, so the flag means the attempt finished, not that a path exists.
                var backgroundImage = await getMainOfficeImageTask.ConfigureAwait(true);
                if (backgroundImage.Value != null)
                {
                    var path = backgroundImage.Value;
                    MainOfficeImagePath = path.FullPath;
                }

                MainOfficeImageLoaded = true;

                var profileImage = await getSalesOfficeImageTask.ConfigureAwait(true);
                if (profileImage.Value != null)
                {
                    var path = profileImage.Value;
                    SalesOfficeImagePath = path.FullPath;
                }

                SalesOfficeImageLoaded = true;

                var office = await getOfficeTask.ConfigureAwait(true);
                // The initial office is kept only when the request failed and returned no value.
                // Otherwise Office is replaced, which also raises the dependent properties.
                if (!office.Succeed && office.Value == null)
                {
                    // Just use the initial data.
                }
                else
                {
                    Office = office.Value;
                }

                UpdatingDataFlag = false;
            }, () =>
            {
                UpdatingDataFlag = false;
            });
        }

        /// <summary>
        /// Lazily creates a source on first read, so after CancelUpdating nulls the field the next
        /// read gets a fresh, uncancelled one.
        /// </summary>
        private CancellationTokenSource CancellationTokenSource => _cancellationTokenSource ?? (_cancellationTokenSource = new CancellationTokenSource());

        public void CancelUpdating()
        {
            if (CancellationTokenSource == null) return;

            if (CancellationTokenSource.IsCancellationRequested) return;

            // The source is cancelled and then dropped, so later requests are not started with a
            // token that is already cancelled.
            if (CancellationTokenSource.Token.CanBeCanceled)
            {
                CancellationTokenSource.Cancel();
                _cancellationTokenSource = null;
            }
        }
    }
}
