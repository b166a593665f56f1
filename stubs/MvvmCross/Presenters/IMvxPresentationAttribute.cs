// Stand-in for MvvmCross.Presenters.IMvxPresentationAttribute (MvvmCross 6.x).
using System;

namespace MvvmCross.Presenters
{
    public interface IMvxPresentationAttribute
    {
        Type ViewModelType { get; set; }

        Type ViewType { get; set; }
    }
}
