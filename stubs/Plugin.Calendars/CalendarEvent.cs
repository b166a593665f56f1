// Stand-in for Plugin.Calendars.Abstractions.CalendarEvent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Plugin.Calendars.Abstractions
{
    public class CalendarEvent
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public bool AllDay { get; set; }

        public string Location { get; set; }

        public string ExternalID { get; set; }

        public IList<CalendarEventReminder> Reminders { get; set; }

        /// <summary>
        /// Only this stub has this copy; the copy gets its own reminder list, but the reminders in
        /// it are the same objects.
        /// </summary>
        internal CalendarEvent Copy()
        {
            var copy = (CalendarEvent)MemberwiseClone();
            copy.Reminders = Reminders?.ToList();
            return copy;
        }
    }
}
