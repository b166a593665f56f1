using System;

namespace Zalrorex
{
    /// <summary>
    /// One row of the data table: position, time and the readings of the one or two channels, as
    /// text.
    /// </summary>
    public class DataMaxi
    {
        public string index { get; set; }
        public string time { get; set; }
        public string ntcTemp { get; set; }
        public string rtdTemp { get; set; }
    }
}
