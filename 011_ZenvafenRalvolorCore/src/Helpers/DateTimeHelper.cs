/*
 * Converts between DateTime and whole seconds since 1970-01-01, ignoring DateTime.Kind. ToUnixTime
 * truncates fractions and never returns null.
 */
using System;

namespace Zenvafen.Ralvolor.Core.Helpers {
    public static class DateTimeHelper {
        public static long? ToUnixTime(DateTime dateTime) {
            return (long) (dateTime - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public static DateTime FromUnixTime(long timeStamp) {
            return new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(timeStamp);
        }

        
    }
}
