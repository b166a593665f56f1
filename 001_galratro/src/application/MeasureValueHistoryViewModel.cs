/*
 * Holds one measurement kind's readings for a date window and keeps that window, its label and the
 * loaded values in step. The window runs from Begin up to an exclusive End. It is set by setDay,
 * today, thisWeek, thisMonth, thisSeason or thisYear, and previous and next shift it according to
 * DurationType. Apart from setDay, these setters only call clear, which marks the new window as
 * current and raises DataUpdated with "clear". reload asks ApplicationCore for the values; on
 * success it refills values, calls the subclass's prepareReport and raises DataUpdated with
 * "reload". The End ticks serve as a request token, so a reply for an older window is discarded.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application {
    public class MeasureValueHistoryViewModel<T> : ViewModelBase {
        /// <summary>
        /// Ticks of the End of the most recently requested or cleared window; a callback whose own
        /// end differs from this is treated as stale.
        /// </summary>
        long lastestId;

        public event EventHandler<DataUpdatedEventArgs> DataUpdated;

        public MeasureValueHistoryViewModel( AppCore core )
            : base( core ) {
            values = new List<T>();
        }

        public IList<T> values { get; private set; }

        public User Owner { get; set; }

        /// <summary>
        /// Selected day for the daily view. today reuses it when it is set, and previous and next
        /// move it along with Begin for Day.
        /// </summary>
        public DateTime? Date { get; set; }

        public Duration DurationType { get; set; }

        public DateTime Begin { get; set; }

        public DateTime End { get; set; }

        /// <summary>
        /// Label for the current window. Month and Season use localized patterns from
        /// ApplicationCore, and an unknown DurationType yields an empty string.
        /// </summary>
        public String Duration {
            get {
                String pattern;
                String result = String.Empty;
                switch ( DurationType ) {
                    case global::galratro.application.Duration.Day:
                        pattern = "MM/dd";
                        result = Begin.ToString( pattern );
                        break;
                    case global::galratro.application.Duration.Week:
                        // End is exclusive, so one day is taken off: Begin 03/07 with End 03/14
                        // shows 03/07 ~ 03/13.
                        result = String.Format( "{0} ~ {1}", Begin.ToString( "MM/dd" ), End.AddDays( -1 ).ToString( "MM/dd" ) );
                        break;
                    case global::galratro.application.Duration.Month:
                        pattern = ApplicationCore.lang( "MONTH" );
                        result = Begin.Month.ToString() + pattern;
                        break;
                    case global::galratro.application.Duration.Season:
                        pattern = ApplicationCore.lang( "MONTH_RANGE" );
                        // The localized pattern receives the first and last month numbers; Begin
                        // March 1 with End June 1 gives 3 and 5.
                        result = String.Format( pattern, Begin.Month, End.AddMonths( -1 ).Month );
                        break;
                    case global::galratro.application.Duration.Year:
                        pattern = "yyyy";
                        result = Begin.ToString( pattern );
                        break;
                    default:
                        break;
                }
                return result;
            }
        }

        public String PageName {
            get {
                // Wraps the localized title from GetTitle in a fixed literal prefix and
                // parentheses; for a type GetTitle does not know, the parentheses are empty.
                return "量測圖表(" + GetTitle( typeof(T) ) + ")";
            }
        }

        /// <summary>
        /// Maps a measurement type to its localized name by exact type comparison, so a subclass of
        /// a listed type, or any other type, gets an empty string.
        /// </summary>
        public String GetTitle( Type type ) {
            String result = String.Empty;
            if( type == typeof(BloodPressure) ) {
                result = ApplicationCore.lang( "BLOOD_PRESSURE" );
            }
            else if( type == typeof(BloodSugar) ) {
                result = ApplicationCore.lang( "BLOOD_SUGAR" );
            }
            else if( type == typeof(Step) ) {
                result = ApplicationCore.lang( "STEP" );
            }
            else if( type == typeof(BodyFat) ) {
                result = ApplicationCore.lang( "BODY_FAT" );
            }
            else if( type == typeof(BMI) ) {
                result = ApplicationCore.lang( "BMI" );
            }
            else if( type == typeof(Pulse) ) {
                result = ApplicationCore.lang( "PULSE" );
            }
            else if( type == typeof(BodyTemperature) ) {
                result = ApplicationCore.lang( "BODY_TEMPERATURE" );
            }
            else if( type == typeof(OffFat) ) {
                result = ApplicationCore.lang( "OFF_FAT" );
            }
            else if( type == typeof(BMR) ) {
                result = ApplicationCore.lang( "BMR" );
            }
            else if( type == typeof(MuscleRatio) ) {
                result = ApplicationCore.lang( "MUSCLE_RATIO" );
            }
            return result;
        }

        /// <summary>
        /// Unlike the other window setters, this one starts loading immediately, and it leaves Date
        /// unchanged.
        /// </summary>
        public void setDay( DateTime date ) {
            this.Begin = date;
            this.End = this.Begin.AddDays( 1 );
            reload();
        }

        public void today() {
            // Date is kept once it is set, so this returns to the last chosen day rather than the
            // calendar date.
            Date = Date ?? DateTime.Today;
            Begin = Date.Value;
            End = Begin.AddDays( 1 );
            clear();
        }

        public void thisWeek() {
            // DayOfWeek counts Sunday as 0, so the week starts on Sunday: on Wednesday the 10th,
            // Begin is Sunday the 7th and End is the 14th.
            Begin = DateTime.Today.AddDays( -1 * (int)DateTime.Today.DayOfWeek );
            End = Begin.AddDays( 7 );
            clear();
        }

        public void thisMonth() {
            Begin = DateTime.Today.AddDays( -DateTime.Today.Day + 1 );
            End = Begin.AddMonths( 1 );
            clear();
        }

        public void thisSeason() {
            // Takes the first of the current month and moves it back two months, so the
            // three-month window ends with the current month: a mid-May date gives March 1 to June
            // 1.
            Begin = DateTime.Today.AddDays( -DateTime.Today.Day + 1 ).AddMonths( -2 );
            End = Begin.AddMonths( 3 );
            clear();
        }

        public void thisYear() {
            // Moves back to January, then to day 1, giving January 1 of the current year.
            Begin = DateTime.Today.AddMonths( -DateTime.Today.Month + 1 ).AddDays( -DateTime.Today.Day + 1 );
            End = Begin.AddYears( 1 );
            clear();
        }

        public void previous() {
            // Ignored while a load is in flight, so the window cannot move under a pending
            // request.
            if( !IsLoading ) {
                switch( DurationType ) {
                    case global::galratro.application.Duration.Day:
                        Begin = Begin.AddDays( -1 );
                        End = Begin.AddDays( 1 );
                        Date = Begin;
                        break;
                    case global::galratro.application.Duration.Week:
                        Begin = Begin.AddDays( -7 );
                        End = Begin.AddDays( 7 );
                        break;
                    case global::galratro.application.Duration.Month:
                        Begin = Begin.AddMonths( -1 );
                        End = Begin.AddMonths( 1 );
                        break;
                    case global::galratro.application.Duration.Season:
                        // Season shifts by a single month but keeps a three-month length, so
                        // consecutive windows overlap by two months.
                        Begin = Begin.AddMonths( -1 );
                        End = Begin.AddMonths( 3 );
                        break;
                    case global::galratro.application.Duration.Year:
                        Begin = Begin.AddYears( -1 );
                        End = Begin.AddYears( 1 );
                        break;
                }
                clear();
            }
        }

        public void next() {
            if( !IsLoading ) {
                // Mirrors previous in the forward direction, including the one-month step for
                // Season.
                switch( DurationType ) {
                    case global::galratro.application.Duration.Day:
                        Begin = Begin.AddDays( 1 );
                        End = Begin.AddDays( 1 );
                        Date = Begin;
                        break;
                    case global::galratro.application.Duration.Week:
                        Begin = Begin.AddDays( 7 );
                        End = Begin.AddDays( 7 );
                        break;
                    case global::galratro.application.Duration.Month:
                        Begin = Begin.AddMonths( 1 );
                        End = Begin.AddMonths( 1 );
                        break;
                    case global::galratro.application.Duration.Season:
                        Begin = Begin.AddMonths( 1 );
                        End = Begin.AddMonths( 3 );
                        break;
                    case global::galratro.application.Duration.Year:
                        Begin = Begin.AddYears( 1 );
                        End = Begin.AddYears( 1 );
                        break;
                }
                clear();
            }
        }
        
        public void reload() {
            var begin = this.Begin;
            var end = this.End;
            
            // Records this request's token before calling out, so a reply from an earlier request
            // with a different end is dropped when it arrives.
            this.lastestId = end.Ticks;
            this.IsLoading = true;
            
            // begin and end are captured locals, so the callback reports on the requested window
            // even if Begin and End change in the meantime.
            ApplicationCore.values<T>( Owner, begin, end, true, new AppResultHandler() {
                Success = delegate (Object result) {
                    // The lock serializes callbacks that touch the shared list and the subclass
                    // report.
                    lock( values ) {
                        // Stale reply: clear or a newer reload has since moved lastestId to
                        // another window's end.
                        if( end.Ticks != this.lastestId )
                            return;
                        values.Clear();
                        foreach( T v in result as IList<T> )
                            values.Add( v );
                        // Subclasses build their report from the refreshed list here, before
                        // listeners are told about the reload.
                        prepareReport( values, begin, end );
                        if (DataUpdated != null)
                          DataUpdated( this, new DataUpdatedEventArgs() { UpdateType = "reload" } );
                        IsLoading = false;
                    }
                },
                Fail = delegate (Exception ex) {
                    // The failure path clears IsLoading and leaves values untouched, so the
                    // previous readings stay in place.
                    IsLoading = false;
                    triggerError( ex.Message );
                }
            } );
        }

        public void clear() {
            DateTime end = this.End;
            // Moving lastestId to the current window invalidates replies for any earlier window.
            // The list itself is not emptied; listeners are only notified.
            this.lastestId = end.Ticks;
            if (DataUpdated != null)
              DataUpdated( this, new DataUpdatedEventArgs() { UpdateType = "clear" } );
        }

        /// <summary>
        /// A view refresh only marks the current window and notifies listeners; it does not fetch
        /// data itself.
        /// </summary>
        protected override void OnRefreshView( object sender, EventArgs e ) {
            base.OnRefreshView( sender, e );
            clear();
        }

        /// <summary>
        /// Hook called under the lock on values after each accepted reload; it is empty in this
        /// class.
        /// </summary>
        protected virtual void prepareReport( IList<T> values, DateTime begin, DateTime end ) {
        }

        public void setTutorialValue(String tag, bool value) {
            // Stores the flag in ApplicationCore's bool configuration under the given tag.
            ApplicationCore.boolConfig( tag, value );
        }

        public bool hasDeviceforValue( Type type ) {
            return true;
        }
    }
}
