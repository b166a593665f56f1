/*
 * Backs a list of measure values: GetView inflates the given item layout only when no recycled row
 * is offered, then hands the row, the value and its position to the caller's ItemViewBinding to
 * fill. DiaryButtonClickListener opens the diary editor for a value, passing the owner's hid, the
 * value as JSON, its diary id and a type tag.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.App;
using galratro.domain;
using Android.Support.V4.App;
using galratro.application;
using Android.Runtime;
using Newtonsoft.Json;

namespace galratro.droid
{
	public class MeasureValueListAdapter<T> : BaseAdapter<T>
	{
		Activity context;
		IList<T> values;
		int itemLayout;
		ItemViewBinding binder;
		public MeasureValueListAdapter(Activity context, IList<T> values, int itemLayout, ItemViewBinding binder) : base()
		{
			this.context = context;
			this.values = values;
			this.itemLayout = itemLayout;
			this.binder = binder;

		}

		/// <summary>
		/// Called for every row shown, recycled or new, so it must set every field the row
		/// displays.
		/// </summary>
		public delegate void ItemViewBinding(View view, Object value, int position);



		public class DiaryButtonClickListener : Java.Lang.Object, View.IOnClickListener
		{

			Activity context;
			MeasureValue value;
			string hid;
			public DiaryButtonClickListener(Activity context, MeasureValue value, string hid)
			{
				this.context = context;
				this.value = value;
				this.hid = hid;
			}
			/// <summary>
			/// Blood pressure, blood sugar and pulse values each add JSON, a diary id and a type
			/// tag; any other MeasureValue starts the editor with only the hid.
			/// </summary>
			public void OnClick(View v)
			{
				var i = new Intent(context, typeof(DiaryNewEditActivity));
				i.PutExtra("hid", hid);
				if (value is BloodPressure)
				{
					var tv = value as BloodPressure;
					i.PutExtra("json", JsonConvert.SerializeObject(tv));
					i.PutExtra("diaryId", tv.diary_id);
					i.PutExtra("type", "BLOOD_PRESSURE");
				}
				if (value is BloodSugar)
				{
					var tv = value as BloodSugar;
					i.PutExtra("json", JsonConvert.SerializeObject(tv));
					i.PutExtra("diaryId", tv.diary_id);
					i.PutExtra("type", "BLOOD_SUGAR");
				}
				if (value is Pulse)
				{
					var tv = value as Pulse;
					i.PutExtra("json", JsonConvert.SerializeObject(tv));
					i.PutExtra("diaryId", tv.diary_id);
					i.PutExtra("type", "PULSE");
				}

				context.StartActivity(i);
			}
		}


		public override T this[int position]
		{
			get { return values[position]; }
		}

		public override int Count
		{
			get
			{
				return values.Count;
			}
		}

		public override long GetItemId(int position)
		{
			// The row id is its position, so ids are not stable when the list changes.
			return position;
		}

		public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
		{

			var v = values[position];
			// A recycled row keeps its old contents until the binder overwrites them.
			if (convertView == null)
			{
				convertView = context.LayoutInflater.Inflate(itemLayout, parent,  false);
			}
			binder(convertView, v, position);
			return convertView;
		}
	}
}
