// Stand-in for Plugin.Calendars.CrossCalendars: the one calendar store of the device.
using System;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        private static readonly Lazy<ICalendars> Implementation = new Lazy<ICalendars>(() => new CalendarsImplementation());

        public static ICalendars Current => Implementation.Value;
    }
}
