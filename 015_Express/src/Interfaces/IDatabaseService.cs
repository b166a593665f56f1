/*
 * Declares a persistence contract in which every member returns a Task, covering the user record,
 * cached job, office and lookup responses, tracked items, assigned jobs, time cards, profile
 * sections, notifications, settings and interviews. Most writes accept the same interface type
 * that the matching read returns. Write flags appear as markEdited, needSync or needsSync, and a
 * generic group works on any record type implementing ISynchronized. Recent-history groups pair a
 * read that takes a count with a delete that takes a keep number.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Shared;
using Express.Models;
using Express.Models.ApplicationProfile;
using Express.Services.Persistence.Impl.Models;
using Express.Services.Persistence.Impl.Models.MyJobs;

namespace Express.Interfaces
{
    public interface IDatabaseService
    {
        Task UpdateUserInfo(UserInfo user);

        /// <summary>
        /// The only delete or remove here that yields a value, a Task&lt;int&gt;, instead of a
        /// plain Task.
        /// </summary>
        Task<int> DeleteUserInfo();

        Task<UserInfo> GetUserInfo();

        Task UpdateJobsSearchResponse(IFindJobsResponse obj);

        Task<IFindJobsResponse> GetJobsSearchResponse();

        Task<IJobResponse> GetJobById(int jobId);

        /// <summary>
        /// Takes no id, so whatever identifies the stored job must come from the IJobResponse
        /// itself, unlike GetJobById.
        /// </summary>
        Task UpdateJobById(IJobResponse data);

        Task UpdateOfficesSearchResponse(IFindOfficeResponse response);

        Task<IFindOfficeResponse> GetOfficesSearchResponse();

        Task UpdateTrackedJobs(IList<IJobResponse> jobs, TrackedJobStatus status);

        Task UpdateTrackedOffices(IList<IOffice> offices, TrackedOfficeStatus status);

        Task<IList<IJobResponse>> GetTrackedJobs(TrackedJobStatus status);

        /// <summary>
        /// This overload adds a second TrackedJobStatus named notContains; the tracked-office query
        /// below has the same pair of overloads.
        /// </summary>
        Task<IList<IJobResponse>> GetTrackedJobs(TrackedJobStatus status, TrackedJobStatus notContains);

        Task<IList<IOffice>> GetTrackedOffices(TrackedOfficeStatus status);

        Task<IList<IOffice>> GetTrackedOffices(TrackedOfficeStatus status, TrackedOfficeStatus notContains);

        /// <summary>
        /// ViewJobs, TrackJobs, UntrackJobs and ApplyJobs share one shape: a list of int ids, a
        /// TrackedJobStatus and a markEdited flag.
        /// </summary>
        Task ViewJobs(IList<int> ids, TrackedJobStatus status, bool markEdited);

        Task TrackJobs(IList<int> ids, TrackedJobStatus status, bool markEdited);

        /// <summary>
        /// Office tracking is addressed by siteCtlNum values and takes needSync instead of
        /// markEdited.
        /// </summary>
        Task TrackOffices(IList<int> siteCtlNum, TrackedOfficeStatus status, bool needSync);

        Task UntrackJobs(IList<int> ids, TrackedJobStatus status, bool markEdited);

        Task ApplyJobs(IList<int> ids, TrackedJobStatus status, bool markEdited);

        Task UntrackOffices(IList<int> siteCtlNum, TrackedOfficeStatus status, bool needSync);

        Task UpdateMyAssignedJobs(IList<IAssignedJob> jobs, MyJobType type);

        Task<IList<IAssignedJob>> GetMyAssignedJobs(MyJobType type);

        Task UpdateMyAssignedDetailedJob(IAssignedDetailedJob job);

        /// <summary>
        /// Detailed assigned jobs are read by a string key, while the update passes only the job
        /// object; the list form is read and written per MyJobType.
        /// </summary>
        Task<IAssignedDetailedJob> GetMyAssignedDetailedJob(string key);

        Task SaveSelectedLocation(Location location);

        Task<Location> GetSelectedLocation();

        Task<IEnumerable<Location>> GetRecentSearchLocations(int count);

        /// <summary>
        /// Pairs with GetRecentSearchLocations: reads take count, deletes take keep; keywords and
        /// job search criteria repeat this pattern.
        /// </summary>
        Task DeleteRecentSearchLocations(int keep);

        Task<IEnumerable<IKeyword>> GetRecentKeywords(int count);

        Task SaveKeyword(IKeyword keyword);

        Task DeleteRecentKeywords(int keep);

        /// <summary>
        /// Time cards are addressed by the pair jobDetailsKey and beginningOfWeek; UpdateTimeCard
        /// and DeleteTimeCard take the same pair.
        /// </summary>
        Task<ITimeCard> GetTimeCard(string jobDetailsKey, System.DateTime beginningOfWeek);

        Task UpdateTimeCard(ITimeCard data, string jobDetailsKey, System.DateTime beginningOfWeek, bool markEdited = false);

        /// <summary>
        /// count is nullable and defaults to null, which is a distinct value from 0;
        /// DeleteRecentJobSearchCriterias declares keep the same way.
        /// </summary>
        Task<IEnumerable<IJobSearchCriteria>> GetRecentJobSearchCriterias(int? count = default);

        Task<bool> UsesCurrentLocationAsync();

        Task SaveJobSearchCriteria(IJobSearchCriteria criteria);

        Task DeleteRecentJobSearchCriterias(int? keep = default);

        /// <summary>
        /// The constraint requires a reference type with a public parameterless constructor that
        /// implements ISynchronized, so structs and abstract types fail at compile time; the three
        /// generic methods below repeat it.
        /// </summary>
        Task<IList<T>> GetSynchronized<T>()
            where T : class, ISynchronized, new();

        Task<IList<T>> GetSynchronizationPending<T>()
            where T : class, ISynchronized, new();

        Task RemoveSynchronizationPending<T>()
            where T : class, ISynchronized, new();

        Task SetSynchronizationState<T>(bool needSync = false)
            where T : class, ISynchronized, new();

        Task<IPersonalInformation> GetPersonalInformation();

        /// <summary>
        /// needSync defaults to false; preferred availability, agreements and agreement parameters
        /// declare the same optional flag.
        /// </summary>
        Task SavePersonalInformation(IPersonalInformation personalInformation, bool needSync = false);

        Task<IEnumerable<ISkill>> GetSkills();

        Task SaveSkills(IEnumerable<ISkill> skills);

        /// <summary>
        /// Skills are removed by their string description, while work history items are removed by
        /// an int id.
        /// </summary>
        Task RemoveSkillByDescription(string description);

        Task AddSkill(ISkill skillParams);

        Task<IEnumerable<IWorkHistory>> GetWorkHistory();

        Task SaveWorkHistory(IEnumerable<IWorkHistory> workHistory);

        Task AddWorkHistory(IWorkHistory argument);

        Task RemoveWorkHistoryById(int argumentId);

        Task RemoveAllWorkHistoryItems();

        Task<ISections> GetSections();

        Task SaveSections(ISections sections);

        Task<IEnumerable<IDateAvailable>> GetDatesAvailable();

        Task SaveDatesAvailable(IEnumerable<IDateAvailable> datesAvailable);

        /// <summary>
        /// State responses are stored and read per countryId, while the country response takes no
        /// key.
        /// </summary>
        Task SaveStateResponse(int countryId, IStateResponse stateResponse);

        Task<IStateResponse> GetStateResponse(int countryId);

        Task SaveCountryResponse(ICountryResponse countriesResponse);

        Task<ICountryResponse> GetCountryResponse();

        Task<IYearsPaid> GetYearsPaid();

        Task SaveYearsPaid(IYearsPaid yearsPaid);

        /// <summary>
        /// Checks are read and saved per int year.
        /// </summary>
        Task<IEnumerable<ICheck>> GetChecks(int year);

        Task SaveChecks(int year, IEnumerable<ICheck> checks);

        Task SaveOffice(IOffice office);

        Task<IOffice> GetOffice(int siteCtlNum);

        /// <summary>
        /// Unlike TrackOffices and UntrackOffices, takes no needSync flag.
        /// </summary>
        Task ApplyOffices(IList<int> siteCtlNums, TrackedOfficeStatus status);

        Task SaveNotifications(IEnumerable<INotificationWithPayload> notifications);

        Task<IEnumerable<INotificationWithPayload>> GetNotifications();

        /// <summary>
        /// Here the flag is spelled needsSync and has no default, so every caller of these three
        /// notification methods must pass it.
        /// </summary>
        Task MarkNotificationRead(int notificationId, bool needsSync);

        Task DeleteNotification(int notificationId, bool needsSync);

        Task SendFeedback(int notificationId, string payloadValue, bool needsSync);

        Task<ISettingsResponse> GetWebSettings();

        Task SaveWebSettings(ISettingsResponse settings);

        Task<IFeatureSettingResponse> GetFeatureSettings();

        Task SaveFeatureSettings(IFeatureSettingResponse settings);

        Task<ISweepstake> GetSweepstake();

        Task UpdateSweepstake(ISweepstake sweepstake);

        /// <summary>
        /// Agreement data is written from the AgreementParams type here and from IAgreement through
        /// SaveAgreements below.
        /// </summary>
        Task SaveAgreementsParams(AgreementParams parameters, bool needSync = false);

        Task<IPreferredCommunicationChannel> GetPreferredCommunicationChannel();

        Task SavePreferredCommunicationChannel(IPreferredCommunicationChannel data);

        Task<IEnumerable<IReference>> GetReferences();

        Task SaveReferences(IEnumerable<IReference> reference);

        /// <summary>
        /// References and education history items each have update, create and delete-by-int-id
        /// operations alongside a bulk save.
        /// </summary>
        Task UpdateReference(IReference reference);

        Task CreateReference(IReference reference);

        Task DeleteReference(int referenceId);

        Task RemoveAllReferences();

        Task<IAgreement> GetAgreements();

        Task SaveAgreements(IAgreement personalInformation, bool needSync = false);

        Task<ICompletedHighSchool> GetHighSchoolCompletionStatus();

        /// <summary>
        /// Overload pair: one saves the ICompletedHighSchool type that the getter returns, the
        /// other takes the CompletedHighSchoolParams type.
        /// </summary>
        Task SaveHighSchoolCompletionStatus(ICompletedHighSchool data);

        Task SaveHighSchoolCompletionStatus(CompletedHighSchoolParams data);

        Task<IEnumerable<IEducationHistoryItem>> GetEducationHistoryItems();

        Task SaveEducationHistoryItems(IEnumerable<IEducationHistoryItem> item);

        Task UpdateEducationHistoryItem(IEducationHistoryItem item);

        Task CreateEducationHistoryItem(IEducationHistoryItem item);

        Task DeleteEducationHistoryItem(int itemId);

        Task<IAvailability> GetPreferredAvailability();

        Task SavePreferredAvailability(IAvailability data, bool needSync = false);

        Task ClearAllData();

        Task<UserPrimaryLanguage> GetUserPrimaryLanguage();

        Task SaveUserPrimaryLanguage(UserPrimaryLanguage language);

        Task DeleteTimeCard(string jobDetailsKey, System.DateTime beginningOfWeek);

        /// <summary>
        /// Returns the concrete SQLiteInterviewWithDetails type, while UpdateMyInterviewAsync
        /// accepts the IInterviewWithDetails interface.
        /// </summary>
        Task<SQLiteInterviewWithDetails> GetMyInterviewAsync(string key);

        Task UpdateMyInterviewAsync(IInterviewWithDetails interviewDetails);

        Task<IList<IInterview>> GetMyInterviewsAsync();

        Task UpdateMyInterviewsAsync(IList<IInterview> interviews);
    }
}
