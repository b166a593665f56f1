// Stand-in start for the AppServices messaging server: runs it on 127.0.0.1 until stdin closes. Arguments: [--port N]
using System;

namespace AppServicesServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5090;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
            }
            using (MessagingServer server = new MessagingServer().Start(port))
            {
                Console.WriteLine("AppServices server stand-in at " + server.BaseAddress + "; close stdin or Ctrl+C to stop");
                while (Console.ReadLine() != null)
                {
                    Console.WriteLine(server.Messages.Count + " messages, " + server.Files.Count + " pictures");
                }
            }
        }
    }
}
