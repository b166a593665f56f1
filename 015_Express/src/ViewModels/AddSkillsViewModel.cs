/*
 * Shows the candidate's skills for either the job-apply flow or profile editing, wrapping each
 * ISkill in a SkillViewModel whose save, remove and checkbox callbacks point back to this view
 * model. Prepare seeds the list from navigation parameters, and UpdateData and FetchSkills reload
 * it from the profile facade, with FillSkillsList rebuilding MySkills from whichever list arrives.
 * Adding a skill opens AddUserSkillViewModel and reloads the list when that screen returns true.
 * Saves and removals go through the facade behind a spinner dialog. In the apply flow the bottom
 * button opens the confirmation screen with the current skill list; otherwise closing reports
 * whether any rows remain.
 */
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using MvvmCross.Commands;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.CandidateProfileStatus;
using MvvmCross.WeakSubscription;
using MvvmCross.Navigation;

namespace Express.ViewModels

{
    [ScreenName("RuntimeDefined")]
    public class AddSkillsViewModel : BaseViewModel, IRuntimeDefinableScreenName
    {
        private readonly IProfileFacade _profileFacade;
        /// <summary>
        /// Holds the last list given to FillSkillsList. It is the same list object, not a copy, so
        /// RemoveSkill's removals show up in it, and DoReviewApplication passes it on as
        /// SavedSkills.
        /// </summary>
        private List<ISkill> _skills;
        private int _stateChanged;

        /// <summary>
        /// The screen name differs between the apply flow and profile editing because both flows
        /// use this one view model.
        /// </summary>
        public string RuntimeDefinedScreenName => IsApplyFlow ? "Skills - Apply Flow" : "Skills";

        public AddSkillsViewModel(
            IDataContext dataContext,
            IProfileFacade profileFacade,
            ILogger logger,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService) : base(dataContext, logger, analyticsService,
            settingsService, parameterService, processHUDService, navigationService)
        {
            _profileFacade = profileFacade;
            _profileFacade.DataContext = DataContext;
            CloseCommand = new MvxAsyncCommand(DoClose);
            AddUserSkillCommand = new MvxAsyncCommand(DoAddUserSkill);
            ReviewApplicationCommand = new MvxAsyncCommand(DoReviewApplication);
            MySkills = new ObservableCollection<SkillViewModel>();
            // Any add, remove or clear on MySkills re-evaluates the review button and the list's
            // visibility. A refill raises this once for the Clear and once for each Add.
            MySkills.WeakSubscribe((s, e) =>
            {
                RaisePropertyChanged(() => IsReviewApplicationEnabled);
                RaisePropertyChanged(() => ShowMySkills);
            });
        }

        public override void Prepare(object parameters)
        {
            // This is a direct cast, so a parameter of any other type throws InvalidCastException.
            // A null parameter leaves skillParameters null, and the next line then throws.
            var skillParameters = (AddSkillsParameters)parameters;
            AddSkillType = skillParameters.ViewType;
            FillSkillsList(skillParameters.Skills);
        }

        private void FillSkillsList(List<ISkill> skillList)
        {
            // A null list leaves both _skills and MySkills as they were.
            if (skillList == null)
            {
                return;
            }
            _skills = skillList;
            MySkills.Clear();
            foreach (var item in skillList)
            {
                // Rows built from loaded data start as Saved, so RemoveSkill deletes them on the
                // server and IsReviewApplicationEnabled counts them.
                MySkills.Add(new SkillViewModel
                {
                    Skill = item,
                    SaveAction = SaveSkill,
                    RemoveAction = RemoveSkill,
                    CheckAction = CheckboxStateChanged,
                    Saved = true,
                });
            }
            RaisePropertyChanged(() => MySkills);
        }

        public override async Task UpdateData(bool live = false)
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                PullToRefreshingFlag = true;
                // When live is true the request uses CachedRequestMode.Live; otherwise it uses the
                // cache. On failure the error dialog is shown and the current list stays
                // unchanged.
                var skillsResponse = await _profileFacade.GetSkills(live ? CachedRequestMode.Live : CachedRequestMode.Cached);
                if (!DtoExtensions.ResponsesContainValue(out var error, skillsResponse))
                {
                    await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName()));
                }
                else
                {
                    FillSkillsList(skillsResponse.Value.ToList());
                }
                PullToRefreshingFlag = false;
            });
        }

        public class AddSkillsParameters
        {
            public static readonly string AddSkillsRequestCode = "AddSkillsRequestCode";
            public static readonly string ProfileEditString = "AddSkillsProfileEdit";
            public static readonly string AddSkillsSignInAndApplyRequestCode = "AddSkillsSignInAndApplyRequestCode";
            public AddSkillsViewType ViewType { get; set; }
            public List<ISkill> Skills { get; set; }
        }

        public enum AddSkillsViewType
        {
            AddSkillsJobApply,
            AddSkillsProfileEdit
        }

        public string CancelText => GetTranslation("Cancel");

        public string SkillsTitleText => GetTranslation("Skills");

        public string TitleText => IsApplyFlow ? GetTranslation("WhatSkillsDoYouHave") : GetTranslation("ManageSkills");

        public string SubtitleText => IsApplyFlow ? GetTranslation("ThisWillHelpUsFindYouTheBestJobs") : GetTranslation("AddOrEditYourSkills");

        public string MySkillsText => GetTranslation("MySkills");

        public string AddSkillText => GetTranslation("AddSkill");

        public string MinimumOneSkillRequiredText => GetTranslation("MinimumOneSkillRequired");

        public string BottomButtonText => IsApplyFlow ? GetTranslation("ReviewYourApplication") : GetTranslation("Done");

        /// <summary>
        /// True when at least one row exists, whether saved or not. It drives ShowMySkills and is
        /// DoClose's result.
        /// </summary>
        private bool _hasItems => MySkills.Count > 0;

        public AddSkillsViewType AddSkillType { get; private set; }

        public bool IsApplyFlow => AddSkillType == AddSkillsViewType.AddSkillsJobApply;

        public ObservableCollection<SkillViewModel> MySkills { get; }

        /// <summary>
        /// The button is enabled only when some row is saved; a row that was entered but not yet
        /// saved doesn't count.
        /// </summary>
        public bool IsReviewApplicationEnabled => MySkills.Any(s => s.Saved);

        public bool ShowMySkills => _hasItems;

        /// <summary>
        /// Index of the last row whose state changed. A notification is raised on every set, even
        /// when the value repeats, so a bound view sees each change.
        /// </summary>
        public int StateChanged
        {
            get => _stateChanged;
            set
            {
                _stateChanged = value;
                RaisePropertyChanged(() => StateChanged);
            }
        }

        /// <summary>
        /// Sends the row's name, level and years of experience. On success the row is marked saved
        /// and unselected and its index goes to StateChanged. The whole list is then reloaded
        /// through FetchSkills, which replaces the row objects.
        /// </summary>
        private async Task SaveSkill(SkillViewModel toSave)
        {
            try
            {
                var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
                var saveResponse = await _profileFacade.SaveSkill(new CreateSkillParams
                {
                    Description = toSave.SkillName,
                    Level = toSave.SkillLevel,
                    YearsOfExperience = toSave.Experience,
                });
                // The spinner is hidden before either the success dialog or the error dialog is
                // shown.
                ProcessHUDService.HideDialog(spinnerId);
                if (saveResponse.Succeed)
                {
                    await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("Saved")));
                    toSave.Saved = true;
                    toSave.Selected = false;
                    StateChanged = MySkills.IndexOf(toSave);
                    RaisePropertyChanged(() => IsReviewApplicationEnabled);
                    await FetchSkills();
                }
                else
                {
                    var instabugData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), saveResponse.Error);
                    var parameters = new AsyncErrorDialogParametersBuilder()
                        .AddError(saveResponse.Error)
                        .AddInstabugErrorData(instabugData)
                        .Build();
                    await ProcessHUDService.ShowDialogAsync(parameters);
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// A saved row is deleted on the server by its description and is dropped locally only
        /// after that succeeds. An unsaved row is only removed from MySkills, with no request sent.
        /// </summary>
        private async Task RemoveSkill(SkillViewModel toRemove)
        {
            try
            {
                if (toRemove.Saved)
                {
                    var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Removing")));
                    var removeResponse =
                        await _profileFacade.RemoveSkill(new DeleteSkillParams {Description = toRemove.SkillName});
                    if (!DtoExtensions.ResponsesContainValue(out var error, removeResponse))
                    {
                        ProcessHUDService.HideDialog(spinnerId);
                        await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error,
                            GetScreenName()));
                        return;
                    }
                        MySkills.Remove(toRemove);
                    // The skill is also removed from _skills, the list that DoReviewApplication
                    // passes on. The null-conditional covers the case where no list has been
                    // filled yet.
                    _skills?.Remove(toRemove.Skill);
                    ProcessHUDService.HideDialog(spinnerId);
                }
                else
                {
                    MySkills.Remove(toRemove);
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Clears every other selected row and points StateChanged at the tapped row. Example: rows
        /// 0 and 2 are selected and row 2 is tapped; at row 0 the selection is cleared and
        /// StateChanged becomes 2, and at row 2 it is set to 2 again.
        /// </summary>
        private void CheckboxStateChanged(SkillViewModel viewModel)
        {
            foreach (var skill in MySkills)
            {
                if (skill == viewModel)
                {
                    StateChanged = MySkills.IndexOf(skill);
                }
                else if (skill.Selected)
                {
                    skill.Selected = false;
                    StateChanged = MySkills.IndexOf(viewModel);
                }
            }
        }

        /// <summary>
        /// An external close runs through DoClose, so the caller gets the same has-items result.
        /// </summary>
        public override async Task<bool> ExternalClose()
        {
            return await DoClose();
        }

        /// <summary>
        /// Raised with null event args after FetchSkills has rebuilt the list.
        /// </summary>
        public event EventHandler SkillAdded;

        public ICommand CloseCommand { get; }

        public ICommand AddUserSkillCommand { get; }

        public ICommand ReviewApplicationCommand { get; }

        private async Task DoAddUserSkill()
        {
            var type = IsApplyFlow
                ? AddUserSkillViewModel.AddUserSkillViewType.AddUserSkillJobApply
                : AddUserSkillViewModel.AddUserSkillViewType.AddUserSkillProfileEdit;
            try
            {
                var result =
                    await ShowViewModelWithResultAndCustomParameters<AddUserSkillViewModel, bool>(
                        AddUserSkillViewModel.AddUserSkillParameters.AddUserSkillRequestCode,
                        new AddUserSkillViewModel.AddUserSkillParameters
                        {
                            ViewType = type
                        });
                // AddUserSkillViewModel closes with true after a successful save. Any other result
                // leaves the list as it is.
                if (result)
                {
                    await FetchSkills();
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        private async Task<bool> DoClose()
        {
            // Closes under AddSkillsRequestCode with true when any row exists, including rows that
            // are not saved.
            return await CloseWithResult(this, AddSkillsParameters.AddSkillsRequestCode, _hasItems);
        }

        private async Task DoReviewApplication()
        {
            // Opens the confirmation screen with _skills: the list from the last fill, minus any
            // saved rows removed here since then.
            var result = await ShowViewModelWithResultAndCustomParameters<ConfirmApplicationViewModel, ApplicationResult>(
                ConfirmApplicationViewModel.ConfirmApplicationTag, new ConfirmApplicationParameters
                {
                    SavedSkills = _skills
                });
            // A result of None keeps this screen open. Any other result closes the screen under
            // the sign-in-and-apply request code and is passed back.
            if (result != ApplicationResult.None)
            {
                await CloseWithResult(this, AddSkillsParameters.AddSkillsSignInAndApplyRequestCode, result);
            }
        }

        /// <summary>
        /// Reloads the list in Cached mode after a save or an add. On failure it shows the error
        /// dialog and skips both the refill and SkillAdded.
        /// </summary>
        private async Task FetchSkills()
        {
            var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
            var skillsResponse = await _profileFacade.GetSkills(CachedRequestMode.Cached);
            ProcessHUDService.HideDialog(spinnerId);
            if (!DtoExtensions.ResponsesContainValue(out var error, skillsResponse))
            {
                await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName()));
                return;
            }
            FillSkillsList(skillsResponse.Value.ToList());
            // A 20 ms pause separates the list rebuild from the SkillAdded notification.
            await Task.Delay(20);
            SkillAdded?.Invoke(this, null);
        }
    }
}
