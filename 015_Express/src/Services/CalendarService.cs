/*
 * Wraps the calendar plugin's shared instance so that callers get a result instead of an
 * exception. Every method catches any exception and logs only its message. The two add methods
 * then report failure as false and the two lookups as null, so callers must check for false and
 * null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Interfaces;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Serilog;

namespace Express.Services
{
    public class CalendarService : ICalendarService
    {
        readonly ILogger _logger;

        public CalendarService(ILogger logger)
        {
            _logger = logger;
        }

        public async Task<bool> AddEvent(Calendar calendar, CalendarEvent calEvent)
        {
            try
            {
                await CrossCalendars.Current.AddOrUpdateEventAsync(calendar, calEvent);
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
                return false;
            }
        }

        public async Task<bool> AddEventReminder(CalendarEvent calEvent, CalendarEventReminder calReminder)
        {
            try
            {
                await CrossCalendars.Current.AddEventReminderAsync(calEvent, calReminder);
                return true;
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
                return false;
            }
        }

        public async Task<IList<Calendar>> GetCalendars()
        {
            try
            {
                return await CrossCalendars.Current.GetCalendarsAsync();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
                return null;
            }
        }

        public async Task<Calendar> GetCalendarById(string calendarId)
        {
            try
            {
                // A null result covers a thrown lookup; EventService logs any null calendar as "No
                // calendar obtained" and adds nothing.
                return await CrossCalendars.Current.GetCalendarByIdAsync(calendarId);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
                return null;
            }
        }
    }
}
