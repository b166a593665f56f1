/*
 * Internal list of every contextual help target. Its six listings members and four schedule
 * members match the getters of the two contextual view model interfaces, and the others have no
 * getter there.
 */
namespace Express.Services.ContextualHelp.Impl
{
    internal enum ContextualHelpElementType
    {
        KeywordsContextualHelpElement,
        ListingContextualHelpElement,
        JobClusterContextualHelpElement,
        OfficeClusterContextualHelpElement,
        RowContextualHelpElement,
        CircleContextualHelpElement,
        TrackBarContextualHelpElement,
        MyJobsBarContextualHelpElement,
        MyJobScheduleCurrentClockInElement,
        MyJobScheduleCurrentTimeElement,
        MyJobScheduleFirstScheduledDayElement,
        MyJobScheduleClockOutElement,
        TrackItemDistanceContextualHelpElement,
        /// <summary>
        /// C# allows the trailing comma after the last member, and it has no effect.
        /// </summary>
        InstabugContextualHelpElement,
    }
}
