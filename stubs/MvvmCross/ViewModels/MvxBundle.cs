// Stand-in for MvvmCross.ViewModels.MvxBundle (MvvmCross 6.x).
using System.Collections.Generic;

namespace MvvmCross.ViewModels
{
    public class MvxBundle : IMvxBundle
    {
        public MvxBundle()
            : this(new Dictionary<string, string>())
        {
        }

        public MvxBundle(IDictionary<string, string> data)
        {
            Data = data ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> Data { get; }
    }
}
