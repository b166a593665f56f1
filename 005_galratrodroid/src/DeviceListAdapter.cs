using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.App;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// Adapter over a read-only device list; each row is inflated from the given layout and filled
	/// by the caller's binder delegate.
	/// </summary>
	public class DeviceListAdapter : BaseAdapter<Device>
	{
		public delegate void ItemViewBinding(int position, View view, Device value);

		Activity context;
		IReadOnlyList<Device> devices;
		ItemViewBinding binder;
		int layout;
		
		public DeviceListAdapter(Activity context, IReadOnlyList<Device> devices, int layout, ItemViewBinding binder)
		{
			this.context = context;
			this.devices = devices;
			this.layout = layout;
			this.binder = binder;
		}

		public bool HasHeader
		{
			get;
			set;
		}

		public override int Count
		{
			get { return this.devices.Count; }
		}

		public override Device this[int position]
		{
			get { return devices[position]; }
		}

		public override long GetItemId(int position)
		{
			return position;
		}

		/// <summary>
		/// A row is inflated only when no recycled convertView is given; either way the binder runs,
		/// so a recycled row shows the device at its new position.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			if (null == convertView)
			{
				convertView = context.LayoutInflater.Inflate(layout, parent, false);
			}
			convertView.Tag = position;

			Device value = this.devices[position];
			binder(position, convertView, value);
			return convertView;
		}

		/// <summary>
		/// Always reports non-empty, so the list is never treated as empty even with zero devices.
		/// </summary>
		public override bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Swaps the source without notifying; callers must call NotifyDataSetChanged afterwards.
		/// </summary>
		internal void updateSource(List<Device> devicesList)
		{
			devices = devicesList;
		}
	}
}
