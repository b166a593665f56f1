// Stand-in for Fabric's Android binding: keeps the kits it was started with (nothing is reported anywhere).
using System.Collections.Generic;
using Android.Content;

namespace Fabric
{
    public class Fabric : Java.Lang.Object
    {
        public static readonly List<Java.Lang.Object> Kits = new List<Java.Lang.Object>();

        public static void With(Context context, params Java.Lang.Object[] kits)
        {
            Kits.AddRange(kits);
        }
    }
}
