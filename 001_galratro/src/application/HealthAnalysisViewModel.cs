/*
 * Loads a health analysis over a date range for one owner, either given directly or looked up by
 * hid, and raises HealthAnalysisUpdated once the result is stored. The default range ends today
 * and starts one month earlier.
 */
using galratro.domain;
using System;

namespace galratro.application
{
    public class HealthAnalysisViewModel : ViewModelBase
    {
        public HealthAnalysisViewModel(AppCore core, String hid) : base(core)
        {
            this.Owner = core.userWithHID(hid);
        }

        public HealthAnalysisViewModel(AppCore core, User owner) : base(core)
        {
            this.Owner = owner;
        }

        public DateTime DefaultStartDate
        {
            get
            {
                // One calendar month before today's local date at midnight; both defaults are
                // recomputed on every read.
                return DateTime.Today.AddMonths(-1);
            }
        }

        public DateTime DefaultEndDate
        {
            get
            {
                return DateTime.Today;
            }
        }

        public UserTargetdisease UserTargetdisease
        {
            get
            {
                // Read through Owner on every access, so it reflects whatever target disease that
                // user object holds at the time.
                return this.Owner.targetdisease;
            }
        }

        public User Owner
        {
            get; private set;
        }

        public HealthAnalysis HealthAnalysis
        {
            get; private set;
        }

        public event EventHandler HealthAnalysisUpdated;

        public void getHealthAnalysis(DateTime start_date, DateTime end_date)
        {
            // The dates are passed unchanged; on success the result replaces HealthAnalysis before
            // listeners are notified, and on failure it is left as it was.
            ApplicationCore.getHealthAnalysis(start_date, end_date, this.Owner, new AppResultHandler<HealthAnalysis>
            {
                Success = result =>
                {
                    this.HealthAnalysis = result;
                    this.HealthAnalysisUpdated?.Invoke(this, EventArgs.Empty);
                },
                Fail = this.triggerException
            });
        }

    }
}
