/*
 * Fills a list with one row per measurement reading taken from the view model's MeasureValues.
 * GetView reuses or inflates a row, finds its child views and stores them in shared fields. It
 * then picks a fill method by the reading's runtime type, which sets the value texts and colors,
 * the icon, the circle color, the date and the days-since-measurement notice. The shared fields
 * hold only the row being bound, so a fill method must run right after the lookups in the same
 * GetView call. Each fill method sets the content or visibility of every looked-up view, because a
 * reused row still shows what its previous reading left there.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using galratro.domain;
using galratro.application;
using Android.Graphics.Drawables;

namespace galratro.droid
{
    public class HealthOverviewListAdapter : BaseAdapter<MeasureValue>
    {
        /// <summary>
        /// Used only for its LayoutInflater when a row has to be created.
        /// </summary>
        Activity context;
        /// <summary>
        /// The readings shown; Count, the indexer and GetView all read this list by position.
        /// </summary>
        private IList<MeasureValue> values;
        /// <summary>
        /// Supplies the reading list, the owner used by some color and condition checks, and the
        /// day count behind the not-measured notice.
        /// </summary>
        private HealthOverviewStatusViewModel model;
        /// <summary>
        /// Supplies colors as strings for Color.ParseColor, translated texts, condition checks and
        /// value formatting.
        /// </summary>
        AppCore core;
        /// <summary>
        /// These view fields hold the row currently being bound. Each GetView call overwrites them,
        /// so they are not valid outside that call.
        /// </summary>
        TextView labDate;
        TextView labTimeSlot;
        TextView labValueFirst;
        TextView labValueSecond;
        TextView labUnit;
        TextView labMeasureType;
        TextView labNot_yet_Day;
        TextView labTempertureUnit;
        ImageView imgIcon;
        ImageView imgCircle;
        ImageView labValueSplit;
        
        public HealthOverviewListAdapter (Activity context, IList<MeasureValue> values, HealthOverviewStatusViewModel model, AppCore core) {
            this.context = context;
            this.values = values;
            this.core = core;
            this.model = model;
            // The rows come from model.MeasureValues, so the adapter shows whatever that list
            // holds at the time the list asks for rows.
            this.values = model.MeasureValues;
        }

        /// <summary>
        /// The position doubles as the item id, so an id names a slot in the list rather than a
        /// particular reading, and it changes when readings move.
        /// </summary>
        public override long GetItemId (int position) {
            return position;
        }

        public override MeasureValue this [int position] {
            get { return values [position]; }
        }

        public override int Count {
            get { return values.Count; }
        }

        /// <summary>
        /// Binds a row in three steps: get a view, look up its child views, then fill them by
        /// reading type. A reading whose type matches no check below leaves the row as inflated or
        /// as last used for another position.
        /// </summary>
        public override View GetView (int position, View convertView, ViewGroup parent) {
            if (convertView == null) {
                // A layout is inflated only when the list has no recycled view to offer. It is
                // inflated with a null root, so the list is not passed as the parent.
                convertView = context.LayoutInflater.Inflate (Resource.Layout.HealthOverviewListItem, null);
            }
            // The lookups run on every call, even for a reused view. The fields must point at this
            // row's children before a fill method writes to them, and no holder caches them, so
            // each bind costs eleven lookups.
            labDate = convertView.FindViewById <TextView> (Resource.Id.HealthOverviewListItem_labDate);
            labTimeSlot = convertView.FindViewById <TextView> (Resource.Id.HealthOverviewListItem_labTimeSlot);
            labValueFirst = convertView.FindViewById <TextView> (Resource.Id.HealthOverviewListItem_labValueFirst);
            labValueSplit = convertView.FindViewById <ImageView > (Resource.Id.HealthOverviewListItem_labValueSplit);
            labValueSecond = convertView.FindViewById <TextView> (Resource.Id.HealthOverviewListItem_labValueSecond);
            labUnit = convertView.FindViewById <TextView> (Resource.Id.HealthOverviewListItem_labUnit);
            labMeasureType = convertView.FindViewById<TextView>(Resource.Id.HealthOverviewListItem_labMeasureType);
            labNot_yet_Day = convertView.FindViewById<TextView>(Resource.Id.HealthOverviewListItem_labNot_yet_Day);
            imgIcon = convertView.FindViewById<ImageView>(Resource.Id.HealthOverviewListItem_imgIcon);
            imgCircle = convertView.FindViewById<ImageView>(Resource.Id.HealthOverviewListItem_imgCircle);
            labTempertureUnit = convertView.FindViewById<TextView>(Resource.Id.HealthOverviewListItem_labTempertureUnit);
            // The measure-type label goes back to 10sp on every bind because the visceral fat and
            // BMR fills shrink it to 9sp, and a reused row would otherwise keep the smaller size.
            labMeasureType.SetTextSize(Android.Util.ComplexUnitType.Sp, 10f);

            MeasureValue value = values[position];
            // These are separate checks, not an else chain. A reading that passes more than one
            // check is filled by each matching method in this order, and the last one's settings
            // win.
            if (value is BloodPressure)
            {
                setBloodPressureItem(value as BloodPressure);
            }
            if (value is BloodSugar)
            {
                setBloodSugarItem(value as BloodSugar);
            }
            if (value is BMI)
            {
                setBmiItem(value as BMI);
            }
            if (value is Pulse)
            {
                setPulseItem(value as Pulse);
            }
            if (value is Step)
            {
                setStepItem(value as Step);
            }
            if (value is BodyTemperature)
            {
                setBodyTemperatureItem(value as BodyTemperature);
            }
            if (value is BodyFat) {
                setBodyFatItem(value as BodyFat);
            }
            if (value is OffFat) {
                setOffFatItem(value as OffFat);
            }
            if (value is BMR) {
                setBMRItem(value as BMR);
            }
            if (value is MuscleRatio) {
                setMuscleRatioItem(value as MuscleRatio);
            }

            return convertView;
        }

        /// <summary>
        /// The row shows systolic and diastolic side by side, each colored by its own rule, while
        /// the circle uses one overall color for the reading. The circle's background must be a
        /// GradientDrawable; otherwise the as cast yields null and setting its color throws.
        /// </summary>
        private void setBloodPressureItem(BloodPressure value)
        {
            var color = core.color(value);
            int days = model.daysFromLastMeasurement(value.date_time);
            labUnit.Text = value.unit;
            // The unit stays visible while either value is a number and is hidden only when both
            // are NaN.
            labUnit.Visibility = ((double.IsNaN(value.sys) && double.IsNaN(value.dia)) ? ViewStates.Gone : ViewStates.Visible);
            labValueFirst.Text = AppCore.format(value.sys,"0");
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(core.colorSYS(value)));
            // With no diastolic value, the split image and the second value are both hidden, so
            // only the systolic number and its unit remain.
            labValueSplit.Visibility = (!double.IsNaN(value.dia) ? ViewStates.Visible : ViewStates.Gone);
            labValueSecond.Text = AppCore.format(value.dia, "0");
            labValueSecond.Visibility = (!double.IsNaN(value.dia) ? ViewStates.Visible : ViewStates.Gone);
            labValueSecond.SetTextColor(Android.Graphics.Color.ParseColor(core.colorDIA(value)));
            labMeasureType.Text = core.lang(value.type);
            imgIcon.SetImageResource(Resource.Drawable.Pressure);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            // The translated template gets the day count from the model as its argument. The
            // notice is hidden when the count is below one. For example, 0 hides it, and 3 shows
            // the template filled with 3.
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labTimeSlot.Text = string.Empty;
            labTimeSlot.Visibility = ViewStates.Gone;
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The color check also takes the model's owner, so one blood sugar value can color
        /// differently for different owners. The value, circle and time slot all share that color.
        /// </summary>
        private void setBloodSugarItem(BloodSugar value)
        {
            
            var color = core.color(value, model.Owner);
            int days = model.daysFromLastMeasurement(value.date_time);
            labUnit.Text = value.unit;
            labUnit.Visibility = double.IsNaN(value.bg) ? ViewStates.Gone : ViewStates.Visible;
            labValueFirst.Text = AppCore.format(value.bg, "0");
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            imgIcon.SetImageResource(Resource.Drawable.Btn_bloodsugar);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            // The time-slot label reuses its slot to show the translated time slot in parentheses,
            // and is made visible for this reading type only.
            labTimeSlot.Text = string.Format("({0})", core.lang(value.timeSlot));
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTimeSlot.Visibility = ViewStates.Visible;
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The big number is the BMI, and the unit line carries the weight and height it came from.
        /// For example, weight 60 and height 170 give "60" plus the translated weight unit, " / ",
        /// then "170" plus the translated centimeter text.
        /// </summary>
        private void setBmiItem(BMI value)
        {
            var color = core.color(value);
            int days = model.daysFromLastMeasurement(value.date_time);
            // The condition drives only the label in the time-slot position; the colors come from
            // core.color on the reading itself.
            BMICondition condition = core.check(value);
            labUnit.Text = string.Format("{0}{1} / {2}{3}",
                AppCore.format(value.weight, string.Empty), core.lang("WEIGHT_UNIT"), AppCore.format(value.height, string.Empty), core.lang("Centimeter"));
            // Visibility follows the BMI alone, so the weight and height line is hidden whenever
            // the BMI is NaN.
            labUnit.Visibility = double.IsNaN(value.bmi) ? ViewStates.Gone : ViewStates.Visible;
            labValueFirst.Text = AppCore.format(value.bmi, string.Empty);
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            imgIcon.SetImageResource(Resource.Drawable.Btn_bmi);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            // A Normal condition shows nothing. Any other condition shows its translation in
            // parentheses, in the reading's color.
            labTimeSlot.Text = condition == BMICondition.Normal ? string.Empty : string.Format("({0})", core.lang(condition));
            labTimeSlot.Visibility = condition == BMICondition.Normal ? ViewStates.Gone : ViewStates.Visible;
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTempertureUnit.Visibility = ViewStates.Gone;
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Pulse shows one value with its own unit and leaves the second value, split image, time
        /// slot and temperature unit all hidden.
        /// </summary>
        private void setPulseItem(Pulse value)
        {
            var color = core.color(value);
            int days = model.daysFromLastMeasurement(value.date_time);
            labUnit.Text = value.unit;
            labUnit.Visibility = double.IsNaN(value.pulse) ? ViewStates.Gone : ViewStates.Visible;
            labValueFirst.Text = AppCore.format(value.pulse,"0");
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            imgIcon.SetImageResource(Resource.Drawable.btn_heartrate);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            labTimeSlot.Visibility = ViewStates.Visible;
            labTimeSlot.Text = string.Empty;
            labTimeSlot.Visibility = ViewStates.Gone;
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Steps count per day. The day count is taken from the reading's local date with the time
        /// of day dropped, and the date label shows only month and day.
        /// </summary>
        private void setStepItem(Step value)
        {
            var color = core.color(value, model.Owner);
            int days = model.daysFromLastMeasurement(value.date_time.ToLocalTime().Date);
            // Steps left are clamped at zero. For example, a baseline of 8000 with 5200 steps
            // gives 2800, and 9500 steps gives 0, not -1500.
            double baseline = model.Owner.StepBaseline,
                todaySteps = value.step,
                stepsLeft = (baseline - todaySteps) > 0 ? (baseline - todaySteps) : 0;
            // With no baseline (NaN) the hint is empty. If the reading's local date is today, the
            // hint shows the steps left. Otherwise it shows the full baseline, as the goal for a new
            // day, even for a reading of late yesterday taken less than 24 hours ago.
            labUnit.Text = double.IsNaN(baseline) ? 
                string.Empty : string.Format(core.lang("LEFT_TODAY") + "{0}" + core.lang("LEFT_STEP"), 
                                             ((DateTime.Now.Date - value.local_date_time.Date).Days.Equals(0) ? stepsLeft : baseline));
            // Visibility follows the step value, not the baseline. With a NaN baseline and a real
            // step count, the unit label is visible but empty.
            labUnit.Visibility = double.IsNaN(value.step) ? ViewStates.Gone : ViewStates.Visible;
            // The step value uses the "N0" format string, so, as that pattern reads, the count is
            // shown with no decimals and with group separators.
            labValueFirst.Text = AppCore.format(value.step, "N0");
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            imgIcon.SetImageResource(Resource.Drawable.btn_step);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            labTimeSlot.Text = string.Empty;
            labTimeSlot.Visibility = ViewStates.Gone;
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The temperature unit goes into its own label beside the value, in the value's color; the
        /// general unit label gets the same text but stays hidden.
        /// </summary>
        private void setBodyTemperatureItem(BodyTemperature value)
        {
            var color = core.color(value);
            int days = model.daysFromLastMeasurement(value.date_time);
            labUnit.Text = value.unit;
            labUnit.Visibility = ViewStates.Gone;
            // The "0.#" format string allows at most one decimal digit.
            labValueFirst.Text = AppCore.format(value.temperature, "0.#");
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            imgIcon.SetImageResource(Resource.Drawable.tool_heart);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            // The time-slot label is left visible with empty text and the reading's color.
            labTimeSlot.Visibility = ViewStates.Visible;
            labTimeSlot.Text = string.Empty;
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTempertureUnit.Text = value.unit;
            labTempertureUnit.SetTextColor(Android.Graphics.Color.ParseColor(color));
            // The temperature unit appears only when there is a temperature to go with it.
            labTempertureUnit.Visibility = double.IsNaN(value.temperature) ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>
        /// Body fat is classed first because both the color and the icon come from the resulting
        /// condition, not from the raw value. The check also takes the model's owner.
        /// </summary>
        private void setBodyFatItem(BodyFat value)
        {
            BodyFatCondition fatIndex = core.check(value, model.Owner);
            int days = model.daysFromLastMeasurement(value.date_time);
            // This color overload takes the condition, so every reading in the same class gets the
            // same color.
            string color = core.color(fatIndex);
            labUnit.Text = value.unit;
            labUnit.Visibility = double.IsNaN(value.body_fat) ? ViewStates.Gone : ViewStates.Visible;
            labValueFirst.Text = AppCore.format(value.body_fat, string.Empty);
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            // The icon has only two forms: one for Normal and one for any other condition.
            imgIcon.SetImageResource(fatIndex == BodyFatCondition.Normal ? Resource.Drawable.Btn_obese : Resource.Drawable.Btn_fat);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            // The condition label follows the same rule as the other classed readings: hidden for
            // Normal, translated in parentheses otherwise.
            labTimeSlot.Text = fatIndex == BodyFatCondition.Normal ? string.Empty : string.Format("({0})", core.lang(fatIndex));
            labTimeSlot.Visibility = fatIndex == BodyFatCondition.Normal ? ViewStates.Gone : ViewStates.Visible;
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The visceral fat unit is a fixed translated text, hidden when the value is NaN.
        /// </summary>
        private void setOffFatItem(OffFat value) {
            var color = core.color(value);
            int days = model.daysFromLastMeasurement(value.date_time);
            // The condition only drives the label in the time-slot position; the color still comes
            // from the reading itself.
            OffFatCondition condition = core.check(value);
            labUnit.Text = core.lang("OFF_FAT_UNIT");
            labUnit.Visibility = double.IsNaN(value.offFat) ? ViewStates.Gone : ViewStates.Visible;
            labValueFirst.Text = AppCore.format(value.offFat, string.Empty);
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            // The type label is set to 9sp for this reading. GetView resets it to 10sp before the
            // next bind, so the smaller size does not leak into other rows.
            labMeasureType.SetTextSize(Android.Util.ComplexUnitType.Sp, 9f);
            imgIcon.SetImageResource(Resource.Drawable.Btn_offFat);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            labTimeSlot.Text = condition == OffFatCondition.Normal ? string.Empty : string.Format("({0})", core.lang(condition));
            labTimeSlot.Visibility = condition == OffFatCondition.Normal ? ViewStates.Gone : ViewStates.Visible;
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTempertureUnit.Visibility = ViewStates.Gone;
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// BMR follows the visceral fat pattern: a fixed translated unit, the color from the
        /// reading, and a condition label shown only when the condition is not Normal.
        /// </summary>
        private void setBMRItem(BMR value) {
            var color = core.color(value);
            int days = model.daysFromLastMeasurement(value.date_time);
            BMRCondition condition = core.check(value);
            // The unit is a fixed translated text, not a field of the reading, and it is hidden
            // when the BMR value is NaN.
            labUnit.Text = core.lang("BMR_UNIT");
            labUnit.Visibility = double.IsNaN(value.bmr) ? ViewStates.Gone : ViewStates.Visible;
            labValueFirst.Text = AppCore.format(value.bmr, string.Empty);
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            // Like visceral fat, this row uses a 9sp type label, which GetView undoes on the next
            // bind.
            labMeasureType.SetTextSize(Android.Util.ComplexUnitType.Sp, 9f);
            imgIcon.SetImageResource(Resource.Drawable.Btn_BMR);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            labTimeSlot.Text = condition == BMRCondition.Normal ? string.Empty : string.Format("({0})", core.lang(condition));
            labTimeSlot.Visibility = condition == BMRCondition.Normal ? ViewStates.Gone : ViewStates.Visible;
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTempertureUnit.Visibility = ViewStates.Gone;
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Muscle ratio uses a fixed translated unit and a condition label, and keeps the 10sp type
        /// label set in GetView.
        /// </summary>
        private void setMuscleRatioItem(MuscleRatio value) {
            var color = core.color(value);
            int days = model.daysFromLastMeasurement(value.date_time);
            MuscleRatioCondition condition = core.check(value);
            labUnit.Text = core.lang("MUSCLE_RATIO_UNIT");
            labUnit.Visibility = double.IsNaN(value.muscle_ratio) ? ViewStates.Gone : ViewStates.Visible;
            labValueFirst.Text = AppCore.format(value.muscle_ratio, string.Empty);
            labValueFirst.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labMeasureType.Text = core.lang(value.type);
            imgIcon.SetImageResource(Resource.Drawable.Btn_muscleRatio);

            (imgCircle.Background as GradientDrawable).SetColor((Int32)(Android.Graphics.Color.ParseColor(color)));
            labNot_yet_Day.Text = string.Format(core.lang("NOT_MEASURE_DAY"), days);
            labNot_yet_Day.Visibility = days < 1 ? ViewStates.Gone : ViewStates.Visible;
            labDate.Text = AppCore.format(value.date_time, "MM/dd HH:mm");
            labValueSplit.Visibility = ViewStates.Gone;
            labValueSecond.Text = string.Empty;
            labValueSecond.Visibility = ViewStates.Gone;
            // A Normal condition hides the label. Any other condition shows its translation in
            // parentheses, in the same color as the value and the circle.
            labTimeSlot.Text = condition == MuscleRatioCondition.Normal ? string.Empty : string.Format("({0})", core.lang(condition));
            labTimeSlot.Visibility = condition == MuscleRatioCondition.Normal ? ViewStates.Gone : ViewStates.Visible;
            labTimeSlot.SetTextColor(Android.Graphics.Color.ParseColor(color));
            labTempertureUnit.Visibility = ViewStates.Gone;
            labTempertureUnit.Text = string.Empty;
            labTempertureUnit.Visibility = ViewStates.Gone;
        }
    }
}
