// Stand-in for android.widget.Filterable.
namespace Android.Widget
{
    public interface IFilterable : Android.Runtime.IJavaObject
    {
        Filter Filter { get; }
    }
}
