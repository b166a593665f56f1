// Stand-in for a mail as the local SMTP sink received it (envelope and raw DATA text).
using System.Collections.Generic;

namespace MarkAttendanceServer
{
    public class ReceivedMail
    {
        public string From { get; set; }
        public List<string> To { get; } = new List<string>();
        public string Data { get; set; }
    }
}
