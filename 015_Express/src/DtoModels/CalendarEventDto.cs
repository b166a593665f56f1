using System;

namespace Express.DtoModels
{
    /// <summary>
    /// A shift as it is added to the device calendar.
    /// </summary>
    public class CalendarEventDto
    {
        public string Name { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
    }
}
