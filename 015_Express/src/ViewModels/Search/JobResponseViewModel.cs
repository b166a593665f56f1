/*
 * Wraps one job search result for a list cell. Title, score, city, dates, coordinates and fill
 * state are read straight from the underlying response, while the tracked status lives in a local
 * JobState that can change on its own. Setting JobState re-raises the status name and color, the
 * cell action type, its text and whether the status is shown. Expiry compares ExpireDate with the
 * current UTC time, and expired or filled jobs hide the status.
 */
using System;
using Express.Helpers;
using Express.Interfaces;
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.ViewModels.Search;
using Splat;

namespace Express.ViewModels.Search
{
    public class JobResponseViewModel : BaseSearchResponseViewModel<IJobResponse>
    {
        #region Properties

        public bool ShowStatus { get; set; } = true;

        /// <summary>
        /// Local copy of the status, seeded from the response in the constructor, so it can change
        /// without altering the response.
        /// </summary>
        private TrackedJobStatus _localJobState;
        private bool _showBasicInformation;

        #endregion

        #region Constructor

        public JobResponseViewModel(
            IJobResponse jobResponse,
            DistanceWithSource distance,
            Action<bool> action,
            SearchResponseViewModelUsage usage,
            bool selected = false)
            : base(jobResponse, distance, action, usage, selected)
        {
            JobResponseId = jobResponse.Id;
            // Goes through the JobState setter so the dependent properties are notified from the
            // start.
            JobState = jobResponse.TrackedJobStatus;
        }

        #endregion

        #region Public View Bound Properties

        public override string Title => Response.Title;

        public override double Score => Response.Score;

        public string City => Response.City;

        public string StatusName
        {
            get
            {
                // The name depends on the local state plus the filled and expired checks, which
                // the helper receives.
                return JobsStateHelper.GetCurrentName(JobState, IsFilled, IsExpired);
            }
        }

        public SplatColor StatusColor
        {
            get
            {
                return JobsStateHelper.GetCurrentColor(JobState, IsFilled, IsExpired);
            }
        }

        public DateTime PostedAt => Response.PostedAt;

        public int JobResponseId { get; }

        public TrackedJobStatus JobState
        {
            get
            {
                return _localJobState;
            }
            set
            {
                _localJobState = value;

                // StatusName, StatusColor, CellType and the texts that depend on JobState
                // are raised with it.
                RaisePropertyChanged(() => JobState);
                RaisePropertyChanged(() => StatusName);
                RaisePropertyChanged(() => StatusColor);
                RaisePropertyChanged(() => CellType);
                RaisePropertyChanged(() => ShouldShowStatus);
                RaisePropertyChanged(() => PurpleViewMainText);
            }
        }

        public bool ShowBasicInformation
        {
            get
            {
                return _showBasicInformation;
            }
            set
            {
                _showBasicInformation = value;
                RaisePropertyChanged(() => ShowBasicInformation);
            }
        }

        public override ICoordinates Coordinates => Response.Coordinates;

        #endregion

        #region Public Events

        public bool IsFilled => Response.IsFilled;

        public DateTime ExpireDate => Response.ExpireDate;

        public bool IsExpired
        {
            get
            {
                // True once ExpireDate is in the past relative to UTC now, so ExpireDate is
                // expected in UTC.
                return (ExpireDate - DateTime.UtcNow).TotalDays < 0;
            }
        }

        public bool ShouldShowStatus
        {
            // The status shows only for an unfilled, unexpired job whose state maps to an action
            // cell.
            get => !IsFilled && !IsExpired && CellType != JobResponseActionType.None;
        }

        public JobResponseActionType CellType
        {
            get
            {
                // HasFlag matches any combined status that includes InterviewBooked, which gives
                // the interview-date cell; every status without that flag gives None.
                if (JobState.HasFlag(TrackedJobStatus.InterviewBooked))
                {
                    return JobResponseActionType.InterviewDate;
                }
                else if (JobState.HasFlag(TrackedJobStatus.InterviewBooked))
                {
                    return JobResponseActionType.ScheduleInterview;
                }
                else
                {
                    return JobResponseActionType.None;
                }
            }
        }

        public string PurpleViewMainText
        {
            get
            {
                switch (CellType)
                {
                    case JobResponseActionType.ScheduleInterview:
                        return GetTranslation("CallToScheduleAnInterview");
                    case JobResponseActionType.InterviewDate:
                        // Formats InterviewDate with the current culture's short date pattern and
                        // inserts it into the Interview translation.
                        return string.Format(GetTranslation("Interview"), Response.InterviewDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
                    default:
                        // Any other cell type has no text.
                        return string.Empty;
                }
            }
        }

        #endregion
    }
}
