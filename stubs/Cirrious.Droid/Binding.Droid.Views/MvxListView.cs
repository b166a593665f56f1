// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.Droid.Views.MvxListView: a ListView with bindable ItemsSource and
// ItemClick (a command run with the clicked item); rows use the "MvxItemTemplate" layout.
using System.Collections;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Cirrious.MvvmCross.Binding.Droid.Views
{
    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var adapter = new MvxAdapter(context);
            adapter.ItemTemplateId = attrs == null ? 0 : attrs.GetAttributeResourceValue(null, "MvxItemTemplate", 0);
            Adapter = adapter;
            base.ItemClick += (sender, e) =>
            {
                var item = ((MvxAdapter)Adapter).GetRawItem(e.Position);
                var command = ItemClick;
                if (command != null && command.CanExecute(item))
                    command.Execute(item);
            };
        }

        public IEnumerable ItemsSource
        {
            get { return ((MvxAdapter)Adapter).ItemsSource; }
            set { ((MvxAdapter)Adapter).ItemsSource = value; }
        }

        public new ICommand ItemClick { get; set; }
    }
}
