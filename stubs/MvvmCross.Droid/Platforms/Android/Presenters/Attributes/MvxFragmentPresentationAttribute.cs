// Stand-in for MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentationAttribute (MvvmCross 6.x): a
// fragment shown in container FragmentContentId of the activity hosting ActivityHostViewModelType.
using System;
using MvvmCross.Presenters.Attributes;

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        /// <summary>
        /// This stub keeps only the host view model type, container id, back-stack flag and tag;
        /// the MvvmCross attribute also carries fragment animation and other presentation options.
        /// </summary>
        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, int fragmentContentId = global::Android.Resource.Id.Content, bool addToBackStack = false)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
        }

        public Type ActivityHostViewModelType { get; set; }

        public int FragmentContentId { get; set; }

        public bool AddToBackStack { get; set; }

        public string Tag { get; set; }
    }
}
