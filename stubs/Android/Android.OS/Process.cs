// Stand-in for android.os.Process: this app's process. KillProcess of the app's own pid ends the app on the host:
// every activity is finished (the host process itself goes on).
using System.Linq;
using Android.Runtime;

namespace Android.OS
{
    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;

        public static void KillProcess(int pid)
        {
            if (pid != MyPid()) return;
            foreach (var a in ActivityThread.Activities.ToList()) a.Finish();
        }
    }
}
