using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using galratro.application;

namespace galratro.droid
{
	/// <summary>
	/// Rows of the equipment list: a usage header row (title and how many may be chosen) or a
	/// device row (name and description, checked when the device is bound).
	/// </summary>
	public class EquipmentListAdapter : BaseAdapter<EquipmentItem>
	{
		readonly Activity _context;
		readonly EquipmentViewModel _model;
		readonly IList<EquipmentItem> _items;

		public EquipmentListAdapter (Activity context, EquipmentViewModel model, IList<EquipmentItem> items)
		{
			_context = context;
			_model = model;
			_items = items;
		}

		public override EquipmentItem this [int position] {
			get { return _items [position]; }
		}

		public override int Count {
			get { return _items.Count; }
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		public override bool IsEnabled (int position)
		{
			return _items [position].Equipment != null;
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var item = _items [position];
			if (item.Equipment == null) {
				var header = new TextView (_context);
				header.Text = item.UsageTitle + item.ChooseType;
				return header;
			}
			var row = new CheckedTextView (_context);
			row.Text = string.IsNullOrEmpty (item.Equipment.desc) ? item.Equipment.name : item.Equipment.name + " " + item.Equipment.desc;
			row.Checked = _model.hasDevice (item.Equipment);
			return row;
		}
	}
}
