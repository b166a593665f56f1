using System.Net;

namespace Express.ViewModels.MyJobs
{
    public static class HtmlStylizer
    {
        /// <summary>
        /// Wraps the timesheet confirmation text in a small HTML page; the text is HTML-encoded and
        /// its line breaks become &lt;br/&gt;.
        /// </summary>
        public static string EmbbedTimesheetConfirmationMessage(string message)
        {
            var body = WebUtility.HtmlEncode(message ?? string.Empty).Replace("\r\n", "\n").Replace("\n", "<br/>");
            return "<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\"/>"
                   + "<style>body{font-family:sans-serif;font-size:15px;color:#212121;margin:0;padding:8px;}</style></head>"
                   + $"<body>{body}</body></html>";
        }
    }
}
