// Stand-in machinery for the MvvmCross 6.x binding layout inflater: while a binding context inflates, every view made
// from the layout that carries an MvxBind attribute is collected; after inflation each description is bound (converters
// from the setup's registry, view ends from the target-binding registry) and registered in the context.
using System;
using System.Collections.Generic;
using Android.Util;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public static class MvxLayoutBinder
    {
        [ThreadStatic] private static Stack<List<KeyValuePair<View, string>>> _collecting;

        static MvxLayoutBinder()
        {
            LayoutInflater.ViewInflated += OnViewInflated;
        }

        private static void OnViewInflated(View view, XmlAttributeSet attrs)
        {
            if (_collecting == null || _collecting.Count == 0)
                return;
            var bind = attrs.GetAttributeValue(null, "MvxBind");
            if (!string.IsNullOrWhiteSpace(bind))
                _collecting.Peek().Add(new KeyValuePair<View, string>(view, bind));
        }

        public static View Inflate(IMvxBindingContext context, LayoutInflater inflater, int resourceId, ViewGroup root, bool attachToRoot)
        {
            _collecting ??= new Stack<List<KeyValuePair<View, string>>>();
            var collected = new List<KeyValuePair<View, string>>();
            _collecting.Push(collected);
            View view;
            try
            {
                view = inflater.Inflate(resourceId, root, attachToRoot);
            }
            finally
            {
                _collecting.Pop();
            }
            foreach (var pair in collected)
                Bind(context, pair.Key, pair.Value);
            return view;
        }

        public static void Bind(IMvxBindingContext context, object target, string bindingText)
        {
            var converters = MvxBindingServices.Converters;
            foreach (var description in MvxBindingDescriptionParser.Parse(bindingText))
            {
                if (description.ConverterName != null)
                {
                    description.Converter = converters?.Find(description.ConverterName);
                    if (description.Converter == null)
                        MvxBindingLog.Warning("Could not find value converter {0} (binding '{1}')", description.ConverterName, bindingText);
                }
                context.RegisterBinding(target, new MvxFullBinding(target, description, MvxBindingServices.TargetRegistry));
            }
        }
    }
}
