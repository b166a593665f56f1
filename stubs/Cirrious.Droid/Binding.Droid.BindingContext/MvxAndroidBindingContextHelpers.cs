// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Droid.BindingContext.MvxBindingContextOwnerExtensions.BindingInflate:
// inflates a layout and binds every view's "MvxBind" attribute to the owner's binding context.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Util;
using Android.Views;
using Cirrious.MvvmCross.Binding.Binders;
using Cirrious.MvvmCross.Binding.BindingContext;

namespace Cirrious.MvvmCross.Binding.Droid.BindingContext
{
    public static class MvxAndroidBindingContextHelpers
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            return BindingInflate(owner, (Context)owner, resourceId, viewGroup);
        }

        public static View BindingInflate(IMvxBindingContextOwner owner, Context context, int resourceId, ViewGroup viewGroup)
        {
            var inflated = new List<KeyValuePair<View, XmlAttributeSet>>();
            var thread = Thread.CurrentThread;
            Action<View, XmlAttributeSet> collect = (view, attrs) =>
            {
                if (Thread.CurrentThread == thread)
                    inflated.Add(new KeyValuePair<View, XmlAttributeSet>(view, attrs));
            };
            View root;
            LayoutInflater.ViewInflated += collect;
            try
            {
                root = LayoutInflater.From(context).Inflate(resourceId, viewGroup);
            }
            finally
            {
                LayoutInflater.ViewInflated -= collect;
            }
            foreach (var pair in inflated)
            {
                var bindingText = pair.Value.GetAttributeValue(null, "MvxBind");
                if (string.IsNullOrWhiteSpace(bindingText))
                    continue;
                foreach (var binding in MvxBinder.Bind(pair.Key, MvxBindingDescriptionParser.Parse(bindingText)))
                    owner.BindingContext.RegisterBinding(binding);
            }
            return root;
        }
    }
}
