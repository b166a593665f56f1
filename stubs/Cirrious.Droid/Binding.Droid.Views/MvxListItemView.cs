// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Droid.Views.MvxListItemView: one list row, its template bound to the row's item.
using Android.Content;
using Android.Widget;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public class MvxListItemView : FrameLayout, IMvxBindingContextOwner
    {
        public MvxListItemView(Context context, int templateId, object source) : base(context)
        {
            BindingContext = new MvxBindingContext(source);
            MvxAndroidBindingContextHelpers.BindingInflate(this, context, templateId, this);
        }

        public IMvxBindingContext BindingContext { get; set; }
    }
}
