// Namespaces that the files name in usings but from which no type is needed.
namespace Express.Boilerplate.Mvvm.Navigation
{
}

namespace Express.Boilerplate.MvvmCross
{
}

namespace Express.Configuration.Ids
{
}

namespace Express.Core.Converters
{
}

namespace Express.Core.Dto.Parameters.TrackedJobs
{
}

namespace Express.Core.Exceptions.Logic
{
}

namespace Express.Core.Extensions
{
}

namespace Express.Core.Helpers
{
}

namespace Express.Core.Models.GoogleApi
{
}

namespace Express.Core.Models.WorkExperience
{
}

namespace Express.Core.Responses.Shared.Profile
{
}

namespace Express.Core.Services.Authopass
{
}

namespace Express.Core.Services.Configuration
{
}

namespace Express.Core.Services.Data.Impl.GoogleApi
{
}

namespace Express.Core.Services.DataAccess.Repository
{
}

namespace Express.Core.Services.Dialog.Parameters
{
}

namespace Express.Core.Services.Logging
{
}

namespace Express.Core.ViewModels.ControlDialogViewModels
{
}

namespace Express.Core.ViewModels.Settings
{
}

namespace Express.CustomExceptions
{
}

namespace Express.Enumerations
{
}

namespace Express.EnumsAndConstants
{
}

namespace Express.Exceptions
{
}

namespace Express.Helpers.Errors
{
}

namespace Express.Helpers.FilterHelper
{
}

namespace Express.Interfaces.Mappers
{
}

namespace Express.Interfaces.Refresh
{
}

namespace Express.Interfaces.Security
{
}

namespace Express.Interfaces.Security.Cryptography
{
}

namespace Express.Localization
{
}

namespace Express.Localization.Extensions
{
}

namespace Express.Logging
{
}

namespace Express.Mapper.Mappers
{
}

namespace Express.Mappers
{
}

namespace Express.MobileApi.Dto.Constants
{
}

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.CandidateProfileStatus
{
}

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.CapabilityType
{
}

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.EmploymentHistory
{
}

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Job
{
}

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.JobTitle
{
}

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Sections
{
}

namespace Express.MobileApi.Dto.Interfaces.Dictionaries
{
}

namespace Express.MobileApi.Dto.Interfaces.Needs
{
}

namespace Express.MobileApi.Dto.Interfaces.Settings.Synchronization
{
}

namespace Express.MobileApi.Dto.Interfaces.State
{
}

namespace Express.MobileApi.Dto.Json
{
}

namespace Express.MobileApi.Dto.Parameters.Applicant
{
}

namespace Express.MobileApi.Dto.Parameters.ApplicationProfile.WorkHistory
{
}

namespace Express.MobileApi.Dto.Parameters.Auth
{
}

namespace Express.MobileApi.Dto.Parameters.Base
{
}

namespace Express.MobileApi.Dto.Parameters.Documents
{
}

namespace Express.MobileApi.Dto.Parameters.Keywords
{
}

namespace Express.MobileApi.Dto.Parameters.Localization.Enums
{
}

namespace Express.MobileApi.Dto.Parameters.Mobile
{
}

namespace Express.MobileApi.Dto.Parameters.Profile
{
}

namespace Express.MobileApi.Dto.Parameters.ResumeBuilder
{
}

namespace Express.MobileApi.Dto.Parameters.ResumeParser
{
}

namespace Express.MobileApi.Dto.Parameters.State
{
}

namespace Express.MobileApi.Dto.ProfileStates.Enum
{
}

namespace Express.MobileApi.Dto.Shared
{
}

namespace Express.Models.Announcement
{
}

namespace Express.Models.Extensions
{
}

namespace Express.Models.Full
{
}

namespace Express.Models.GoogleApi
{
}

namespace Express.Models.Messages
{
}

namespace Express.Models.MetricsEvents
{
}

namespace Express.Models.Timesheet
{
}

namespace Express.Models.ValueObjects
{
}

namespace Express.MyJobs.Mapper.Mappers
{
}

namespace Express.MyJobs.Mapper.Parameters
{
}

namespace Express.Queries.Enums
{
}

namespace Express.Resources.Languages
{
}

namespace Express.ScreenNavigationService
{
}

namespace Express.Services.Analytics
{
}

namespace Express.Services.Config
{
}

namespace Express.Services.Crashes
{
}

namespace Express.Services.Data.Extensions
{
}

namespace Express.Services.Data.Facades
{
}

namespace Express.Services.Data.Helpers
{
}

namespace Express.Services.Data.Impl.Dao
{
}

namespace Express.Services.Data.Impl.Downloader
{
}

namespace Express.Services.Data.Impl.DtoService.Base
{
}

namespace Express.Services.Data.MobileApiMock
{
}

namespace Express.Services.DataAdapter
{
}

namespace Express.Services.Dialog.Parameters.Events
{
}

namespace Express.Services.Dialog.Results
{
}

namespace Express.Services.Exceptions
{
}

namespace Express.Services.Exceptions.Impl
{
}

namespace Express.Services.Implementation
{
}

namespace Express.Services.Jobs.Parameters
{
}

namespace Express.Services.Persistence.Impl.Models.Criterias
{
}

namespace Express.Services.Persistence.Impl.SQLite
{
}

namespace Express.Services.Resgistry
{
}

namespace Express.Services.Tasks
{
}

namespace Express.Services.Ux.ViewModelArgs
{
}

namespace Express.Settings
{
}

namespace Express.Utilities
{
}

namespace Express.Validators
{
}

namespace Express.ViewModels.ApiUtils
{
}

namespace Express.ViewModels.Filters
{
}

namespace Express.ViewModels.Profile.Details
{
}

namespace Express.ViewModels.Profile.PastJobs.PastJob
{
}

namespace Express.ViewModels.Profile.PersonalInfo
{
}
namespace Express.ViewModels.Profile.Dialogs
{
}
