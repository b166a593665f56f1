// Stand-in for Plugin.Calendars.Abstractions.ICalendars. AddOrUpdateCalendarAsync, GetEventsAsync and
// DeleteCalendarAsync are the plugin's own calls through which a test puts a calendar on the device, reads what the
// app added and removes it again.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Calendars.Abstractions
{
    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();

        Task<Calendar> GetCalendarByIdAsync(string externalId);

        Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end);

        Task AddOrUpdateCalendarAsync(Calendar calendar);

        Task<bool> DeleteCalendarAsync(Calendar calendar);

        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);

        Task<bool> AddEventReminderAsync(CalendarEvent calendarEvent, CalendarEventReminder reminder);
    }
}
