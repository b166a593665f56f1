// Stand-in for the SMTP sender details the MarkAttendance server hands out (getdetailsforsendmail).
namespace MarkAttendanceServer
{
    public class MailSenderDetails
    {
        public string Host { get; set; } = "127.0.0.1";
        public string MailId { get; set; } = "attendance@localhost";
        public string Password { get; set; } = "";
        public int Port { get; set; } = 25;
    }
}
