// Start of the galratro server stand-in for a run of the app:
//   dotnet run --project stubs/GalratroServer -- [--port N] [--data seed.json]
// It prints the base address; point GALRATRO_BASE_ADDRESS, GALRATRO_CMP_BASE_ADDRESS and GALRATRO_WIDGET_API at it.
using System;
using System.IO;
using System.Threading;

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
                if (args[i] == "--data") store.Load(File.ReadAllText(args[i + 1]));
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
