// Stand-in for MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerViewHolder (MvvmCross 6.x): a row bound to its item
// (DataContext); a tap on the row runs the adapter's ItemClick with the item.
using Android.Views;
using MvvmCross.Binding.BindingContext;

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public class MvxRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxBindingContext context) : base(itemView)
        {
            BindingContext = context;
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }
    }
}
