// Stand-in for MvvmCross.Droid.Support.V7.RecyclerView.MvxRecyclerAdapter (MvvmCross 6.x): rows from ItemsSource, each
// inflated from the template selector's layout and bound to its item; collection changes refresh the rows.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Views;
using MvvmCross.Droid.Support.V7.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;

namespace MvvmCross.Droid.Support.V7.RecyclerView
{
    public class MvxRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        private IEnumerable _itemsSource;

        public MvxRecyclerAdapter()
        {
        }

        public MvxRecyclerAdapter(IMvxAndroidBindingContext bindingContext)
        {
            BindingContext = bindingContext;
        }

        public IMvxAndroidBindingContext BindingContext { get; }

        public IMvxTemplateSelector ItemTemplateSelector { get; set; }

        public ICommand ItemClick { get; set; }

        public ICommand ItemLongClick { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (MvxItemsSource.Set(ref _itemsSource, value, OnCollectionChanged))
                    NotifyDataSetChanged();
            }
        }

        private int _redrawPosted;

        /// <summary>As a RecyclerView lays out on its next frame, changes made together are drawn once, after them.</summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Unlike MvvmCross, whose adapter turns each collection change into item-range insert,
            // remove, move or change notifications, this stub ignores the change kind and posts
            // one full NotifyDataSetChanged; the flag lets every change that arrives before that
            // post runs share it.
            if (System.Threading.Interlocked.Exchange(ref _redrawPosted, 1) == 0)
                global::Android.Runtime.ActivityThread.Post(() => { _redrawPosted = 0; NotifyDataSetChanged(); });
        }

        public override int ItemCount => _itemsSource?.Cast<object>().Count() ?? 0;

        public virtual object GetItem(int viewPosition) => _itemsSource?.Cast<object>().ElementAtOrDefault(viewPosition);

        public override int GetItemViewType(int position) => ItemTemplateSelector?.GetItemViewType(GetItem(position)) ?? 0;

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = new MvxAndroidBindingContext(parent.Context, parent.Context as IMvxLayoutInflaterHolder);
            var layoutId = ItemTemplateSelector?.GetItemLayoutId(viewType) ?? 0;
            var view = layoutId != 0 ? context.BindingInflate(layoutId, parent, false) : new Android.Views.View(parent.Context);
            var holder = new MvxRecyclerViewHolder(view, context);
            view.Click += (s, e) => Execute(ItemClick, holder.DataContext);
            view.LongClick += (s, e) =>
            {
                e.Handled = ItemLongClick != null;
                Execute(ItemLongClick, holder.DataContext);
            };
            return holder;
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            ((MvxRecyclerViewHolder)holder).DataContext = GetItem(position);
        }

        private static void Execute(ICommand command, object item)
        {
            if (command != null && command.CanExecute(item))
                command.Execute(item);
        }
    }
}
