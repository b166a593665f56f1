// Stand-in for MvvmCross.Platforms.Android.Binding.Views.MvxAdapter (MvvmCross 6.x): rows of a list view from ItemsSource,
// each inflated from the item template and bound to its item; collection changes refresh the list.
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public class MvxAdapter : BaseAdapter
    {
        private readonly Context _context;
        private IEnumerable _itemsSource;

        public MvxAdapter(Context context)
        {
            _context = context;
        }

        public int ItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (MvxItemsSource.Set(ref _itemsSource, value, OnCollectionChanged))
                    NotifyDataSetChanged();
            }
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) =>
            global::Android.Runtime.ActivityThread.RunOnUi(NotifyDataSetChanged);

        public override int Count => _itemsSource?.Cast<object>().Count() ?? 0;

        public virtual object GetRawItem(int position) => _itemsSource?.Cast<object>().ElementAtOrDefault(position);

        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromObject(GetRawItem(position));

        public override long GetItemId(int position) => position;

        /// <summary>
        /// Unlike MvvmCross, which reuses a matching convertView and only rebinds its item, this
        /// stub ignores convertView and inflates and binds a new row on every call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = GetRawItem(position);
            if (ItemTemplateId == 0)
                return new TextView(_context) { Text = item?.ToString() };
            var holder = _context as IMvxLayoutInflaterHolder;
            var bindingContext = new MvxAndroidBindingContext(_context, holder, item);
            return bindingContext.BindingInflate(ItemTemplateId, parent, false);
        }
    }
}
