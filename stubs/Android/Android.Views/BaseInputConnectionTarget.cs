// Stand-in helper of the key injection stand-ins (Instrumentation, BaseInputConnection): the focused view of a view tree.
namespace Android.Views
{
    public static class BaseInputConnectionTarget
    {
        public static View Focused(View root)
        {
            if (root == null) return null;
            if (root.IsFocused) return root;
            if (root is ViewGroup g)
                foreach (var c in g.Children)
                {
                    var f = Focused(c);
                    if (f != null) return f;
                }
            return null;
        }
    }
}
