/*
 * Declares async access to Plugin.Calendars Calendar objects, either listed or looked up by a
 * string id, and adding events and reminders, each add reporting its outcome as a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;
using Exception = System.Exception;

namespace Express.Interfaces
{
    public interface ICalendarService
    {
        Task<IList<Calendar>> GetCalendars();

        Task<Calendar> GetCalendarById(string calendarId);

        Task<bool> AddEvent(Calendar calendar, CalendarEvent calEvent);

        Task<bool> AddEventReminder(CalendarEvent calEvent, CalendarEventReminder calReminder); 
    }
}
