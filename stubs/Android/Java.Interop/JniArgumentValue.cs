// Stand-in for Java.Interop.JniArgumentValue (one argument of a JNI call; keeps the value as given, unmanaged).
using System;

namespace Java.Interop
{
    public struct JniArgumentValue
    {
        readonly byte kind;   // 1 bool, 2 int, 3 long, 4 float, 5 double, 6 reference
        readonly long l;
        readonly double d;

        public JniArgumentValue(bool value) { kind = 1; l = value ? 1 : 0; d = 0; }
        public JniArgumentValue(int value) { kind = 2; l = value; d = 0; }
        public JniArgumentValue(long value) { kind = 3; l = value; d = 0; }
        public JniArgumentValue(float value) { kind = 4; l = 0; d = value; }
        public JniArgumentValue(double value) { kind = 5; l = 0; d = value; }
        public JniArgumentValue(IntPtr value) { kind = 6; l = value.ToInt64(); d = 0; }

        public object Value
        {
            get
            {
                switch (kind)
                {
                    case 1: return l != 0;
                    case 2: return (int)l;
                    case 3: return l;
                    case 4: return (float)d;
                    case 5: return d;
                    case 6: return Android.Runtime.JNIEnv.Resolve(new IntPtr(l));
                    default: return null;
                }
            }
        }
    }
}
