// Stand-in for the SMTP server the MarkAttendance mail goes to: a minimal SMTP receiver on 127.0.0.1
// that keeps every mail it is given (no relaying).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MarkAttendanceServer
{
    public class SmtpSink : IDisposable
    {
        private TcpListener listener;

        public List<ReceivedMail> Mails { get; } = new List<ReceivedMail>();
        public int Port { get; private set; }

        public SmtpSink Start(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Serve) { IsBackground = true }.Start();
            return this;
        }

        private void Serve()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Session(client)) { IsBackground = true }.Start();
            }
        }

        private void Session(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
            using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                ReceivedMail mail = new ReceivedMail();
                writer.WriteLine("220 localhost SMTP ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    if (verb == "EHLO" || verb == "HELO")
                    {
                        writer.WriteLine("250 localhost");
                    }
                    else if (verb == "MAIL")
                    {
                        mail = new ReceivedMail { From = Address(line) };
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "RCPT")
                    {
                        mail.To.Add(Address(line));
                        writer.WriteLine("250 OK");
                    }
                    else if (verb == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        StringBuilder data = new StringBuilder();
                        while ((line = reader.ReadLine()) != null && line != ".")
                        {
                            data.Append(line.StartsWith("..") ? line.Substring(1) : line).Append("\r\n");
                        }
                        mail.Data = data.ToString();
                        lock (Mails)
                        {
                            Mails.Add(mail);
                        }
                        writer.WriteLine("250 OK queued");
                    }
                    else if (verb == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        return;
                    }
                    else
                    {
                        // Any other command, such as RSET, AUTH or an unknown verb, gets 250 OK
                        // here and changes nothing. RCPT is likewise taken before any MAIL. An
                        // SMTP server answers unknown commands with 500 or 502 and a RCPT without
                        // MAIL with 503.
                        writer.WriteLine("250 OK");
                    }
                }
            }
        }

        private static string Address(string line)
        {
            int start = line.IndexOf('<');
            int end = line.IndexOf('>');
            return start >= 0 && end > start ? line.Substring(start + 1, end - start - 1) : line.Substring(line.IndexOf(':') + 1).Trim();
        }

        public void Dispose()
        {
            try { listener?.Stop(); } catch (Exception) { }
        }
    }
}
