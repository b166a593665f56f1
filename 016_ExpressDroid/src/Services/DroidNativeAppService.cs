/*
 * Opens system apps through ACTION_VIEW intents: the calendar at a given moment, or any URL. Both
 * start the activity from the application context, which is why each intent sets the NewTask flag.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Provider;
using Serilog;
using INativeAppService = Express.Interfaces.INativeAppService;

namespace Express.Droid.Services
{
    public class DroidNativeAppService : INativeAppService
    {
        private readonly ILogger _logger;

        public DroidNativeAppService(ILogger logger)
        {
            _logger = logger;
        }

        public void OpenCalendar(DateTime startDate)
        {
            _logger.Information($"Will try to open Calendar on date {startDate}");

            // Appends time/<epoch milliseconds> to the calendar provider's content URI, the path
            // it uses to show a given moment.
            var builder = CalendarContract.ContentUri.BuildUpon();
            builder.AppendPath("time");
            // The DateTimeOffset constructor applies the local offset for Local or Unspecified
            // kinds and zero for Utc, so the milliseconds mark an absolute instant.
            var datetimeOffset = new DateTimeOffset(startDate);
            builder.AppendPath(datetimeOffset.ToUnixTimeMilliseconds().ToString());

            var intent = new Intent(Intent.ActionView, builder.Build());
            intent.SetFlags(ActivityFlags.NewTask);
            Application.Context.StartActivity(intent);
        }

        public async Task OpenUrl(string urlToOpen)
        {
            try
            {
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(urlToOpen));
                intent.SetFlags(ActivityFlags.NewTask);
                Application.Context.StartActivity(intent);
            }
            catch (Exception e)
            {
                // A failure such as ActivityNotFoundException, when no app handles the URI, is
                // logged as a warning instead of propagating.
                _logger.Warning($"Caught exception while trying to open url: {urlToOpen} {e}");
            }
        }
    }
}
