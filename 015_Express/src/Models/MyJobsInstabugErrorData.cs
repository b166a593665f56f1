/*
 * Instabug error context for job entries. It passes the five base fields to InstabugErrorData and
 * adds office number, job order id, job title, selected date and a key, all kept as strings and
 * set once in the constructor.
 */
namespace Express.Models
{
    public class MyJobsInstabugErrorData : InstabugErrorData
    {
        public string OfficeNumber { get; }
        public string JobOrderId { get; }
        public string JobTitle { get; }
        public string SelectedDate { get; }
        public string Key { get; }

        public MyJobsInstabugErrorData(string screenName, string errorCode, string correlationId, string requestMethod, string endpoint, string officeNumber, string jobOrderId, string jobTitle, string selectedDate, string key) : 
                                       base(screenName, errorCode, correlationId, requestMethod, endpoint)
        {
            OfficeNumber = officeNumber;
            JobOrderId = jobOrderId;
            JobTitle = jobTitle;
            SelectedDate = selectedDate;
            Key = key;
        }
    }
}
