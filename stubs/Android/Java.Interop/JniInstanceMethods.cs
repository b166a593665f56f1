// Stand-in for Java.Interop.JniPeerMembers.JniInstanceMethods: without a Java VM the object's Java side is a
// property bag per peer handle; "setX.(..)V" stores its argument under X, "getX.()…"/"isX.()…" reads it back.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Java.Interop
{
    public sealed class JniInstanceMethods
    {
        static readonly ConcurrentDictionary<IntPtr, Dictionary<string, object>> fields = new ConcurrentDictionary<IntPtr, Dictionary<string, object>>();

        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        public unsafe JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
        {
            return new JniObjectReference(Android.Runtime.JNIEnv.Register(new Dictionary<string, object>()));
        }

        /// <summary>
        /// Does nothing here; the real method runs the Java constructor with these parameters.
        /// </summary>
        public unsafe void FinishCreateInstance(string constructorSignature, Android.Runtime.IJavaObject self, JniArgumentValue* parameters) { }

        /// <summary>The Java-side property bag of a peer (what the Java object holds).</summary>
        public static IDictionary<string, object> FieldsOf(Android.Runtime.IJavaObject self)
        {
            return fields.GetOrAdd(self.Handle, _ => new Dictionary<string, object>());
        }

        static string PropertyOf(string encodedMember, out bool setter)
        {
            var name = encodedMember.Split('.')[0];
            setter = name.StartsWith("set", StringComparison.Ordinal);
            if (name.StartsWith("get", StringComparison.Ordinal) || setter) return name.Substring(3);
            if (name.StartsWith("is", StringComparison.Ordinal)) return name.Substring(2);
            return name;
        }

        static T Read<T>(string encodedMember, Android.Runtime.IJavaObject self)
        {
            var name = PropertyOf(encodedMember, out _);
            lock (fields)
                return FieldsOf(self).TryGetValue(name, out var v) && v != null ? (T)Convert.ChangeType(v, typeof(T)) : default(T);
        }

        /// <summary>
        /// Any member not backed by a stored setter value gives the type's default (0), whereas the
        /// real call runs the Java method.
        /// </summary>
        public unsafe int InvokeVirtualInt32Method(string encodedMember, Android.Runtime.IJavaObject self, JniArgumentValue* parameters) => Read<int>(encodedMember, self);
        public unsafe long InvokeVirtualInt64Method(string encodedMember, Android.Runtime.IJavaObject self, JniArgumentValue* parameters) => Read<long>(encodedMember, self);
        public unsafe float InvokeVirtualSingleMethod(string encodedMember, Android.Runtime.IJavaObject self, JniArgumentValue* parameters) => Read<float>(encodedMember, self);

        public unsafe JniObjectReference InvokeVirtualObjectMethod(string encodedMember, Android.Runtime.IJavaObject self, JniArgumentValue* parameters)
        {
            var name = PropertyOf(encodedMember, out _);
            object v;
            lock (fields)
                FieldsOf(self).TryGetValue(name, out v);
            return new JniObjectReference(v == null ? IntPtr.Zero : Android.Runtime.JNIEnv.Register(v));
        }

        /// <summary>
        /// Only a setX call with arguments has an effect; any other void method is ignored.
        /// </summary>
        public unsafe void InvokeVirtualVoidMethod(string encodedMember, Android.Runtime.IJavaObject self, JniArgumentValue* parameters)
        {
            var name = PropertyOf(encodedMember, out var setter);
            if (setter && parameters != null)
                lock (fields)
                    FieldsOf(self)[name] = parameters[0].Value;
        }
    }
}
