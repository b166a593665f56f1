/*
 * Supplies list rows for Bluetooth devices. Each BLEDevice pairs a domain Device with a connection
 * flag. The adapter reuses or inflates the row layout it was given, then hands the row and its
 * item to the caller's binder delegate to fill in.
 */
using System.Collections.Generic;
using System.Linq;


using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using galratro.domain;

namespace galratro.droid
{
	public class BLEDevice
	{
		public Device Instance {
			get;
			set;
		}


		public bool IsConnected;
	}

	public class BLEDeviceListAdapter : BaseAdapter<BLEDevice>
	{
		private Activity context;
		private IList<BLEDevice> devices;
		private ItemViewBinding binder;

		private int layout;

		/// <summary>
		/// Called once per GetView with the row view and its item; all row content comes from this
		/// callback.
		/// </summary>
		public delegate void ItemViewBinding(View view, BLEDevice value);

		public BLEDeviceListAdapter(Activity context, IList<BLEDevice> devices, int layout, ItemViewBinding binder)
		{
			this.context = context;
			this.devices = devices;
			this.layout = layout;
			this.binder = binder;
		}

		public bool HasHeader { get; set; } = false;

		//get count of items from the list
		public override int Count
		{
			get { return devices.Count; }
		}

		//get item object at certain position
		public override BLEDevice this[int position]
		{
			get { return devices[position]; }
		}

		//get id of item
		public override long GetItemId(int position)
		{
			return position;
		}

		override public Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
		{
			// Recycled rows skip inflation. Passing parent with false gives the row its layout
			// params without attaching it a second time.
			if (convertView == null)
			{
				convertView = context.LayoutInflater.Inflate(layout, parent, false);
			}
			//获取某listView中元素
			var item = devices[position];
			//将获取的元素与其他UI进行绑定并返回
			binder(convertView, item);
			return convertView;
		}

		public override bool IsEmpty
		{
			get { return false; }
		}
	}
}
