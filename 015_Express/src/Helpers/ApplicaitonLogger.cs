/*
 * Sends handled exceptions and custom events to App Center. Exceptions go through Crashes with a
 * flat string property map that describes the exception and its caller; events go through
 * Analytics with only a name.
 */
using Express.Models.Enums;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;

namespace Express.Helpers
{
    public sealed class ApplicaitonLogger
    {
        private ApplicaitonLogger()
        {
        }

        /// <summary>
        /// Builds the property map from the exception, its inner exception and the caller details.
        /// When exception is null, every exception-derived entry becomes an empty string instead of
        /// throwing.
        /// </summary>
        public static void LogExceptions(Exception exception,
            ExceptionLevel exceptionLevel = ExceptionLevel.UI,
            string friendlyMessage = "",
            string UserMessage = "",
            string callerMember = null,
            int callerLinerNumber = 0,
            string callerFilePath = null)
        {
            try
            {
                // The Exception key holds the outer message, while the Message key holds the inner
                // exception's message.
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    { "Exception" , string.IsNullOrEmpty(exception?.Message) ? "" : exception?.Message },
                    { "StackTrace" , string.IsNullOrEmpty(exception?.StackTrace?.ToString()) ? "" : exception?.StackTrace.ToString() },
                    { "Message" , string.IsNullOrEmpty(exception?.InnerException?.Message) ? "" : exception?.InnerException.Message },

                };
                properties.Add("InnerExceptionStackTrace", string.IsNullOrEmpty(exception?.InnerException?.StackTrace?.ToString()) ? "" : exception?.InnerException?.StackTrace.ToString());
                properties.Add("exceptionLevel", exceptionLevel.ToString());
                properties.Add("UserMessage", UserMessage);
                // callerMember and callerFilePath are stored as given, so their entries may be
                // null.
                properties.Add("callerMember", callerMember);
                properties.Add("callerLinerNumber", callerLinerNumber.ToString());
                properties.Add("callerFilePath", callerFilePath);

                Crashes.TrackError(exception, properties);

            }
            catch (Exception e)
            {
                // If building or sending the map throws, only this secondary exception is
                // reported, without the original exception or its properties.
                Crashes.TrackError(e);
            }
        }

        public static void TrackEvent(string message)
        {
            Analytics.TrackEvent(message);
        }
    }
}
