// Stand-in for Java.Lang.Object (Xamarin's base of every Java peer): no Java VM; boxes .NET values.
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject, IDisposable
    {
        static long nextHandle = 1;

        public Object() { Handle = new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle)); }
        /// <summary>
        /// The given handle is ignored and a fresh counter value is taken; Xamarin adopts the
        /// handle passed in.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer) : this() { }

        public IntPtr Handle { get; protected set; }
        public virtual bool IsDisposed { get; private set; }

        /// <summary>
        /// Handle keeps its value after Dispose; in Xamarin it becomes IntPtr.Zero.
        /// </summary>
        public void Dispose() { Dispose(true); IsDisposed = true; }
        protected virtual void Dispose(bool disposing) { }

        public virtual Class Class => new Class(GetType());

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            // Always null here; Xamarin returns the managed peer for the handle, creating it when
            // needed.
            return null;
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        // binding members (generated Java bindings override these; no Java VM here)
        public virtual Java.Interop.JniPeerMembers JniPeerMembers => null;
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;
        protected virtual Type ThresholdType => GetType();
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { Handle = value; }

        /// <summary>Creates a managed peer the way Android does: the default constructor, else the (IntPtr, JniHandleOwnership) one.</summary>
        public static object CreateInstance(Type type)
        {
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
            if (ctor != null) return ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer });
            throw new MissingMethodException(type.FullName + " has no default or (IntPtr, JniHandleOwnership) constructor");
        }

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(double value) => new Double(value);
        public static implicit operator Object(float value) => new Float(value);
        public static implicit operator Object(string[] value) => value == null ? null : new Android.Runtime.JavaArray<string>(value);

        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator bool(Object value) => ((Boolean)value).BooleanValue();
        public static explicit operator int(Object value) => System.Convert.ToInt32(((IBoxed)value).Value);
        public static explicit operator long(Object value) => System.Convert.ToInt64(((IBoxed)value).Value);
        public static explicit operator double(Object value) => System.Convert.ToDouble(((IBoxed)value).Value);
        public static explicit operator float(Object value) => System.Convert.ToSingle(((IBoxed)value).Value);
        public static explicit operator string[](Object value) => (value as Android.Runtime.JavaArray<string>)?.Items;

        /// <summary>Wraps any .NET object as a Java object (what JavaObjectExtensions/JavaHolder patterns do).</summary>
        public static Object FromObject(object value)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return o;
                case string s: return new String(s);
                case bool b: return new Boolean(b);
                case int i: return new Integer(i);
                case long l: return new Long(l);
                case double d: return new Double(d);
                case float f: return new Float(f);
                default: return new Android.Runtime.JavaObjectWrapper(value);
            }
        }

        public virtual object ToObject() => this is IBoxed b ? b.Value : this;

        /// <summary>A .NET array as a Java array object (JavaArray); ToArray gives it back.</summary>
        public static Object FromArray<T>(T[] value) => value == null ? null : new Android.Runtime.JavaArray<T>(value);
        public T[] ToArray<T>() => (this as Android.Runtime.JavaArray<T>)?.Items ?? throw new InvalidCastException(GetType().Name + " is no array of " + typeof(T).Name);
    }

    /// <summary>A Java object that carries a .NET value (String, Integer, …).</summary>
    public interface IBoxed
    {
        object Value { get; }
    }
}
