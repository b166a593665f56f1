// Stand-in for MvvmCross.Platforms.Android.Binding.BindingContext.MvxAndroidBindingContext (MvvmCross 6.x): inflates a
// layout and binds each view's MvxBind attribute ("Target Source, Converter=...; ...") to this context's DataContext.
using Android.Content;
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        private readonly Context _droidContext;
        private readonly IMvxLayoutInflaterHolder _layoutInflaterHolder;

        public MvxAndroidBindingContext(Context droidContext, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null)
            : base(source)
        {
            _droidContext = droidContext;
            _layoutInflaterHolder = layoutInflaterHolder;
        }

        public LayoutInflater LayoutInflater => _layoutInflaterHolder?.LayoutInflater ?? LayoutInflater.From(_droidContext);

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup) => BindingInflate(resourceId, viewGroup, viewGroup != null);

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            // Unlike MvvmCross, which inflates through the layout inflater holder's inflater, this
            // stub uses the Android context's inflater whenever a context was given and turns to
            // the holder only when the context is null.
            var inflater = _droidContext != null ? LayoutInflater.From(_droidContext) : LayoutInflater;
            return MvxLayoutBinder.Inflate(this, inflater, resourceId, viewGroup, attachToRoot);
        }
    }
}
