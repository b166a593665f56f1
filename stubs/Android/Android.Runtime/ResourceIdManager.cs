// Stand-in for Xamarin's Android.Runtime.ResourceIdManager: UpdateIdValues runs the app's Resource.UpdateIdValues once,
// which copies the app's resource ids into the Resource classes of its libraries.
using System;
using System.Linq;
using System.Reflection;

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        static readonly System.Collections.Generic.HashSet<Assembly> done = new System.Collections.Generic.HashSet<Assembly>();

        public static void UpdateIdValues()
        {
            var app = ActivityThread.AppAssembly;
            if (app == null)
                return;
            lock (done)
                if (!done.Add(app))
                    return;
            var update = app.GetTypes()
                .Where(t => t.Name == "Resource" && !t.IsNested)
                .Select(t => t.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m != null);
            update?.Invoke(null, null);
        }
    }
}
