// Stand-in for the Express Mobile API server run on its own: `dotnet run --project stubs/ExpressServer [-- --data file.json]`.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ExpressServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var store = new ExpressStore();
            // the sign-up screen lists the supported countries of this lookup
            store.Lookups["api/lookup/countries"] = new JObject
            {
                ["Countries"] = new JArray(new JObject { ["Id"] = 1, ["Name"] = "United States" }, new JObject { ["Id"] = 70, ["Name"] = "Canada" })
            };
            // --data: the store's fields as JSON (accounts, jobs, offices, lookups, ...), e.g. stubs/ExpressServer/example-data.json
            var data = Array.IndexOf(args, "--data");
            if (data >= 0)
            {
                var json = JObject.Parse(File.ReadAllText(args[data + 1]));
                // "WeekOf" (a Monday): the file's dates move by whole weeks to this week, so its shifts stay current
                var weeks = json["WeekOf"] == null ? 0 : (int)Math.Floor((DateTime.Today - (DateTime)json["WeekOf"]).TotalDays / 7);
                foreach (var date in json.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.Date)) date.Value = ((DateTime)date).AddDays(7 * weeks);
                JsonConvert.PopulateObject(json.ToString(), store);
            }
            var address = new Uri(Environment.GetEnvironmentVariable("EXPRESS_API_BASE_ADDRESS") ?? "http://127.0.0.1:5080");
            using (var server = new ExpressServer(store, address.Port).Start())
            {
                Console.WriteLine("Express server stand-in listening on " + server.BaseAddress);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
