/*
 * Marks a fragment for presentation under the given parent activity view model, passing 0 as the
 * container id.
 */
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;

namespace Express.Droid.Presenters
{
    public class ExpressMvxFragmentAttribute : MvxFragmentPresentationAttribute
    {
        public ExpressMvxFragmentAttribute(Type parentActivityViewModelType) : base(parentActivityViewModelType, 0) { }
    }
}
