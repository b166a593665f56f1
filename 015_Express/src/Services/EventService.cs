/*
 * Adds a batch of calendar events to a chosen calendar, each with a reminder. The calendar id is
 * saved to settings first, then read permission is requested, the calendar is fetched, and each
 * DTO is converted and added in order. Write permission is requested again for every event.
 * Failures before the loop are only logged, while failures inside it throw and stop the remaining
 * events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.DtoModels;
using Express.Extensions;
using Express.Interfaces;
using MvvmCross.Logging;
using Plugin.Calendars.Abstractions;
using Xamarin.Essentials;

namespace Express.Services
{
    public class EventService : IEventService
    {
        private readonly ISettingsService _settingsService;
        private readonly IPermissionsService _permissionsService;
        private readonly ICalendarService _calendarService;
        private readonly IMvxLog _log;

        public EventService(
            ISettingsService settingsService,
            IPermissionsService permissionsService,
            ICalendarService calendarService,
            IMvxLog log)
        {
            _settingsService = settingsService;
            _permissionsService = permissionsService;
            _calendarService = calendarService;
            _log = log;
        }

        public async Task SetEventsAndDisplayNotification(IEnumerable<CalendarEventDto> calendarEvents, string calendarId)
        {
            if (string.IsNullOrWhiteSpace(calendarId))
            {
                _log.Error("Could not set calendar event. CalendarId is empty");
                return;
            }

            // The id is saved even when permission is later denied or the calendar cannot be
            // loaded.
            _settingsService.SaveUserCalendarId(calendarId);

            if (await _permissionsService.RequestPermission<Permissions.CalendarRead>())
            {
                var cal = await _calendarService.GetCalendarById(calendarId);

                if (cal != null)
                {
                    // Select is lazy, so each DTO is converted only when the loop reaches it.
                    var calendarEventsToAdd = calendarEvents.Select(c => c.ToCalendarEvent());

                    foreach (var calendarEvent in calendarEventsToAdd)
                    {
                        await AddCalendarEvent(cal, calendarEvent);
                    }
                }
                else
                {
                    _log.Error("Could not set calendar event. No calendar obtained.");
                }
            }
            else
            {
                _log.Error("Could not set calendar event. No permission granted.");
            }
        }

        private async Task AddCalendarEvent(Calendar calendar, CalendarEvent calendarEvent)
        {
            // When write permission is denied, the event is skipped silently and the loop moves
            // on.
            if (await _permissionsService.RequestPermission<Permissions.CalendarWrite>())
            {
                await _calendarService.AddEvent(calendar, calendarEvent);

                // AddEvent's bool result is not read; an empty ExternalID afterwards is what gets
                // treated as a failed add.
                if (string.IsNullOrEmpty(calendarEvent.ExternalID))
                {
                    throw new Exception("Couldn't set-up calendar event.");
                }

                // The reminder fires 59 minutes before the event, using the platform's default
                // method.
                var calEventReminder = new CalendarEventReminder
                {
                    Method = CalendarReminderMethod.Default,
                    TimeBefore = TimeSpan.FromMinutes(59)
                };

                if (!await _calendarService.AddEventReminder(calendarEvent, calEventReminder))
                {
                    throw new Exception("Couldn't set-up calendar event reminder.");
                }
            }
        }
    }
}
