/*
 * Plain row shape for the month-and-year attendance query in SQLiteDB, which joins attendance rows
 * with user names and designations; every field is a string.
 */
namespace Mark_Attendance
{
    public class DisplayDataModel
    {
        public string EmpCode { get; set; }
        
        public string EmpName { get; set; }
        
        public string Designation { get; set; }
        
        public string Intime { get; set; }
        
        public string OutTime { get; set; }
        
        public string AttendDate { get; set; }
        
        public string LocationRemarksIn { get; set; }
        
        public string LocationRemarksOut { get; set; }
    }
}
