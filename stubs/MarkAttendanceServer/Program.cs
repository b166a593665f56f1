// Stand-in start for the MarkAttendance server: runs the web page and the SMTP sink on 127.0.0.1 until stdin closes.
// Arguments: [--port N] [--smtp-port N] [--user mail,password,name[,designation[,mobile[,photo]]]]...
using System;

namespace MarkAttendanceServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 5080, smtpPort = 2525;
            AttendanceBackend backend = new AttendanceBackend();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--smtp-port") smtpPort = int.Parse(args[i + 1]);
                else if (args[i] == "--user")
                {
                    string[] f = args[i + 1].Split(',');
                    backend.Users.Add(new ServerUser { srno = backend.Users.Count + 1, EmpCode = "E" + (backend.Users.Count + 1), Empmailid = f[0], Password = f[1], EmpName = f.Length > 2 ? f[2] : f[0], Designation = f.Length > 3 ? f[3] : "", UserStatus = "Active", emp_stat = "1", OrginasationID = 1, PhotoFile = f.Length > 5 ? f[5] : "", MobileNo = f.Length > 4 ? f[4] : "" });
                }
            }
            using (SmtpSink smtp = new SmtpSink().Start(smtpPort))
            using (backend)
            {
                backend.MailSender.Port = smtp.Port;
                backend.Start(port);
                Console.WriteLine("MarkAttendance server stand-in at " + backend.BaseAddress + " (SMTP 127.0.0.1:" + smtp.Port + "); close stdin or Ctrl+C to stop");
                while (Console.ReadLine() != null)
                {
                    Console.WriteLine(backend.Attendance.Count + " attendance rows, " + smtp.Mails.Count + " mails");
                }
            }
        }
    }
}
