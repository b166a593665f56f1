// The start command of the Android host stand-in: dotnet run --project stubs/AndroidHost -- <part folder> [link]
// (with a link, the app starts as a device opens that link: a VIEW intent with it as data)
using System;
using System.Collections.Concurrent;
using System.Threading;
using Android.Runtime;

namespace AndroidHost
{
    /// <summary>
    /// Starts the app through AppDriver and prints its screen, then runs each console line through
    /// Execute and prints the new screen or "(screen unchanged)". A reader thread queues the input
    /// so that ActivityThread.RunDue can run every 50 ms while no line is waiting.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/AndroidHost -- <part folder, e.g. 006_Zalrorex> [link, e.g. https://host/path]");
                return 2;
            }
            ActivityThread.Print = s => Console.WriteLine(s);
            AppDriver d;
            try { d = AppDriver.Start(args[0], null, args.Length > 1 ? Android.Net.Uri.Parse(args[1]) : null); }
            catch (Exception e) { Console.Error.WriteLine("could not start " + args[0] + ": " + e); return 1; }
            Console.WriteLine("storage: " + Android.OS.Environment.StorageRoot);
            string last = d.Show();
            Console.Write(last);

            var lines = new BlockingCollection<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
            Console.Write("> ");
            while (!d.IsClosed)
            {
                if (!lines.TryTake(out var line, 50))
                {
                    if (lines.IsCompleted) break;
                    ActivityThread.RunDue();
                    continue;
                }
                if (line.Trim() == "quit") break;
                string result;
                try { result = d.Execute(line); }
                catch (Exception e) { result = "the app failed: " + e + "\n"; }
                if (result != null) Console.Write(result);
                if (d.IsClosed) break;
                var now = d.Show();
                if (line.Trim() != "show")
                {
                    if (now != last) Console.Write(now); else Console.WriteLine("(screen unchanged)");
                }
                last = now;
                Console.Write("> ");
            }
            Console.WriteLine(d.IsClosed ? "[app closed]" : "[quit]");
            return 0;
        }
    }
}
