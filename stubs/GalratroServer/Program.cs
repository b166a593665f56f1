// Start of the galratro server stand-in for a run of the app:
//   dotnet run --project stubs/GalratroServer -- [--port N] [--data seed.json]
// It prints the base address; point GALRATRO_BASE_ADDRESS, GALRATRO_CMP_BASE_ADDRESS and GALRATRO_WIDGET_API at it.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GalratroServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 0;
            var store = new GalratroStore();
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--data")
                {
                    var json = JObject.Parse(File.ReadAllText(args[i + 1]));
                    // "WeekOf" (a Sunday, where the app's weeks start): the file's dates move by whole weeks to this week, so its readings stay in the history week
                    var weeks = json["WeekOf"] == null ? 0 : (int)Math.Floor((DateTime.Today - (DateTime)json["WeekOf"]).TotalDays / 7);
                    foreach (var date in json.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.Date)) date.Value = ((DateTime)date).AddDays(7 * weeks);
                    store.Load(json.ToString());
                }
            }
            using (var server = new GalratroServer(store).Start(port))
            {
                Console.WriteLine("GALRATRO_BASE_ADDRESS=" + server.BaseAddress);
                Console.WriteLine("GALRATRO_CMP_BASE_ADDRESS=" + server.BaseAddress);
                Console.WriteLine("GALRATRO_WIDGET_API=" + server.WidgetAddress);
                Console.WriteLine("Press Ctrl+C to stop.");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
        }
    }
}
