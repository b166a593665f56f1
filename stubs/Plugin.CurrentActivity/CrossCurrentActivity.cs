// Stand-in for Plugin.CurrentActivity.CrossCurrentActivity.
using System;

namespace Plugin.CurrentActivity
{
    public static class CrossCurrentActivity
    {
        private static readonly Lazy<ICurrentActivity> Implementation = new Lazy<ICurrentActivity>(() => new CurrentActivityImplementation());

        public static ICurrentActivity Current => Implementation.Value;
    }
}
