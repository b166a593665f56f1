/*
 * Adapts a BluetoothConnectAdapter to the core's BTDeviceManger. Each device the adapter finds
 * becomes a domain Device whose connect_code and address are both its MAC address. Each call from
 * the core turns its Device back into a BTDevice and forwards it to the adapter. enable and
 * disable report the scanning state through onDiscoveryStatusChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BluetoothConnect.Droid;
using galratro.application;
using galratro.domain;
using BLEApp;
using Device = galratro.domain.Device;
using DeviceInfo = galratro.domain.DeviceInfo;

namespace galratro.droid
{
	/// <summary>
	/// 004's FORA BLE adapter as the core's BTDeviceManger: a found BTDevice becomes a domain Device
	/// (connect_code = its MAC address), and the core's calls go to the adapter with the device's
	/// address.
	/// </summary>
	public class ForaBluetoothDeviceManager : galratro.application.BTDeviceManger
	{
		const int SCAN_SECONDS = 10;
		readonly BluetoothConnectAdapter _adapter;

		public ForaBluetoothDeviceManager (BluetoothConnectAdapter adapter)
		{
			_adapter = adapter;
			// A null or empty UDID becomes Guid.Empty. Any other value must be a valid Guid
			// string, or the Guid constructor throws inside this event handler.
			_adapter.DeviceFound += (sender, btDevice) => onDeviceFound (new Device {
				connect_code = btDevice.MacAddress,
				address = btDevice.MacAddress,
				udid = string.IsNullOrEmpty (btDevice.UDID) ? Guid.Empty : new Guid (btDevice.UDID)
			});
		}

		static BTDevice toBTDevice (Device device)
		{
			// address wins, and connect_code is used only when address is null. udid is passed
			// back in its string form.
			return new BTDevice { MacAddress = device.address ?? device.connect_code, UDID = device.udid.ToString () };
		}

		public override void enable ()
		{
			onDiscoveryStatusChanged (true);
			// Discovery is reported on at once and reported off when the ten-second scan task
			// ends, whether it completed, faulted or was cancelled, because ContinueWith runs on
			// every outcome.
			_adapter.ScanDevice (SCAN_SECONDS).ContinueWith (_ => onDiscoveryStatusChanged (false));
		}

		public override void disable ()
		{
			_adapter.Worker.StopScanningForDevices ();
			onDiscoveryStatusChanged (false);
		}

		public override DeviceInfo info (Device device)
		{
			// .Result blocks the calling thread until the adapter answers. Only the serial number
			// is copied into the returned DeviceInfo.
			var info = _adapter.info (toBTDevice (device)).Result;
			return new DeviceInfo { SerialNumber = info.SerialNumber };
		}

		public override Task<IList<MeasureValue>> records (Device device, DateTime from, DateTime to)
		{
			return _adapter.records (toBTDevice (device), from, to);
		}

		protected override Task updateDeviceTime (Device device)
		{
			return _adapter.UpdateDeviceTime (toBTDevice (device).ToDevice (), DateTime.Now);
		}

		protected override Task turnOffDeviceAsync (Device device)
		{
			return _adapter.TurnOffDevice (toBTDevice (device).ToDevice ());
		}

		protected override Task disconnectDevice ()
		{
			return _adapter.DisconnectDevice ();
		}

		protected override async Task updateForaDeviceSerialNumber (Device device)
		{
			device.serialid = await _adapter.ReadForaDeviceSerialNumber (toBTDevice (device).ToDevice ());
		}
	}
}
