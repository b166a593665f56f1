// Stand-in for the Plugin.Calendars device implementation: calendars and events kept in memory (the device starts
// with its own editable calendar, as a phone's account has one); stored objects are copies, as rows of the device
// calendar would be.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public class CalendarsImplementation : ICalendars
    {
        private readonly object _locker = new object();
        private readonly List<Calendar> _calendars = new List<Calendar>();
        private readonly Dictionary<string, List<CalendarEvent>> _events = new Dictionary<string, List<CalendarEvent>>();

        public CalendarsImplementation()
        {
            AddOrUpdateCalendarAsync(new Calendar { Name = "Calendar" });
        }

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            lock (_locker)
            {
                return Task.FromResult<IList<Calendar>>(_calendars.Select(c => c.Copy()).ToList());
            }
        }

        public Task<Calendar> GetCalendarByIdAsync(string externalId)
        {
            lock (_locker)
            {
                return Task.FromResult(_calendars.FirstOrDefault(c => c.ExternalID == externalId)?.Copy());
            }
        }

        public Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end)
        {
            lock (_locker)
            {
                // An unknown calendar gives an empty list in this stub, unlike Plugin.Calendars,
                // which throws ArgumentException when the calendar is not found on the device.
                var events = _events.TryGetValue(calendar.ExternalID ?? string.Empty, out var list) ? list : new List<CalendarEvent>();
                return Task.FromResult<IList<CalendarEvent>>(events.Where(e => e.End >= start && e.Start <= end).Select(e => e.Copy()).ToList());
            }
        }

        public Task AddOrUpdateCalendarAsync(Calendar calendar)
        {
            lock (_locker)
            {
                if (string.IsNullOrEmpty(calendar.ExternalID))
                {
                    calendar.ExternalID = Guid.NewGuid().ToString("N");
                    calendar.CanEditEvents = true;
                    calendar.CanEditCalendar = true;
                }

                // A set ExternalID with no stored calendar is just added here, and CanEditCalendar
                // is not checked. Plugin.Calendars throws ArgumentException for a calendar that
                // does not exist on the device and UnauthorizedAccessException for one it may not
                // edit.
                _calendars.RemoveAll(c => c.ExternalID == calendar.ExternalID);
                _calendars.Add(calendar.Copy());
                return Task.CompletedTask;
            }
        }

        public Task<bool> DeleteCalendarAsync(Calendar calendar)
        {
            lock (_locker)
            {
                _events.Remove(calendar.ExternalID ?? string.Empty);
                return Task.FromResult(_calendars.RemoveAll(c => c.ExternalID == calendar.ExternalID) > 0);
            }
        }

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (_locker)
            {
                var stored = _calendars.FirstOrDefault(c => c.ExternalID == calendar?.ExternalID);
                if (stored == null)
                    throw new ArgumentException("Specified calendar does not exist on device", nameof(calendar));
                if (!stored.CanEditEvents)
                    throw new UnauthorizedAccessException($"Cannot edit calendar {stored.ExternalID}");
                if (calendarEvent.End < calendarEvent.Start)
                    throw new ArgumentException("End time may not precede start time", nameof(calendarEvent));

                if (!_events.TryGetValue(stored.ExternalID, out var events))
                {
                    events = new List<CalendarEvent>();
                    _events[stored.ExternalID] = events;
                }

                if (string.IsNullOrEmpty(calendarEvent.ExternalID))
                    calendarEvent.ExternalID = Guid.NewGuid().ToString("N");

                events.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID);
                events.Add(calendarEvent.Copy());
                return Task.CompletedTask;
            }
        }

        public Task<bool> AddEventReminderAsync(CalendarEvent calendarEvent, CalendarEventReminder reminder)
        {
            lock (_locker)
            {
                var stored = _events.Values.SelectMany(e => e).FirstOrDefault(e => e.ExternalID == calendarEvent.ExternalID);
                if (stored == null)
                    throw new ArgumentException("Specified calendar event not found on device", nameof(calendarEvent));

                stored.Reminders = (stored.Reminders ?? new List<CalendarEventReminder>()).Concat(new[] { reminder }).ToList();
                return Task.FromResult(true);
            }
        }
    }
}
