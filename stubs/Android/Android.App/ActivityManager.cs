// Stand-in for android.app.ActivityManager (Context.ActivityService): the running services are the host's started services.
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.App
{
    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>
        /// Here the package is the type's namespace, not the app's package name.
        /// </summary>
        public IList<RunningServiceInfo> GetRunningServices(int maxNum) =>
            Service.RunningTypes().Take(maxNum).Select(t => new RunningServiceInfo(new ComponentName(t.Namespace, t.FullName))).ToList();

        public class RunningServiceInfo : Java.Lang.Object
        {
            public RunningServiceInfo(ComponentName service) { Service = service; }
            public ComponentName Service { get; }
        }
    }
}
