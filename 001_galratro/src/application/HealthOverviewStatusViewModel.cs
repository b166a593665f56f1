/*
 * Keeps one user's measurement overview as two lists: the readings that exist and the keys of
 * those that do not. The user is either the current user or a related one chosen by hid. The
 * constructor subscribes to the owner's OverviewUpdated, and each raise rebuilds both lists
 * through updateMeasureList and then raises MeasureValuesChanged. A view refresh asks the core to
 * sync the owner's overview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using galratro.domain;

namespace galratro.application
{
    public class HealthOverviewStatusViewModel : ViewModelBase
    {
        public User Owner { get; private set; }
        public IList<MeasureValue> MeasureValues { get; private set; }
        public IList<string> NotMeasureValues { get; private set; }

        public HealthOverviewStatusViewModel(AppCore core, string hid) : base(core)
        {
            MeasureValues = new List<MeasureValue>();
            NotMeasureValues = new List<string>();

            // If hid matches neither the current user nor any related user, Owner is null and the
            // subscription below throws NullReferenceException.
            Owner = getUser(hid);
            Owner.OverviewUpdated += OnViewStateChanged;
        }

        /// <summary>
        /// The owner outlives this view model, so Dispose must run to unsubscribe, or the owner
        /// keeps it alive.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Owner.OverviewUpdated -= OnViewStateChanged;
        }

        public bool IsCurrentUser { get { return Owner.Account == ApplicationCore.CurrentUser.Account; } }

        protected override void OnRefreshView(object sender, EventArgs e)
        {
            // The base refresh runs first, then a sync for Owner starts through the core.
            base.OnRefreshView(sender, e);
            syncOverview();
        }
        public void syncOverview() { ApplicationCore.syncOverview(Owner); }

        private User getUser(string hid)
        {
            // The current user is checked first, so it wins over a related user with the same hid;
            // otherwise the first related match is taken.
            if (ApplicationCore.CurrentUser.Hid.Equals(hid)) { return ApplicationCore.CurrentUser; }

            return ApplicationCore.RelatedUsers.FirstOrDefault(p => p.Hid.Equals(hid));
        }

        public event EventHandler MeasureValuesChanged;
        /// <summary>The thread that made this view model (the UI's), where the adapter reads MeasureValues.</summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private void OnViewStateChanged(object sender, EventArgs e)
        {
            // The owner raises this on the overview sync's thread; the list is rebuilt on the UI
            // thread instead, so a list being read there is never changed under it.
            if (context != null && SynchronizationContext.Current != context)
            {
                context.Post(_ => { updateMeasureList(); on(MeasureValuesChanged); }, null);
                return;
            }
            updateMeasureList();
            on(MeasureValuesChanged);
        }
        /// <summary>
        /// Slots are filled in a fixed order: bg, bp, pulse, step, the BMI group, body fat and
        /// temperature, ten in all. With only blood pressure present, MeasureValues holds 1 entry
        /// and NotMeasureValues holds 9 keys.
        /// </summary>
        public void updateMeasureList()
        {
            // Both lists are cleared first, so a null Overview leaves both empty instead of
            // marking everything unmeasured.
            MeasureValues.Clear();
            NotMeasureValues.Clear();

            var statusData = Owner.Overview;
            if (statusData == null) { return; }

            // bg
            if (statusData.bgdata != null) { MeasureValues.Add(statusData.bgdata); }
            else { NotMeasureValues.Add("BLOOD_SUGAR"); }

            // bp
            if (statusData.bpdata != null) { MeasureValues.Add(statusData.bpdata); }
            else { NotMeasureValues.Add("BLOOD_PRESSURE"); }

            // pulse
            if (statusData.pulsedata != null) { MeasureValues.Add(statusData.pulsedata); }
            else { NotMeasureValues.Add("PULSE"); }

            // step
            if (statusData.stepdata != null) { MeasureValues.Add(statusData.stepdata); }
            else { NotMeasureValues.Add("STEP"); }

            // bmi
            if (statusData.bmidata != null)
            {
                // One BMI record becomes four entries, each carrying the BMI's date_time: BMI,
                // fat, BMR and muscle ratio. When BMI is missing, the four matching keys are added
                // below instead.
                var bmi = statusData.bmidata;
                MeasureValues.Add(bmi);
                MeasureValues.Add(new OffFat { offFat = bmi.offFat, date_time = bmi.date_time });
                MeasureValues.Add(new BMR { bmr = bmi.bmr, date_time = bmi.date_time });
                MeasureValues.Add(new MuscleRatio { muscle_ratio = bmi.muscleRatio, date_time = bmi.date_time });
            }
            else
            {
                NotMeasureValues.Add("BMI");
                NotMeasureValues.Add("OFF_FAT");
                NotMeasureValues.Add("BMR");
                NotMeasureValues.Add("MUSCLE_RATIO");
            }

            // body_fat
            if (statusData.body_fatdata != null) { MeasureValues.Add(statusData.body_fatdata); }
            else { NotMeasureValues.Add("BODY_FAT"); }

            // temperature
            if (statusData.temperaturedata != null) { MeasureValues.Add(statusData.temperaturedata); }
            else { NotMeasureValues.Add("BODY_TEMPERATURE"); }
        }
        public int daysFromLastMeasurement(DateTime datetime)
        {
            // TimeSpan.Days counts whole days and drops the remainder, so 36 hours ago gives 1,
            // and a future time gives 0 or a negative number.
            return (DateTime.Now - datetime).Days;
        }
    }
}
