// Stand-in for MvvmCross.Binding.Extensions.MvxEnumerableExtensions (MvvmCross 6.x): helpers on non-generic
// IEnumerable (the ItemsSource of list views).
using System.Collections;

namespace MvvmCross.Binding.Extensions
{
    public static class MvxEnumerableExtensions
    {
        public static int Count(this IEnumerable enumerable)
        {
            if (enumerable == null)
                return 0;

            if (enumerable is ICollection collection)
                return collection.Count;

            var count = 0;
            var enumerator = enumerable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                count++;
            }

            return count;
        }
    }
}
