// Stand-in for MvvmCross.Platforms.Android.Presenters.Attributes.MvxActivityPresentationAttribute (MvvmCross 6.x).
using System;
using MvvmCross.Presenters.Attributes;

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    /// <summary>
    /// Empty in this stub; the MvvmCross attribute also carries options for the activity it starts,
    /// such as an Extras bundle.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute
    {
    }
}
