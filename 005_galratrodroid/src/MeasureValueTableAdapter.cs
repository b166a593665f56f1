/*
 * Fills a ListView with mixed measurement rows (blood pressure, blood sugar and pulse) from one
 * list. GetItemViewType sorts each item by its exact runtime type, and GetView calls the matching
 * row builder. Each builder inflates its row layout once and keeps the child views in a holder
 * stored on the row's Tag, for reuse. It then writes the time, the formatted value coloured by
 * AppCore, and a diary icon that opens DiaryNewEditActivity through DiaryButtonClickListener. Rows
 * alternate between two background colours by position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using galratro.domain;
using Android.Widget;
using galratro.application;
using Android.Graphics;

namespace galratro.droid
{
	public class MeasureValueTableAdapter<T>: BaseAdapter<T>
	{
		/// <summary>
		/// View type ids returned by GetItemViewType. They must stay below ViewTypeCount.
		/// </summary>
		public const int BLOOD_PRESSURE_TYPE = 0;
		public const int BLOOD_SUGAR_TYPE = 1;
		public const int PULSE_TYPE = 2;
		/// <summary>
		/// Format string passed to AppCore.format for every value shown.
		/// </summary>
		private const string VALUE_FROMAT = "0";

		private IList<T> _datas;

		private Activity _context;

		private AppCore _core;

		private User _owner;

		/// <summary>
		/// Keeps a reference to the caller's list, so Count and the indexer read it as it is now.
		/// The owner goes on to the blood sugar colour and to the diary listeners.
		/// </summary>
		public MeasureValueTableAdapter(Activity context, IList<T> datas, AppCore core, User owner){
			_datas = datas;
			_context = context;
			_core = core;
			_owner = owner;
		}

		public override int Count
		{ 
			get{ 
				return _datas.Count;
			}
		}

		/// <summary>
		/// Must cover the view types GetItemViewType can return (0, 1 and 2), so the list reuses
		/// rows only within one type.
		/// </summary>
		public override int ViewTypeCount
		{ 
			get{ 
				return 3;
			}
		}

		public override T this[int position]
		{ 
			get{ 
				return _datas[position];
			}
		}

		/// <summary>
		/// Matches the exact runtime type, so a subclass of one of the three types does not match
		/// and falls through to the base result.
		/// </summary>
		public override int GetItemViewType (int position)
		{
			var item = this[position];
			if (item.GetType () == typeof(BloodPressure)) {
				return BLOOD_PRESSURE_TYPE;
			} else if (item.GetType () == typeof(BloodSugar)) {
				return BLOOD_SUGAR_TYPE;
			} else if (item.GetType () == typeof(galratro.domain.Pulse)) {
				return PULSE_TYPE;
			}

			return base.GetItemViewType (position);
		}

		/// <summary>
		/// Returns the position boxed as a Java object, not the item. Callers that want the
		/// measurement use the typed indexer.
		/// </summary>
		public override Java.Lang.Object GetItem (int position)
		{
			return position;
		}

		public override long GetItemId (int position)
		{
			return position;
		}

		/// <summary>
		/// Keeps a blood pressure row's views on its Tag, so reused rows skip FindViewById.
		/// </summary>
		private class BpHolder: Java.Lang.Object
		{
			public TextView txtTime{ get; set; }

			public TextView  txtSys{ get; set; }

			public TextView txtDia{ get; set; }

			public ImageButton imgDiary{ get; set; }
		}

		/// <summary>
		/// Holds one text view per blood sugar time slot. Each row fills only the slot of its own
		/// measurement.
		/// </summary>
		private class BgHolder:Java.Lang.Object
		{
			public TextView txtTime{ get; set; }

			public TextView txtBeforeBreakfast{ get; set; }

			public TextView txtAfterBreakfast{ get; set; }

			public TextView txtBeforeLaunch{ get; set; }

			public TextView txtAfterLaunch{ get; set; }

			public TextView txtBeforeDinner{ get; set; }

			public TextView txtAfterDinner{ get; set; }

			public TextView txtHS{ get; set; }

			public TextView txtOther{ get; set; }

			public ImageButton imgDiary{ get; set; }
		}

		private class PulseHolder:Java.Lang.Object
		{
			public TextView txtTime{ get; set; }

			public TextView txtPulse{ get; set; }

			public ImageButton imgDiary{ get; set; }
		}

		public override View GetView (int position, View convertView, ViewGroup parent)
		{
			var item = this [position];
			switch(GetItemViewType(position)){
			case BLOOD_PRESSURE_TYPE:
				convertView = getBpView (item as BloodPressure, convertView, parent);
				break;
			case BLOOD_SUGAR_TYPE:
				convertView = getBgView (item as BloodSugar, convertView, parent);
				break;
			case PULSE_TYPE:
				convertView = getPulseView (item as Pulse, convertView, parent);
				break;
			}

			// Even positions get the light colour and odd ones the gray, so rows 0, 1 and 2 become
			// light, gray and light.
			convertView.SetBackgroundColor (new Android.Graphics.Color (Android.Support.V4.Content.ContextCompat.GetColor (_context, position % 2 == 0 ? Resource.Color.line_color_light : Resource.Color.line_color_gray)));
			return convertView;
		}

		private View getBpView(BloodPressure item, View  convertView, ViewGroup parent){
			BpHolder holder = null;
			if (convertView == null) {
				holder = new BpHolder ();
				convertView = _context.LayoutInflater.Inflate (Resource.Layout.list_row_bp, parent, false);

				holder.txtTime = convertView.FindViewById<TextView> (Resource.Id.list_row_time);
				holder.txtSys = convertView.FindViewById<TextView> (Resource.Id.list_row_bp_sys);
				holder.txtDia = convertView.FindViewById<TextView> (Resource.Id.list_row_bp_dia);
				holder.imgDiary = convertView.FindViewById<ImageButton> (Resource.Id.list_row_diray);
				convertView.Tag = holder;
			} else {
				// The list hands back only rows of the same view type, so the Tag holds a BpHolder
				// here.
				holder = convertView.Tag as BpHolder;
			}
				
			holder.txtTime.Text = item.local_date_time.ToString ("MM/dd HH:mm");

			setTextView (new TextView[] { holder.txtSys, holder.txtDia }, item);
			// With no diary id, the icon is set to resource 0 and the click listener is removed,
			// so a reused row does not keep the previous item's diary link.
			holder.imgDiary.SetImageResource (string.IsNullOrEmpty (item.diary_id) ? 0 : Resource.Drawable.diray);
			if (!string.IsNullOrEmpty (item.diary_id)) {
				holder.imgDiary.SetOnClickListener (new DiaryButtonClickListener (_context, item,_owner));
			} else {
				holder.imgDiary.SetOnClickListener (null);
			}
			return convertView;
		}

		private View getBgView(BloodSugar item, View  convertView, ViewGroup parent){
			BgHolder holder = null;
			if (convertView == null) {
				holder = new BgHolder ();
				convertView = _context.LayoutInflater.Inflate (Resource.Layout.list_row_bg, parent, false);

				holder.txtTime = convertView.FindViewById<TextView> (Resource.Id.list_row_time);
				holder.txtBeforeBreakfast = convertView.FindViewById<TextView> (Resource.Id.list_row_bg_b_b);
				holder.txtAfterBreakfast = convertView.FindViewById<TextView> (Resource.Id.list_row_bg_a_b);
				holder.txtBeforeLaunch = convertView.FindViewById<TextView> (Resource.Id.list_row_bg_b_l);
				holder.txtAfterLaunch = convertView.FindViewById<TextView> (Resource.Id.list_row_bg_a_l);
				holder.txtBeforeDinner = convertView.FindViewById<TextView> (Resource.Id.list_row_bg_b_d);
				holder.txtAfterDinner = convertView.FindViewById<TextView> (Resource.Id.list_row_bg_a_d);
				holder.txtHS = convertView.FindViewById<TextView> (Resource.Id.list_row_bg_hs);
				holder.txtOther = convertView.FindViewById<TextView> (Resource.Id.list_row_bg_other);
				holder.imgDiary = convertView.FindViewById<ImageButton> (Resource.Id.list_row_diray);
				convertView.Tag = holder;
			} else {
				holder = convertView.Tag as BgHolder;
			}
				
			holder.txtTime.Text = item.local_date_time.ToString ("MM/dd HH:mm");
			setTextView (holder, item);
			holder.imgDiary.SetImageResource (string.IsNullOrEmpty (item.diary_id) ? 0 : Resource.Drawable.diray);
			if (!string.IsNullOrEmpty (item.diary_id)) {
				holder.imgDiary.SetOnClickListener (new DiaryButtonClickListener (_context, item,_owner));
			} else {
				holder.imgDiary.SetOnClickListener (null);
			}
			return convertView;
		}

		private View getPulseView(Pulse item, View  convertView, ViewGroup parent){
			PulseHolder holder = null;
			if (convertView == null) {
				holder = new PulseHolder ();
				convertView = _context.LayoutInflater.Inflate (Resource.Layout.list_row_pulse, parent, false);

				holder.txtTime = convertView.FindViewById<TextView> (Resource.Id.list_row_time);
				holder.txtPulse = convertView.FindViewById<TextView> (Resource.Id.list_row_pulse);
				holder.imgDiary = convertView.FindViewById<ImageButton> (Resource.Id.list_row_diray);
				convertView.Tag = holder;
			} else {
				holder = convertView.Tag as PulseHolder;
			}

			holder.txtTime.Text = item.local_date_time.ToString ("MM/dd HH:mm");
			// The pulse text colour is the colour string AppCore returns for this measurement,
			// parsed by Color.ParseColor.
			holder.txtPulse.Text = AppCore.format (item.pulse,VALUE_FROMAT);
			holder.txtPulse.SetTextColor(Color.ParseColor(_core.color (item)));
			holder.imgDiary.SetImageResource (string.IsNullOrEmpty (item.diary_id) ? 0 : Resource.Drawable.diray);
			if (!string.IsNullOrEmpty (item.diary_id)) {
				holder.imgDiary.SetOnClickListener (new DiaryButtonClickListener (_context, item,_owner));
			} else {
				holder.imgDiary.SetOnClickListener (null);
			}
			return convertView;
		}

		/// <summary>
		/// Expects txt[0] for systolic and txt[1] for diastolic, and each gets its own colour from
		/// AppCore.
		/// </summary>
		private void setTextView(TextView[] txt,BloodPressure item){
			txt [0].Text = AppCore.format (item.sys, VALUE_FROMAT);
			txt [0].SetTextColor (Color.ParseColor (_core.colorSYS (item)));
			txt [1].Text = AppCore.format (item.dia, VALUE_FROMAT);
			txt [1].SetTextColor (Color.ParseColor (_core.colorDIA (item)));
		}

		private void setTextView(BgHolder holder,BloodSugar item){
			var value = AppCore.format (item.bg, VALUE_FROMAT);
			var holders = new TextView[]{holder.txtBeforeBreakfast,holder.txtAfterBreakfast,holder.txtBeforeLaunch,holder.txtAfterLaunch,holder.txtBeforeDinner,holder.txtAfterDinner,holder.txtHS,holder.txtOther};
			TextView item2;
            // Picks the column for the measurement's timeSlot. PRN, AC0 and any other value,
            // including null, go to the other column.
            switch (item.timeSlot)
            {
                case "AC_B":
                    item2 = holder.txtBeforeBreakfast;
                    break;
                case "PC_B":
                    item2 = holder.txtAfterBreakfast;
                    break;
                case "AC_L":
                    item2 = holder.txtBeforeLaunch;
                    break;
                case "PC_L":
                    item2 = holder.txtAfterLaunch;
                    break;
                case "AC_D":
                    item2 = holder.txtBeforeDinner;
                    break;
                case "PC_D":
                    item2 = holder.txtAfterDinner;
                    break;
                case "HS":
                    item2 = holder.txtHS;
                    break;
                case "PRN":
                case "AC0":
                    item2 = holder.txtOther;
                    break;
                default:
                    item2 = holder.txtOther;
                    break;
            }
            // Every slot is rewritten, so a reused row shows the value in one column and blanks
            // the rest.
            foreach (var item3 in holders)
				item3.Text = item3 == item2 ? value : string.Empty;

			item2.Text = value;
			// The blood sugar colour also depends on the owner, unlike the pressure and pulse
			// colours.
			item2.SetTextColor(Color.ParseColor(_core.color (item,_owner)));
		}

		private BloodSugarCondition checkCondition(BloodSugar value){
			return _core.check (value, _core.CurrentUser);
		}

		/// <summary>
		/// Wraps an action and a measurement, and calls the action with that measurement on click.
		/// </summary>
		private class ListViewItemClickListener: Java.Lang.Object,View.IOnClickListener{
			private Action<MeasureValue> hanlder;
			private MeasureValue value;

			public ListViewItemClickListener(Action<MeasureValue> hanlder,MeasureValue value){
				this.hanlder = hanlder;
				this.value = value;
			}

			public void OnClick (View v)
			{
				hanlder (value);
			}
		}

		/// <summary>
		/// Opens the diary editor for the diary entry linked to a measurement.
		/// </summary>
		public class DiaryButtonClickListener: Java.Lang.Object,View.IOnClickListener
		{
			private Activity context;
			private MeasureValue value;
			private User user;

			public DiaryButtonClickListener(Activity context,MeasureValue value, User _user){
				this.context = context;
				this.value = value;
				user = _user;
			}

			public void OnClick (View v)
			{
				// Clicks do nothing unless the user passed in is the current user, so only the
				// current user's own rows open the editor.
				if (user != ApplicationCore.instance.CurrentUser) {
					return;
				}
				var intent = new Android.Content.Intent (context, typeof(DiaryNewEditActivity));
				// The editor gets the measurement guid under "json" and the owner's hid. For the
				// three known types it also gets the diary id and a type name.
				intent.PutExtra ("json",value.guid);
				intent.PutExtra("hid",user.Hid);
				if (value is BloodPressure) {
					var item = value as BloodPressure;
					intent.PutExtra ("diaryId",item.diary_id);
					intent.PutExtra ("type","BLOOD_PRESSURE");
				}
				if (value is BloodSugar) {
					var item = value as BloodSugar;
					intent.PutExtra ("diaryId",item.diary_id);
					intent.PutExtra ("type","BLOOD_SUGAR");
				}
				if (value is Pulse) {
					var item = value as Pulse;
					intent.PutExtra ("diaryId",item.diary_id);
					intent.PutExtra ("type","PULSE");
				}

				context.StartActivity (intent);
			}
		}
	}
}
