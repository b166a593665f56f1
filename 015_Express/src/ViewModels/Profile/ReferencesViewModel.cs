/*
 * Lists a profile's references as item view models and lets the user add or edit one on a separate
 * screen. Prepare fills the list from the navigation parameter, while UpdateData and
 * FetchReferences reload it from the profile service. Adding and selecting both open
 * AddReferenceViewModel and pass its returned list to CheckResultAndRefreshIfNeeded, which either
 * replaces the items directly or fetches them again. Closing hands back whether any reference
 * remains, under ReferencesParameters.RequestCode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;

namespace Express.ViewModels.Profile
{
    /// <summary>
    /// Wraps one IReference for display. Its text properties all read the wrapped reference, so
    /// Reference must be set before a view binds, or they throw NullReferenceException.
    /// </summary>
    public class ReferenceItemViewModel: MvxViewModel
    {
        private IReference _reference;

        public IReference Reference
        {
            get => _reference;
            set
            {
                _reference = value;
                // Every displayed property is derived from _reference, so one notification for all
                // of them keeps bindings in step when the reference is swapped.
                RaiseAllPropertiesChanged();
            }
        }

        public string SupervisorName => _reference.Name;
        public string PositionName => _reference.PositionTitle;
        public string CompanyName => _reference.Company;

        /// <summary>
        /// Prefers the business phone and falls back to the home phone only when the business one
        /// is null or empty. With neither set, the result is whatever HomePhone holds, which may be
        /// null.
        /// </summary>
        public string PhoneNumber => string.IsNullOrEmpty(_reference.BusinessPhone) ? _reference.HomePhone : _reference.BusinessPhone;

        public string PositionNameTitle => $"{Express.Resources.General.Title}:";
        public string CompanyNameTitle => $"{Express.Resources.General.Company}:";
        public string PhoneNumberTitle => $"{Express.Resources.General.Phone}:";
    }

    public class ReferencesParameters
    {
        public static readonly string RequestCode = "EducationParametersCode";   
    }
    
    [ScreenName("References")]
    public class ReferencesViewModel : BaseViewModel
    {

        public ReferencesViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService analyticsService, ISettingsService settingsService, IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService) 
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            CloseCommand = new MvxAsyncCommand(DoClose);
            AddReferenceCommand = new MvxAsyncCommand(DoAddReference);
            ItemSelectedCommand = new MvxAsyncCommand<ReferenceItemViewModel>(DoSelect);
            References = new ObservableCollection<ReferenceItemViewModel>();
        }

        public override void Prepare(object parameters)
        {
            // The parameter must be a List<IReference>: any other type throws InvalidCastException
            // here, and null passes the cast but fails in the loop below.
            var incomingParams = (List<IReference>) parameters;
            
            // Clearing first makes Prepare replace any earlier items instead of appending to them.
            References.Clear();
            foreach (var @ref in incomingParams)
            {
                References.Add(new ReferenceItemViewModel { Reference = @ref });
            }
            RaisePropertyChanged(() => References);
            RaisePropertyChanged(()=> HasItems);
        }

        #region Localized properties

        public string ViewTitle => GetTranslation("References");
        public  string AddReferenceTitle => GetTranslation("AddReference");
        public string AddReferencesTitle => GetTranslation("AddReferences");

        public string MakeSureToAddReferencesTitle => GetTranslation("MakeSureToAddReferences");

        #endregion

        public ObservableCollection<ReferenceItemViewModel> References { get;}
        public ICommand CloseCommand { get;}
        
        public ICommand AddReferenceCommand { get;}
        
        public ICommand ItemSelectedCommand { get;}

        public bool HasItems => References.Count > 0;
        

        public override async Task UpdateData(bool live = false)
        {
            await base.UpdateData(live);
            // The same live flag decides whether the fetch asks for live or cached data.
            await FetchReferences(live);
        }

        private async Task<bool> DoClose()
        {
            // The caller receives true only if at least one reference is listed when the screen
            // closes.
            return await CloseWithResult(this, ReferencesParameters.RequestCode, HasItems);
        }
        
        public override async Task<bool> ExternalClose()
        {
            // Routing external closes through DoClose gives them the same HasItems result as the
            // close command.
            return await DoClose();
        }
        
        private async Task DoAddReference()
        {
            try
            {
                // The spinner id is only handed on as DialogToHideId; this method never hides the
                // spinner itself.
                var loadingId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var result = await ShowViewModelWithResultAndCustomParameters<AddReferenceViewModel,IEnumerable<IReference>>(
                    AddReferenceParameter.AddReferenceRequestCode, new AddReferenceParameter
                    {
                        ProfileSectionStatus = ProfileSectionStatus.Adding,
                        DialogToHideId = loadingId
                    });

                // A null result from the add/edit screen is passed on as null and ignored.
                await CheckResultAndRefreshIfNeeded(result?.ToList());
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        private async Task DoSelect(ReferenceItemViewModel record)
        {
            try
            {
                var loadingId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var result = await ShowViewModelWithResultAndCustomParameters<AddReferenceViewModel, IEnumerable<IReference>>(
                    AddReferenceParameter.AddReferenceRequestCode, new AddReferenceParameter
                    {
                        ProfileSectionStatus = ProfileSectionStatus.Editing,
                        Reference = record.Reference,
                        DialogToHideId = loadingId
                    });
                // Same flow as adding, but in Editing mode with the tapped item's reference
                // attached.
                await CheckResultAndRefreshIfNeeded(result?.ToList());
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        /// <summary>
        /// A non-empty result is taken as the whole new list and shown without a request. An empty
        /// but non-null list forces a live refetch, and null leaves the items untouched. For
        /// example, a returned list of 3 replaces all current items with those 3, while an empty
        /// list means the service is asked again.
        /// </summary>
        private async Task CheckResultAndRefreshIfNeeded(IList<IReference> result)
        {
            if (result != null && result.Any())
            {
                UpdateData(result);
                return;
            }

            if (result != null)
            {
                await FetchReferences(true);
            }
            
        }

        private void UpdateData(IEnumerable<IReference> references)
        {
            // Rebuilds from scratch so removed references disappear. HasItems is raised again
            // because Count may have crossed zero.
            References.Clear();
            foreach (var @ref in references)
            {
                References.Add(new ReferenceItemViewModel { Reference = @ref });
            }
            RaisePropertyChanged(()=> HasItems);
        }

        private async Task FetchReferences(bool live)
        {
            try
            {
                string spinnerId = null;
                // During pull-to-refresh no spinner is shown or hidden, so spinnerId stays null in
                // that case.
                if (!PullToRefreshingFlag)
                {
                    spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                }
                var response = await DataContext.ProfileService.GetReferencesMethod(live ? CachedRequestMode.Live : CachedRequestMode.Cached);
                if (!PullToRefreshingFlag)
                {
                    ProcessHUDService.HideDialog(spinnerId);
                }

                // On a failed response an error dialog tagged with this screen's name is shown,
                // and the current items stay as they were.
                if (!DtoExtensions.ResponsesContainValue(out Error error, response))
                {
                    await ProcessHUDService.ShowDialogAsync(error.CreateInstabugErrorParameter(GetScreenName()));
                    return;
                }
                UpdateData(response.Value);
            }
            catch (Exception ex)
            {
                // Exceptions from the service or dialog calls go to the shared handler instead of
                // escaping to the command.
                await HandleUnhandledServiceException(ex);
            }
        }
    }
}
