using Android.App;
using Android.Views;
using Android.Widget;

namespace Torlalor.Mobile.Droid.Activities
{
    /// <summary>
    /// Shows the adapter models as rows with an image and a caption.
    /// </summary>
    internal class AdapterModelListAdapter : BaseAdapter<AdapterModelListItem>
    {
        private readonly Activity context;
        private readonly AdapterModelListItem[] items;

        public AdapterModelListAdapter(Activity context, AdapterModelListItem[] items)
        {
            this.context = context;
            this.items = items;
        }

        public override AdapterModelListItem this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Length; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.adapter_model_list_item, null);
            AdapterModelListItem item = items[position];

            view.FindViewById<TextView>(Resource.Id.adapter_model_text).Text = item.Text;
            if (item.ImageResourceId != -1)
            {
                view.FindViewById<ImageView>(Resource.Id.adapter_model_image).SetImageResource(item.ImageResourceId);
            }

            return view;
        }
    }
}
