// Stand-in for Serilog.Sinks.Xamarin's Android log sink: each event goes to Android.Util.Log (the host's log) at its level.
using System;
using System.IO;
using AndroidLog = Android.Util.Log;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Serilog.Sinks.Xamarin
{
    public class AndroidLogSink : ILogEventSink
    {
        private readonly ITextFormatter _textFormatter;

        public AndroidLogSink(ITextFormatter textFormatter)
        {
            _textFormatter = textFormatter ?? throw new ArgumentNullException(nameof(textFormatter));
        }

        public void Emit(LogEvent logEvent)
        {
            using (var writer = new StringWriter())
            {
                _textFormatter.Format(logEvent, writer);
                var message = writer.ToString().Trim();
                const string tag = "Serilog";
                switch (logEvent.Level)
                {
                    case LogEventLevel.Verbose:
                    case LogEventLevel.Debug:
                        AndroidLog.Debug(tag, message);
                        break;
                    case LogEventLevel.Information:
                        AndroidLog.Info(tag, message);
                        break;
                    case LogEventLevel.Warning:
                        AndroidLog.Warn(tag, message);
                        break;
                    default:
                        AndroidLog.Error(tag, message);
                        break;
                }
            }
        }
    }
}
