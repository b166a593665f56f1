using System;
using System.Globalization;

namespace AppServices.Utility
{
    /// <summary>
    /// Persian (Shamsi) calendar dates as "yyyy/MM/dd", 10 characters, the form the message rows
    /// keep in S_RegDate and S_HostRegDate.
    /// </summary>
    public static class ConvertDate
    {
        public static string ShamsiDate()
        {
            return ShamsiDate(DateTime.Now);
        }

        public static string ShamsiDate(DateTime date)
        {
            PersianCalendar pc = new PersianCalendar();
            return pc.GetYear(date).ToString("0000") + "/" + pc.GetMonth(date).ToString("00") + "/" + pc.GetDayOfMonth(date).ToString("00");
        }
    }
}
