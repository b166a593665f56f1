// Stand-in for Plugin.Calendars.Abstractions.Calendar.
namespace Plugin.Calendars.Abstractions
{
    public class Calendar
    {
        public string Name { get; set; }

        public string ExternalID { get; set; }

        public bool CanEditEvents { get; set; }

        public bool CanEditCalendar { get; set; }

        /// <summary>
        /// Copies every field; only this stub has this member.
        /// </summary>
        internal Calendar Copy() => (Calendar)MemberwiseClone();
    }
}
