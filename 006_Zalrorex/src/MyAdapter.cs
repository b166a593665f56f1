/*
 * A ListView adapter that draws DataMaxi rows from a list it holds by reference. Each row shows
 * index, time and ntcTemp, and rtdTemp too when there are two channels. The channel count picks
 * the row layout and decides whether the fourth field is filled. MyAdapter2 is the same adapter
 * fixed to one channel.
 */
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
        /// <summary>
        /// Set only through the constructors; the public ones pass 2 (MyAdapter) or 1 (MyAdapter2).
        /// </summary>
        private int channels;

        public MyAdapter(Activity context, List<DataMaxi> items) : this(context, items, 2)
        {
        }

        protected MyAdapter(Activity context, List<DataMaxi> items, int channels)
        {
            this.context = context;
            this.items = items;
            this.channels = channels;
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
            // A recycled convertView is reused as it is. This works because all of one adapter's
            // rows share the layout chosen by its fixed channel count.
            View view = convertView ?? context.LayoutInflater.Inflate(channels == 1 ? Resource.Layout.data_row3 : Resource.Layout.data_row4, null);
            DataMaxi item = items[position];
            view.FindViewById<TextView>(Resource.Id.tvIndex).Text = item.index;
            view.FindViewById<TextView>(Resource.Id.tvTime).Text = item.time;
            view.FindViewById<TextView>(Resource.Id.tvNtcTemp).Text = item.ntcTemp;
            // One-channel rows leave this field out.
            if (channels == 2)
                view.FindViewById<TextView>(Resource.Id.tvRtdTemp).Text = item.rtdTemp;
            return view;
        }
    }

    /// <summary>
    /// Data table rows for one-channel loggers: position, time and channel 0.
    /// </summary>
    public class MyAdapter2 : MyAdapter
    {
        public MyAdapter2(Activity context, List<DataMaxi> items) : base(context, items, 1)
        {
        }
    }
}
