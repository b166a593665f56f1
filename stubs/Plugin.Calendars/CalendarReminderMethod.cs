// Stand-in for Plugin.Calendars.Abstractions.CalendarReminderMethod.
namespace Plugin.Calendars.Abstractions
{
    public enum CalendarReminderMethod
    {
        Default,
        Alert,
        Email,
        Sms
    }
}
