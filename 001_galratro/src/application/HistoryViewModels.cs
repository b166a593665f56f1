/*
 * Specializes the generic history view model for each measurement kind. Each subclass overrides
 * prepareReport, which the base class calls from an accepted reload after refilling its values
 * list, and turns that list into a typed report kept in its report property. Most subclasses also
 * pass a checker delegate that hands per-reading classification to ApplicationCore. Some
 * subclasses forward settings changes to ApplicationCore with the caller's result handler: height
 * and weight, step goal, blood sugar thresholds, or a reading's time slot.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application {
    public class BPHistoryViewModel : MeasureValueHistoryViewModel<BloodPressure> {
        public BPHistoryViewModel( AppCore core )
            : base( core ) {
        }

        /// <summary>
        /// Stays null until the first reload succeeds, because prepareReport is its only writer;
        /// later reloads replace it wholesale while the base class holds its lock on values.
        /// </summary>
        public BloodPressureReport report { get; private set; }

        protected override void prepareReport( IList<BloodPressure> values, DateTime begin, DateTime end ) {
            base.prepareReport( values, begin, end );
            report = BloodPressure.report( values, checker );
        }

        /// <summary>
        /// Classifies a single reading and is passed as a delegate, so BloodPressure.report can
        /// grade each value without knowing about ApplicationCore.
        /// </summary>
        private BloodPressureCondition checker( BloodPressure value ) {
            return ApplicationCore.check( value );
        }
    }

    public class BGHistoryViewModel : MeasureValueHistoryViewModel<BloodSugar> {
        public BGHistoryViewModel( AppCore core )
            : base( core ) {
        }

        public BloodSugarReport report { get; private set; }

        protected override void prepareReport( global::System.Collections.Generic.IList<BloodSugar> values, DateTime begin, DateTime end ) {
            base.prepareReport( values, begin, end );
            // Unlike the other reports, blood sugar also receives the window bounds. These are the
            // Begin and End captured when reload started, not the view model's current ones.
            report = BloodSugar.report( values, checker, begin, end );
        }

        private BloodSugarCondition checker( BloodSugar value ) {
            // Classification also takes the Owner set on the view model, so Owner should be
            // assigned before reload runs.
            return ApplicationCore.check( value, Owner );
        }
        
        /// <summary>
        /// Forwards straight to ApplicationCore. Neither this nor setCustomSugar reloads the list,
        /// so the outcome reaches the caller only through handler.
        /// </summary>
        public void setTimeSlot(string bg_id, string time_slot, AppResultHandler handler) {
            ApplicationCore.setTimeSlot( bg_id, time_slot, handler );
        }
        
        public void setCustomSugar(double sugar_ac, double sugar_pc, AppResultHandler handler) {
            ApplicationCore.setCustomSugar(sugar_ac, sugar_pc, handler);
        }
    }

    public class BMIHistoryViewModel : MeasureValueHistoryViewModel<BMI> {
        public BMIHistoryViewModel( AppCore core )
            : base( core ) {
        }

        public BMIReport report { get; private set; }

        protected override void prepareReport( global::System.Collections.Generic.IList<BMI> values, DateTime begin, DateTime end ) {
            base.prepareReport( values, begin, end );
            // base.values is the same list that reload passes in as values, so this gives the same
            // result as using the parameter.
            report = BMI.report( base.values, checker );
        }

        private BMICondition checker( BMI value ) {
            return ApplicationCore.check( value );
        }

        public void setHeightAndWeight( double height, double weight, AppResultHandler handler ) {
            ApplicationCore.setHeightWeight( height, weight, handler );
        }
    }

    public class OffFatHistoryViewModel : MeasureValueHistoryViewModel<OffFat> {
        public OffFatHistoryViewModel(AppCore core)
            : base(core) {
        }

        public OffFatReport report { get; private set; }

        protected override void prepareReport(global::System.Collections.Generic.IList<OffFat> values, DateTime begin, DateTime end) {
            base.prepareReport(values, begin, end);
            // The off-fat, BMR and muscle-ratio reports are all built through static methods on
            // BMI rather than on their own value types.
            report = BMI.OffFatReport(base.values, checker);
        }

        private OffFatCondition checker(OffFat value) {
            return ApplicationCore.check(value);
        }

        /// <summary>
        /// Same forward as in BMIHistoryViewModel: it changes settings only and does not start a
        /// reload, so report keeps its old contents.
        /// </summary>
        public void setHeightAndWeight(double height, double weight, AppResultHandler handler) {
            ApplicationCore.setHeightWeight(height, weight, handler);
        }
    }

    public class BMRHistoryViewModel : MeasureValueHistoryViewModel<BMR> {
        public BMRHistoryViewModel(AppCore core)
            : base(core) {
        }

        public BMRReport report { get; private set; }

        protected override void prepareReport(global::System.Collections.Generic.IList<BMR> values, DateTime begin, DateTime end) {
            base.prepareReport(values, begin, end);
            report = BMI.BMRReport(base.values, checker);
        }

        private BMRCondition checker(BMR value) {
            return ApplicationCore.check(value);
        }

        public void setHeightAndWeight(double height, double weight, AppResultHandler handler) {
            ApplicationCore.setHeightWeight(height, weight, handler);
        }
    }

    public class MuscleRatioHistoryViewModel : MeasureValueHistoryViewModel<MuscleRatio> {
        public MuscleRatioHistoryViewModel(AppCore core)
            : base(core) {
        }

        public MuscleRatioReport report { get; private set; }

        protected override void prepareReport(global::System.Collections.Generic.IList<MuscleRatio> values, DateTime begin, DateTime end) {
            base.prepareReport(values, begin, end);
            report = BMI.MuscleRatioReport(base.values, checker);
        }

        private MuscleRatioCondition checker(MuscleRatio value) {
            return ApplicationCore.check(value);
        }

        public void setHeightAndWeight(double height, double weight, AppResultHandler handler) {
            ApplicationCore.setHeightWeight(height, weight, handler);
        }
    }

    public class BodyFatHistoryViewModel : MeasureValueHistoryViewModel<BodyFat> {
        public BodyFatHistoryViewModel( AppCore core )
            : base( core ) {
        }

        public BodyFatReport report { get; private set; }

        protected override void prepareReport( global::System.Collections.Generic.IList<BodyFat> values, DateTime begin, DateTime end ) {
            base.prepareReport( values, begin, end );
            // Body fat, step and pulse reports take only the values, with no per-reading checker.
            report = BodyFat.report( base.values );
        }
    }

    public class StepHistoryViewModel : MeasureValueHistoryViewModel<Step> {
        public StepHistoryViewModel( AppCore core )
            : base( core ) {
        }

        public StepReport report { get; private set; }

        protected override void prepareReport( global::System.Collections.Generic.IList<Step> values, DateTime begin, DateTime end ) {
            base.prepareReport( values, begin, end );
            report = Step.report( base.values );
        }
        
        /// <summary>
        /// Forwards the new goal; report is rebuilt only in prepareReport, so it keeps its old
        /// figures until a later reload.
        /// </summary>
        public void setStepGoal(int step, AppResultHandler handler) {
            ApplicationCore.setStepGoal( step, handler );
        }
    }

    public class PulseHistoryViewModel : MeasureValueHistoryViewModel<Pulse> {
        public PulseHistoryViewModel( AppCore core )
            : base( core ) {
        }

        public PulseReport report { get; private set; }

        protected override void prepareReport( global::System.Collections.Generic.IList<Pulse> values, DateTime begin, DateTime end ) {
            base.prepareReport( values, begin, end );
            report = Pulse.report( base.values );
        }
    }
}
