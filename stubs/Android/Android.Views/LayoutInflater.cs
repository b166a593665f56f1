// Stand-in for android.view.LayoutInflater: builds view objects from the app's Resources/layout/<name>.xml
// (tag = view class, short names from Android.Widget/Android.Views, others by full class name; ids from Resource.Id).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        public const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Raised for every view made from a layout (binding libraries hook in here).</summary>
        public static event Action<View, XmlAttributeSet> ViewInflated;
        /// <summary>Handles a &lt;fragment&gt; element (set by the fragment stand-in): returns the fragment's view.</summary>
        public static Func<Context, XElement, ViewGroup, View> FragmentElementHandler;

        public LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var asm = Context?.GetType().Assembly;
            var name = ResourceTable.GetName("Layout", resource, asm) ?? throw new Android.Content.Res.Resources.NotFoundException("Layout resource ID #0x" + resource.ToString("x") + " not found");
            var file = ResourceTable.FindFile("layout", name, asm) ?? ResourceTable.FindFile("layout", FrameworkName(name), asm)
                ?? throw new Android.Content.Res.Resources.NotFoundException("Layout file Resources/layout/" + name + ".xml not found");
            var xml = ResourceTable.LoadXml(file).Root;
            // Only a null root throws here; Android also throws for a merge layout when
            // attachToRoot is false.
            if (xml.Name.LocalName == "merge")
            {
                if (root == null) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                foreach (var c in xml.Elements()) AddChild(root, c, asm);
                return root;
            }
            var view = Create(xml, root, asm);
            if (root != null && view.LayoutParameters == null) view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        static string FrameworkName(string pascal) =>
            string.Concat(pascal.Select((c, i) => char.IsUpper(c) && i > 0 ? "_" + char.ToLowerInvariant(c) : char.IsDigit(c) && i > 0 && !char.IsDigit(pascal[i - 1]) ? "_" + c : char.ToLowerInvariant(c).ToString()));

        void AddChild(ViewGroup parent, XElement el, Assembly asm)
        {
            switch (el.Name.LocalName)
            {
                // Android gives focus to the enclosing view for this element; this stub skips it.
                case "requestFocus":
                    return;
                case "include":
                    {
                        var layout = (string)el.Attribute("layout");
                        var id = ResourceTable.GetId("Layout", layout.Substring(layout.IndexOf('/') + 1), asm);
                        int before = parent.ChildCount;
                        var v = Inflate(id, parent, true);
                        var idAttr = (string)el.Attribute(XName.Get("id", AndroidNs));
                        // Only the include's id and visibility reach the included view here;
                        // Android also applies its layout_width, layout_height and other layout
                        // attributes.
                        if (idAttr != null && parent.ChildCount > before) parent.GetChildAt(before).Id = IdOf(idAttr, asm);
                        var vis = (string)el.Attribute(XName.Get("visibility", AndroidNs));
                        if (vis != null && parent.ChildCount > before) parent.GetChildAt(before).Visibility = ParseVisibility(vis);
                        return;
                    }
                case "fragment":
                    if (FragmentElementHandler != null)
                    {
                        var fv = FragmentElementHandler(Context, el, parent);
                        if (fv != null && fv.Parent == null) parent.AddView(fv);
                        return;
                    }
                    break;
            }
            parent.AddView(Create(el, parent, asm));
        }

        /// <summary>Makes the view for one element and its children.</summary>
        public View Create(XElement el, ViewGroup parent, Assembly asm)
        {
            var tag = el.Name.LocalName == "view" ? (string)el.Attribute("class") : el.Name.LocalName;
            var type = FindViewType(tag);
            var attrs = new XmlAttributeSet(el);
            View view;
            if (type == null)
            {
                // An unknown tag falls back to FrameLayout or View in this stub, unlike Android,
                // which throws an InflateException.
                Console.Error.WriteLine("W/LayoutInflater: no view class for <" + tag + ">, using " + (el.HasElements ? "FrameLayout" : "View"));
                view = el.HasElements ? new Android.Widget.FrameLayout(Context, attrs) : new View(Context, attrs);
            }
            else
            {
                var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                view = ctor != null ? (View)ctor.Invoke(new object[] { Context, attrs })
                    : (View)Activator.CreateInstance(type, Context);
            }
            view.Context = Context;
            view.Attributes = attrs;
            Apply(view, el, asm);
            if (view is ViewGroup g && !(view is Android.Widget.AdapterView))
                foreach (var c in el.Elements()) AddChild(g, c, asm);
            ViewInflated?.Invoke(view, attrs);
            view.FinishInflateInternal();
            return view;
        }

        static int IdOf(string value, Assembly asm)
        {
            var name = value.Substring(value.IndexOf('/') + 1);
            if (value.StartsWith("@android:id/"))
                return ResourceTable.GetId("Id", string.Concat(name.Split('_').Select(p => p.Length == 0 ? "" : char.ToUpperInvariant(p[0]) + p.Substring(1))), typeof(LayoutInflater).Assembly);
            return ResourceTable.GetId("Id", name, asm);
        }

        static ViewStates ParseVisibility(string v) => v == "gone" ? ViewStates.Gone : v == "invisible" ? ViewStates.Invisible : ViewStates.Visible;

        void Apply(View view, XElement el, Assembly asm)
        {
            string A(string n) => (string)el.Attribute(XName.Get(n, AndroidNs));
            string R(string n) => ResourceTable.Resolve(A(n), asm);
            if (A("id") != null) view.Id = IdOf(A("id"), asm);
            if (A("visibility") != null) view.Visibility = ParseVisibility(A("visibility"));
            if (A("enabled") == "false") view.Enabled = false;
            if (A("tag") != null) view.Tag = R("tag");
            if (A("contentDescription") != null) view.ContentDescription = R("contentDescription");
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(Size(A("layout_width")), Size(A("layout_height")));
            if (view is Android.Widget.TextView tv)
            {
                if (A("text") != null) tv.Text = R("text");
                if (A("hint") != null) tv.Hint = R("hint");
                // Only the exact value textPassword changes InputType here; Android parses every
                // inputType flag, including combinations joined with a bar.
                if (A("inputType") != null) tv.InputTypeName = A("inputType");
                if (A("inputType") == "textPassword") tv.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
            }
            if (view is Android.Widget.CompoundButton cb && A("checked") == "true") cb.Checked = true;
            if (view is Android.Widget.LinearLayout ll && A("orientation") == "vertical") ll.Orientation = Android.Widget.Orientation.Vertical;
            if (view is Android.Widget.ProgressBar pb)
            {
                if (int.TryParse(A("max"), out var max)) pb.Max = max;
                if (int.TryParse(A("progress"), out var p)) pb.Progress = p;
            }
            if (view is Android.Widget.ImageView iv && A("src") != null) iv.ImageResourceName = A("src");
            if (A("background")?.StartsWith("@drawable/") == true) view.Background = DrawableOf(A("background").Substring(10), asm);
            var entries = A("entries");
            if (entries != null && view is Android.Widget.AdapterView av)
            {
                var arrayId = ResourceTable.GetId("Array", entries.Substring(entries.IndexOf('/') + 1), asm);
                var items = Context.Resources.GetStringArray(arrayId);
                av.SetEntries(new Android.Widget.ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleListItem1, items));
            }
        }

        /// <summary>A drawable resource as a background: a &lt;shape&gt; file gives a GradientDrawable (its colour set by code), others a plain drawable.</summary>
        static Android.Graphics.Drawables.Drawable DrawableOf(string name, Assembly asm)
        {
            var file = ResourceTable.FindFile("drawable", name, asm);
            return file != null && file.EndsWith(".xml") && ResourceTable.LoadXml(file).Root.Name.LocalName == "shape"
                ? new Android.Graphics.Drawables.GradientDrawable { ResourceName = name }
                : new Android.Graphics.Drawables.Drawable { ResourceName = name };
        }

        /// <summary>
        /// Only leading digits count, so 16dp, 16sp and 16px all give 16 with no unit conversion;
        /// Android converts dp and sp by the display metrics.
        /// </summary>
        static int Size(string v) =>
            v == null || v == "wrap_content" ? ViewGroup.LayoutParams.WrapContent
            : v == "match_parent" || v == "fill_parent" ? ViewGroup.LayoutParams.MatchParent
            : int.TryParse(new string(v.TakeWhile(char.IsDigit).ToArray()), out var n) ? n : ViewGroup.LayoutParams.WrapContent;

        /// <summary>Finds the class for a layout tag: short names in the Android namespaces, full names (Java or C# casing) in any loaded assembly.</summary>
        public static Type FindViewType(string tag)
        {
            lock (typeCache)
            {
                if (typeCache.TryGetValue(tag, out var t)) return t;
                t = Lookup(tag);
                typeCache[tag] = t;
                return t;
            }
        }

        static Type Lookup(string tag)
        {
            var stub = typeof(LayoutInflater).Assembly;
            if (!tag.Contains("."))
            {
                foreach (var ns in new[] { "Android.Widget", "Android.Views", "Android.Webkit" })
                {
                    // Class names match ignoring case here (and the cache key is
                    // case-insensitive); Android's lookup of view class names is case-sensitive.
                    var t = stub.GetType(ns + "." + tag, false, true);
                    if (t != null) return t;
                }
                return null;
            }
            var all = ResourceTable.Assemblies().Distinct().ToList();
            foreach (var a in all)
            {
                var t = a.GetType(tag, false, true);
                if (t != null && typeof(View).IsAssignableFrom(t)) return t;
            }
            // Xamarin/Java names: compare ignoring case and the Java package's lower-case form
            var simple = tag.Substring(tag.LastIndexOf('.') + 1);
            foreach (var a in all)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                var hit = types.Where(x => typeof(View).IsAssignableFrom(x) && x.Name.Equals(simple, StringComparison.OrdinalIgnoreCase)).ToList();
                var exact = hit.FirstOrDefault(x => x.FullName.Equals(tag, StringComparison.OrdinalIgnoreCase) || (x.GetCustomAttribute<RegisterAttribute>()?.Name?.Replace('/', '.') == tag));
                if (exact != null) return exact;
                if (hit.Count == 1 && a != stub) return hit[0];
            }
            foreach (var a in all)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                var hit = types.FirstOrDefault(x => typeof(View).IsAssignableFrom(x) && x.Name.Equals(simple, StringComparison.OrdinalIgnoreCase));
                if (hit != null) return hit;
            }
            return null;
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message) { }
    }
}
