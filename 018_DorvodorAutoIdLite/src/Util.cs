/*
 * Debug output hooks and an integer parser: the three Output methods carry Conditional("DEBUG"),
 * so calls to them are removed from builds without DEBUG, while TryParse wraps int.Parse.
 */
using System.Diagnostics;
using Dorvodor.Xvds;

namespace Dorvodor.AutoId.Lite
{
    internal class Util
    {
        private const string TimeString = "hh:mm:ss.fff";

        [Conditional("DEBUG")]
        public static void OutputError(string message)
        {
        }

        [Conditional("DEBUG")]
        public static void OutputError(string message, int vdsResult)
        {
            if (System.Enum.IsDefined(typeof(XvdsResult), vdsResult))
            {
                ((XvdsResult)vdsResult).ToString();
            }
            else
            {
                vdsResult.ToString();
            }
        }

        [Conditional("DEBUG")]
        public static void OutputMessage(string message)
        {
        }

        /// <summary>
        /// Only a FormatException returns false with result 0, e.g. "12" gives true and 12, "x"
        /// gives false and 0; null or overflowing input throws to the caller.
        /// </summary>
        public static bool TryParse(string s, out int result)
        {
            try
            {
                result = int.Parse(s);
                return true;
            }
            catch (System.FormatException)
            {
                result = 0;
                return false;
            }
        }
    }
}
