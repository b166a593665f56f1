// Stand-in for MvvmCross.Presenters.Attributes.MvxBasePresentationAttribute (MvvmCross 6.x).
using System;

namespace MvvmCross.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public abstract class MvxBasePresentationAttribute : Attribute, IMvxPresentationAttribute
    {
        public Type ViewModelType { get; set; }

        public Type ViewType { get; set; }
    }
}
