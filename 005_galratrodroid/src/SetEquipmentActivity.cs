/*
 * Runs the device step of profile setup. It lists the available sport and measurement devices from
 * EquipmentViewModel under two headings, and tapping a device opens its binding screen through
 * DeviceBindingHelper. The model is refreshed on every resume, so returning from a binding screen
 * shows the new state. DeviceListUpdated rebuilds the item list that the adapter shares and
 * enables either Finish or Skip. Both footer buttons lead to SetProfileCompleteActivity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	[Activity(Label = "SetEquipmentActivity")]
	public class SetEquipmentActivity : ActivityBase
	{
		private EquipmentViewModel _model;
		private EquipmentListAdapter _adapter;
		/// <summary>
		/// The same list instance is handed to the adapter, so it is rebuilt in place rather than
		/// replaced.
		/// </summary>
		private IList<EquipmentItem> _items;
		private Button btnFinish;
		private Button btnSkip;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			_model = new EquipmentViewModel(ApplicationCore.instance);
			registViewModel(_model);
			_model.DeviceListUpdated += onDeviceListUpdated;

			_items = new List<EquipmentItem>();
			_adapter = new EquipmentListAdapter(this, _model, _items);
			initUI();
		}

		protected override void OnResume()
		{
			base.OnResume();
			// Runs on every resume, including the first one after OnCreate, which triggers the
			// initial list build.
			_model.refresh();
		}

		private void initUI()
		{
			SetContentView(Resource.Layout.activity_set_equipment);
			FindViewById<TextView>(Resource.Id.title).Text = ApplicationCore.instance.lang("setProfileStep3");
			FindViewById<TextView>(Resource.Id.txtTips).Text = ApplicationCore.instance.lang("SET_EQUIPMENT_INFO");

			var listview = FindViewById<ListView>(Resource.Id.listEquipment);
			listview.Adapter = _adapter;
			listview.ItemClick += onItemClick;

			var footerView = LayoutInflater.Inflate(Resource.Layout.view_set_equipment, listview, false);

			btnFinish = footerView.FindViewById<Button>(Resource.Id.btnFinish);
			btnFinish.Text = ApplicationCore.instance.lang("FINISH");
			btnFinish.Click += onButtonClick;

			btnSkip = footerView.FindViewById<Button>(Resource.Id.btnSkip);
			btnSkip.Text = ApplicationCore.instance.lang("SKIP_THIS_STEP");
			btnSkip.Click += onButtonClick;

			listview.AddFooterView(footerView);
		}

		void onDeviceListUpdated(object sender, EventArgs e)
		{
			// Layout is a sport heading, the sport devices, a measurement heading, then the
			// measurement devices. For example, 2 sport and 1 measurement device give 5 items,
			// with headings at positions 0 and 3.
			_items.Clear();

			_items.Add(new EquipmentItem { UsageTitle = ApplicationCore.instance.lang("USAGE_SPORT"), ChooseType = String.Format("({0})", ApplicationCore.instance.lang("SINGLE_CHOOSE")) });
			foreach (var d in _model.AvailableSportDevices) {
				_items.Add(new EquipmentItem { Equipment = d });
			}

			_items.Add(new EquipmentItem { UsageTitle = ApplicationCore.instance.lang("USAGE_MEASUREMENT"), ChooseType = String.Format("({0})", ApplicationCore.instance.lang("MULTI_CHOOSE")) });
			foreach (var d in _model.AvailableMeasureDevices) {
				_items.Add(new EquipmentItem { Equipment = d });
			}

			this.RunOnUiThread(() =>
			{
				// Exactly one button is enabled: Finish when any device exists, Skip otherwise.
				btnFinish.Enabled = _model.hasAnyDevice();
				btnSkip.Enabled = !_model.hasAnyDevice();
				_adapter.NotifyDataSetChanged();
			});
		}

		void onItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var device = _adapter[e.Position].Equipment;

			DeviceBindingHelper.startActivityForDevice(this, device);
		}

		void onButtonClick(object sender, System.EventArgs e)
		{
			// Finish opens the completion screen plainly, while Skip adds the "ignore" = true
			// extra. Neither closes this activity.
			if (btnFinish == sender) {
				StartActivity(typeof(SetProfileCompleteActivity));
			}
			if (btnSkip == sender)
			{
				var intent = new Intent(this, typeof(SetProfileCompleteActivity));
				intent.PutExtra("ignore", true);
				StartActivity(intent);
			}
		}
	}
}
