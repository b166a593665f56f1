/*
 * Lists the devices a subclass picks from EquipmentViewModel and asks the model to refresh each
 * time the screen resumes. DeviceListUpdated copies the subclass's list into devices and rebuilds
 * the adapter's strings in the same order, so a tapped position indexes devices directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Widget;
using galratro.application;
using galratro.domain;

namespace galratro.droid
{
	/// <summary>
	/// The devices of one usage (measuring or sport): each row shows a device and whether it is
	/// bound; tapping one opens its binding screen.
	/// </summary>
	public abstract class DevicesActivityBase : ActivityBase
	{
		EquipmentViewModel model;
		/// <summary>
		/// Parallel to the adapter's rows: row i shows devices[i], and both are replaced together
		/// on the UI thread.
		/// </summary>
		List<Device> devices = new List<Device>();
		ArrayAdapter<string> adapter;

		protected abstract string TitleKey { get; }
		protected abstract IList<Device> DevicesOf(EquipmentViewModel model);

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			model = new EquipmentViewModel(ApplicationCore.instance);
			registViewModel(model);
			model.DeviceListUpdated += onDeviceListUpdated;

			SetContentView(Resource.Layout.activity_devices);
			FindViewById<TextView>(Resource.Id.title).Text = ApplicationCore.instance.lang(TitleKey);
			adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItemChecked, new List<string>());
			var list = FindViewById<ListView>(Resource.Id.listDevices);
			list.Adapter = adapter;
			list.ItemClick += (sender, e) => DeviceBindingHelper.startActivityForDevice(this, devices[e.Position]);
		}

		protected override void OnResume()
		{
			base.OnResume();
			model.refresh();
		}

		void onDeviceListUpdated(object sender, EventArgs e)
		{
			RunOnUiThread(() =>
			{
				// A null list from the subclass shows an empty list. ToList makes a separate list,
				// so the positions stay fixed until the next update.
				devices = (DevicesOf(model) ?? new List<Device>()).ToList();
				adapter.Clear();
				foreach (var d in devices)
					adapter.Add((model.hasDevice(d) ? "✓ " : "") + d.name + (string.IsNullOrEmpty(d.desc) ? "" : " " + d.desc));
				adapter.NotifyDataSetChanged();
			});
		}
	}
}
