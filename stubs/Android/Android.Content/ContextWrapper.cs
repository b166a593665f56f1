// Stand-in for android.content.ContextWrapper.
using System;
using Android.Runtime;

namespace Android.Content
{
    /// <summary>
    /// Reattaching replaces the base; Android throws instead.
    /// </summary>
    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Context BaseContext { get; protected set; }
        protected virtual void AttachBaseContext(Context @base) { BaseContext = @base; }
    }
}
