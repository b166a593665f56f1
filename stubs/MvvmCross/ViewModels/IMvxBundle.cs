// Stand-in for MvvmCross.ViewModels.IMvxBundle (MvvmCross 6.x): string key/value data passed with navigation.
using System.Collections.Generic;

namespace MvvmCross.ViewModels
{
    public interface IMvxBundle
    {
        IDictionary<string, string> Data { get; }
    }
}
