// Stand-in for the Express Mobile API server run on its own: `dotnet run --project stubs/ExpressServer [-- --data file.json]`.
using System;
using System.IO;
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
            if (data >= 0) JsonConvert.PopulateObject(File.ReadAllText(args[data + 1]), store);
            var address = new Uri(Environment.GetEnvironmentVariable("EXPRESS_API_BASE_ADDRESS") ?? "http://127.0.0.1:5080");
            using (var server = new ExpressServer(store, address.Port).Start())
            {
                Console.WriteLine("Express server stand-in listening on " + server.BaseAddress);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
