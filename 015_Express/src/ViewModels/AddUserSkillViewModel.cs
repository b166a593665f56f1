/*
 * Lets the user type a skill, fetches up to 10 suggestions as the text changes, and saves the
 * picked suggestion through the profile facade; when nothing matches, the typed text itself is
 * offered. Every change to UserSkillName runs HandleSuggestions, which either queries the keyword
 * service or clears the list. A lock-guarded counter tracks requests still in flight, and a
 * timestamp drops late answers for text the user has already changed. Each suggestion row calls
 * back into SaveSkill, RemoveSkill and CheckboxStateChanged here. A successful save closes the
 * screen with result true for the calling screen.
 */
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using MvvmCross.Commands;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.Core.Services.Data;
using Express.Services.Data.Impl.Rest;
using MvvmCross.Navigation;

namespace Express.ViewModels

{
    [ScreenName("RuntimeDefined")]
    public class AddUserSkillViewModel : SaveProfileInfoBaseViewModel, IRuntimeDefinableScreenName
    {
        private readonly IProfileFacade _profileFacade;
        private string _suggestedSkillsText;
        private List<SkillViewModel> _skills;
        private string _userSkillName;
        /// <summary>
        /// Id of the suggestion-failure dialog. ProvideSuggestions checks it so that no new request
        /// starts while that dialog is up.
        /// </summary>
        private readonly string _autocompleteApiFailedMessageIdledMessageId = "AutocompleteApiFailedMessageId";
        /// <summary>
        /// Guards every increment and decrement of _currentCallsToApi.
        /// </summary>
        private readonly object _lockObject = new object();
        private int _stateChanged;
        /// <summary>
        /// Start time of the newest suggestion call whose answer was applied. It is used to drop
        /// late answers.
        /// </summary>
        private DateTime _newestSkillsSearchCall;
        /// <summary>
        /// Number of suggestion requests in flight; ClearSuggestions waits for this to reach zero.
        /// </summary>
        private int _currentCallsToApi;
        
        public string RuntimeDefinedScreenName => IsApplyFlow ? "Add Skills - Apply Flow" : "Add Skills";

        public AddUserSkillViewModel(IDataContext dataContext,
            IProfileFacade profileFacade,
            ILogger logger,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHud,
            IMvxNavigationService navigationService,
            IAccountService accountService) : base(dataContext, logger, analyticsService,
            settingsService, parameterService, processHud, navigationService, accountService)
        {
            _profileFacade = profileFacade;
            _profileFacade.DataContext = DataContext;
            CloseCommand = new MvxCommand(DoClose);
            // Starts as an empty list rather than null, so CheckboxStateChanged can iterate before
            // any search has run.
            Skills = new List<SkillViewModel>();
        }

        public AddUserSkillViewType AddUserSkillType { get; private set; }

        public override void Prepare(object parameters)
        {
            // Any other parameter type, or null, keeps the enum default, AddUserSkillJobApply.
            if (parameters is AddUserSkillParameters skillParameters)
            {
                AddUserSkillType = skillParameters.ViewType;
            }
        }

        public bool IsApplyFlow => AddUserSkillType == AddUserSkillViewType.AddUserSkillJobApply;

        public string CancelText => GetTranslation("Cancel");

        public string TitleText => GetTranslation("AddSkills");

        public string AddYourOwnSkillText => IsApplyFlow ? GetTranslation("AddYourOwnSkill") : GetTranslation("EnterASkill");

        public string EnterSkillText => IsApplyFlow ? GetTranslation("EnterSkill") : GetTranslation("SkillDescription");
        
        public string SuggestedSkillsText
        {
            get => _suggestedSkillsText;
            set
            {
                _suggestedSkillsText = value;
                RaisePropertyChanged(() => SuggestedSkillsText);
            }
        }
        
        public ICommand CloseCommand { get; }

        public List<SkillViewModel> Skills
        {
            get => _skills;
            private set
            {
                _skills = value;
                RaisePropertyChanged(() => Skills);
            }
        }

        public string UserSkillName
        {
            get => _userSkillName;
            set
            {
                // The input is passed through LimitLength with SkillPatternMaxLength before the
                // lookup starts. HandleSuggestions is not awaited, so the change notification goes
                // out before any results arrive.
                _userSkillName = value.LimitLength(ValidationConfiguration.SkillPatternMaxLength);
                HandleSuggestions();
                RaisePropertyChanged(() => UserSkillName);
            }
        }

        public int StateChanged
        {
            get => _stateChanged;
            private set
            {
                _stateChanged = value;
                RaisePropertyChanged(() => StateChanged);
            }
        }

        /// <summary>
        /// In profile editing, EnsureNewUserCredentials must return true first; otherwise the
        /// method stops without saving. After a successful save the screen closes with true under
        /// AddUserSkillRequestCode, which makes AddSkillsViewModel reload its list.
        /// </summary>
        private async Task SaveSkill(SkillViewModel toSave)
        {
            try
            {
                if (AddUserSkillType == AddUserSkillViewType.AddUserSkillProfileEdit)
                {
                    if (!await EnsureNewUserCredentials())
                    {
                        return;
                    }
                }
                var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
                var saveResponse = await _profileFacade.SaveSkill(new CreateSkillParams
                {
                    Description = toSave.SkillName,
                    Level = toSave.SkillLevel,
                    YearsOfExperience = toSave.Experience,
                });
                ProcessHUDService.HideDialog(spinnerId);
                if (saveResponse.Succeed)
                {
                    await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("Saved")));
                    CloseWithResult(this, AddUserSkillParameters.AddUserSkillRequestCode, true);
                }
                else
                {
                    await ShowStandardErrorDialog(saveResponse);
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Deletes the skill by its description through the facade. Skills is left unchanged either
        /// way.
        /// </summary>
        private async Task RemoveSkill(SkillViewModel toRemove)
        {
            try
            {
                var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Removing")));
                var removeResponse =
                    await _profileFacade.RemoveSkill(new DeleteSkillParams {Description = toRemove.SkillName});
                if (!DtoExtensions.ResponsesContainValue(out var error, removeResponse))
                {
                    await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error,
                        GetScreenName()));
                }
                ProcessHUDService.HideDialog(spinnerId);
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Clears the selection on every other row, and StateChanged ends at the index of the last
        /// row touched. Example: rows 0 and 2 are selected and row 1 is tapped; row 0 is cleared
        /// (StateChanged = 0), then StateChanged = 1, then row 2 is cleared (StateChanged = 2).
        /// </summary>
        private void CheckboxStateChanged(SkillViewModel viewModel)
        {
            foreach (var skill in Skills)
            {
                if (skill == viewModel)
                {
                    StateChanged = Skills.IndexOf(skill);
                }
                else if (skill.Selected)
                {
                    skill.Selected = false;
                    StateChanged = Skills.IndexOf(skill);
                }
            }
        }

        internal async Task HandleSuggestions()
        {
            // Whitespace-only text counts as empty, so it clears the list instead of sending a
            // query.
            if (UserSkillName.Trim().Length > 0)
            {
                await ProvideSuggestions();
            }
            else
            {
                await ClearSuggestions();
            }
        }

        private async Task ClearSuggestions()
        {
            // Polls every 100 ms until no suggestion request is in flight, so no answer can refill
            // the list after it is cleared. The text is checked again afterwards because it may
            // have changed while waiting.
            while (_currentCallsToApi > 0)
            {
                await Task.Delay(100);
            }
            if (_userSkillName.Trim().Length == 0)
            {
                SuggestedSkillsText = "";
                Skills = new List<SkillViewModel>();
            }
        }

        private void DoClose()
        {
            _navigationService.Close(this);
        }

        private async Task ProvideSuggestions()
        {
            try
            {
                // While the failure dialog with this id is up, no new request is made.
                if(ProcessHUDService.IsDialogUp(_autocompleteApiFailedMessageIdledMessageId)){ return; }
                var suggestions = new List<SkillViewModel>();
                var query = UserSkillName;
                var callTime = DateTime.Now;
                Response<IEnumerable<string>> suggestReponse;
                lock (_lockObject)
                {
                    _currentCallsToApi++;
                }
                // The finally keeps the counter correct even when the request throws, so
                // ClearSuggestions is not left waiting.
                try
                {
                    suggestReponse = await DataContext.KeywordsService.GetSkillsSuggestions(query, 10);
                }
                finally
                {
                    lock (_lockObject)
                    {
                        _currentCallsToApi--;
                    }
                }
                // Drops an answer that is late and stale. Example: call A for "ja" starts at t1
                // and call B for "jav" starts at t2. B returns first and sets the marker to t2.
                // When A returns, t1 < t2 and the text "jav" differs from "ja", so A is ignored.
                if (callTime < _newestSkillsSearchCall && UserSkillName != query)
                {
                    return;
                }
                // The marker moves forward only when an answer is applied.
                _newestSkillsSearchCall = callTime;
                if (!DtoExtensions.ResponsesContainValue(out var error, suggestReponse))
                {
                    SuggestedSkillsText = string.Empty;
                    await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error,
                        GetScreenName()), _autocompleteApiFailedMessageIdledMessageId);
                }
                else
                {
                    // When there are no matches, the typed text becomes the only row, so it can
                    // still be saved.
                    if (!suggestReponse.Value.Any())
                    {
                        SuggestedSkillsText = GetTranslation("SuggestedSkillsNotFound");
                        DoAddCustomSkill();
                        return;
                    }
                    // Each keyword is tagged with the AutoSuggestion source, but only Value
                    // reaches the rows.
                    var models = suggestReponse.Value.Select(s => new Keyword{Value = s, Source = MobileApi.Dto.Jobs.Params.KeywordSource.AutoSuggestion});
                    // The message shows the query as it was sent, not the current text.
                    SuggestedSkillsText = string.Format(GetTranslation("SuggestedSkillsRelatedTo"), query);

                    var skills = models.Select(m => new SkillViewModel
                    {
                        SkillName = m.Value,
                        SaveAction = SaveSkill,
                        RemoveAction = RemoveSkill,
                        CheckAction = CheckboxStateChanged,
                        IsApplyFlow = IsApplyFlow,
                    }).ToList();
                    suggestions.AddRange(skills);
                }
                // On the error path suggestions is still empty, so the list ends up cleared.
                Skills = suggestions;
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        private void DoAddCustomSkill()
        {
            // Trimmed so that leading and trailing spaces are not saved as part of the skill name.
            var tmpUserSkillName = UserSkillName.Trim();
                Skills = new List<SkillViewModel>()
                {
                    new SkillViewModel
                    {
                        SkillName = tmpUserSkillName,
                        SaveAction = SaveSkill,
                        RemoveAction = RemoveSkill,
                        CheckAction = CheckboxStateChanged,
                        IsApplyFlow = IsApplyFlow,
                    }
                };
        }

        public class AddUserSkillParameters
        {
            /// <summary>
            /// AddSkillsViewModel.DoAddUserSkill waits under this code for the bool result.
            /// </summary>
            public static readonly string AddUserSkillRequestCode = "AddUserSkillRequestCode";
            public static readonly string ProfileEditString = "AddUserSkillProfileEdit";
            public AddUserSkillViewType ViewType { get; set; }
        }

        /// <summary>
        /// DoAddUserSkill in AddSkillsViewModel maps its own flow onto these values.
        /// </summary>
        public enum AddUserSkillViewType
        {
            AddUserSkillJobApply,
            AddUserSkillProfileEdit
        }
    }
}
