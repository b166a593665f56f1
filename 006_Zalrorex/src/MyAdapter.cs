using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;

namespace Zalrorex
{
    /// <summary>
    /// Data table rows for two-channel loggers: position, time, channel 0 and channel 1.
    /// </summary>
    public class MyAdapter : BaseAdapter<DataMaxi>
    {
        private Activity context;
        private List<DataMaxi> items;

        public MyAdapter(Activity context, List<DataMaxi> items)
        {
            this.context = context;
            this.items = items;
        }

        public override DataMaxi this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView ?? context.LayoutInflater.Inflate(Resource.Layout.data_row4, null);
            DataMaxi item = items[position];
            view.FindViewById<TextView>(Resource.Id.tvIndex).Text = item.index;
            view.FindViewById<TextView>(Resource.Id.tvTime).Text = item.time;
            view.FindViewById<TextView>(Resource.Id.tvNtcTemp).Text = item.ntcTemp;
            view.FindViewById<TextView>(Resource.Id.tvRtdTemp).Text = item.rtdTemp;
            return view;
        }
    }
}
