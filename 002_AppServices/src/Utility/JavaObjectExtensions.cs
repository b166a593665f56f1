namespace AppServices.Utility
{
    /// <summary>
    /// Wraps .NET objects as Java objects (for FilterResults.Values) and back.
    /// </summary>
    public static class JavaObjectExtensions
    {
        public static Java.Lang.Object ToJavaObject<T>(this T value)
        {
            return Java.Lang.Object.FromObject(value);
        }

        public static T ToNetObject<T>(this Java.Lang.Object value)
        {
            return value == null ? default(T) : (T)value.ToObject();
        }
    }
}
