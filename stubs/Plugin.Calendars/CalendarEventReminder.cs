// Stand-in for Plugin.Calendars.Abstractions.CalendarEventReminder.
using System;

namespace Plugin.Calendars.Abstractions
{
    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; }

        public CalendarReminderMethod Method { get; set; }
    }
}
