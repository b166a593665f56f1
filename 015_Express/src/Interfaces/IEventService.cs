/*
 * Declares one async call taking CalendarEventDto items and a calendar id string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.DtoModels;

namespace Express.Interfaces
{
    public interface IEventService
    {
        Task SetEventsAndDisplayNotification(IEnumerable<CalendarEventDto> calendarEvents, string calendarId);
    }
}
