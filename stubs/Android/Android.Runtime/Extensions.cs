// Stand-in for Xamarin's Android.Runtime.Extensions (JavaCast).
namespace Android.Runtime
{
    public static class Extensions
    {
        /// <summary>
        /// A type mismatch gives null here; Xamarin's JavaCast throws InvalidCastException.
        /// </summary>
        public static TResult JavaCast<TResult>(this object instance) where TResult : class, IJavaObject => instance as TResult;

        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return instance as TResult;
        }
    }
}
