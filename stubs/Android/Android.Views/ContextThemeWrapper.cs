// Stand-in for android.view.ContextThemeWrapper.
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Context baseContext, int themeResId) : base(baseContext) { ThemeResId = themeResId; }
        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public int ThemeResId { get; private set; }
        /// <summary>
        /// Only stores the id; unlike Android, no theme is applied.
        /// </summary>
        public virtual void SetTheme(int resid) => ThemeResId = resid;
    }
}
