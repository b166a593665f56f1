// Stand-in for MvvmCross.Platforms.Android.Binding.Views.MvxAttributeHelpers (MvvmCross 6.x): reads the MvxItemTemplate
// ("@layout/name") and MvxTemplateSelector ("Full.Type.Name[, Assembly]") attributes of list views.
using System;
using System.Linq;
using Android.Runtime;
using Android.Util;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public static class MvxAttributeHelpers
    {
        /// <summary>
        /// Unlike MvvmCross, which reads the template through the app's styled attributes, this
        /// stub reads the raw attribute with no namespace and looks the layout up by the name after
        /// the first slash, giving 0 when the attribute is missing or has no slash.
        /// </summary>
        public static int ReadListItemTemplateId(IAttributeSet attrs)
        {
            var value = attrs?.GetAttributeValue(null, "MvxItemTemplate");
            if (string.IsNullOrEmpty(value) || !value.Contains("/"))
                return 0;
            return ResourceTable.GetId("Layout", value.Substring(value.IndexOf('/') + 1), ActivityThread.AppAssembly);
        }

        public static Type ReadTemplateSelectorType(IAttributeSet attrs)
        {
            var value = attrs?.GetAttributeValue(null, "MvxTemplateSelector");
            if (string.IsNullOrEmpty(value))
                return null;
            var typeName = value.Split(',')[0].Trim();
            return Type.GetType(value.Trim(), false)
                ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null);
        }
    }
}
