/*
 * One attendance record as a SQLite table row. It holds the staff code, the date and, for both
 * clock-in and clock-out, the time, location remark, address and coordinates, all as strings. prid
 * is the auto-increment primary key, so SQLite fills it in on insert.
 */
using SQLite;

namespace Mark_Attendance
{
    public class DailyAttendanceModel
    {
        [PrimaryKey, AutoIncrement]
        public int prid { get; set; }
        public int StaffCode { get; set; }
        public string OrginasationID { get; set; }
        public string AttendDate { get; set; }
        public string Intime { get; set; }
        public string OutTime { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string LocationRemarksIn { get; set; }
        public string LocationRemarksOut { get; set; }
        public string AddressIn { get; set; }
        public string AddressOut { get; set; }
        public string LongIn { get; set; }
        public string LongOut { get; set; }
        public string LatIn { get; set; }
        public string LatOut { get; set; }
        public string Tag { get; set; }
        public string UnqiueId { get; set; }
    }
}
