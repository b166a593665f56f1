// Stand-in for MvvmCross.Platforms.Android.Binding.Views.MvxListView (MvvmCross 6.x): a ListView whose rows come from
// ItemsSource through MvxItemTemplate; ItemClick/ItemLongClick run commands with the row's item.
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs) : this(context, attrs, new MvxAdapter(context))
        {
        }

        public MvxListView(Context context, IAttributeSet attrs, MvxAdapter adapter) : base(context, attrs)
        {
            adapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(attrs);
            Adapter = adapter;
            base.ItemClick += OnItemClick;
            base.ItemLongClick += OnItemLongClick;
        }

        public new MvxAdapter Adapter
        {
            get => base.Adapter as MvxAdapter;
            // This stub only swaps the adapter, while the MvvmCross setter also copies the old
            // adapter's ItemsSource and ItemTemplateId onto the new one.
            set => base.Adapter = value;
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateId ?? 0;
            set => Adapter.ItemTemplateId = value;
        }

        public new ICommand ItemClick { get; set; }

        public new ICommand ItemLongClick { get; set; }

        private void OnItemClick(object sender, ItemClickEventArgs e) => Execute(ItemClick, e.Position);

        private void OnItemLongClick(object sender, ItemLongClickEventArgs e)
        {
            e.Handled = ItemLongClick != null;
            Execute(ItemLongClick, e.Position);
        }

        private void Execute(ICommand command, int position)
        {
            var item = Adapter?.GetRawItem(position);
            if (command != null && command.CanExecute(item))
                command.Execute(item);
        }
    }
}
