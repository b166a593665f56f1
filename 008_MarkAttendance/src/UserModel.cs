/*
 * Row shape for the user table that sqlite-net maps by property name; srno is the primary key, and
 * SQLiteDB joins attendance rows' StaffCode to it.
 */
using SQLite;

namespace Mark_Attendance
{
    public class UserModel
    {
        [PrimaryKey]
        public int srno { get; set; }
        public string EmpCode { get; set; }
        public string EmpName { get; set; }
        public string Designation { get; set; }
        public string Empmailid { get; set; }
        public string Password { get; set; }
        public string UserStatus { get; set; }
        public string emp_stat { get; set; }
        public int OrginasationID { get; set; }
        public string PhotoFile { get; set; }
        
        public string MobileNo { get; set; }
    }
}
