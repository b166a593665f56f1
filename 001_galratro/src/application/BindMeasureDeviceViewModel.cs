/*
 * Backs binding of measuring devices of one model. Registered devices are edited through a
 * DeviceRegistryHelper, and nearby devices are also listed when the helper supports discovery. The
 * helper's update and discovery events are re-raised with this view model as sender, and Dispose
 * removes those subscriptions. Changes stay local until save sends them to the core, and
 * getDeviceIntro loads the model's url and intro images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using galratro.domain;

namespace galratro.application {
	public class BindMeasureDeviceViewModel : BindDeviceViewModel{
		protected DeviceRegistryHelper helper;


		public BindMeasureDeviceViewModel(AppCore core, DeviceIdentifier deviceId)
            : base(core, deviceId) {
            helper = core.getDeviceRegistryHelper(deviceId);
			helper.RegistedDevicesUpdated += OnDevicesUpdated;
			if (helper.IsSupportNearbyDiscovery) {
				helper.NearbyDevicesUpdated += OnDevicesUpdated;
				helper.DiscoveryStatusChanged += OnDiscoveryStatusChanged;
			}
			// Null when no available device has this id.
			DeviceDefine = core.AvailableDevices.FirstOrDefault(d => d.id == deviceId);

		}
		public event EventHandler DevicesUpdated;
		public event EventHandler<bool> DiscoveryStatusChanged;

		public Device DeviceDefine {
			get; private set;
		}

		public IReadOnlyList<Device> RegistedDevices {
			get { return helper.RegistedDevices; }
		}

		public IReadOnlyList<Device> NearByDevices {
			get { return helper.NearbyDevices; }
		}

		/// <summary>
		/// Only models without nearby discovery accept a typed connection string; the others throw
		/// NotSupportedException.
		/// </summary>
		public Device add(string connection) {
			if (!helper.IsSupportManualNewDevice) {
				throw new NotSupportedException("Manual Connection is not Allow.");
			}

			var device = helper.newInstance();
            device.connect_code = connection;
			helper.add(device);
			return device;
		}

		/// <summary>
		/// Takes a device as given, such as one picked from NearByDevices, with no manual-entry
		/// check.
		/// </summary>
		public void add(Device device) {
			helper.add(device);
		}

		public void remove(Device device) {
			helper.remove(device);
		}

		public void refresh() {
			helper.refresh();
		}

		public void resetNearByDevices() {
			helper.resetNearByDevices();
		}

		public void save(AppResultHandler handler) {
			helper.save(handler, null);
		}

		public override void Dispose() {
			base.Dispose();
			// Removing a handler that was never added is a no-op, so all three are detached even
			// when discovery was not supported.
			helper.RegistedDevicesUpdated -= OnDevicesUpdated;
			helper.NearbyDevicesUpdated -= OnDevicesUpdated;
			helper.DiscoveryStatusChanged -= OnDiscoveryStatusChanged;
		}

		private void OnDevicesUpdated(object sender, EventArgs e) {
			if (DevicesUpdated != null) {
				DevicesUpdated(this, EventArgs.Empty);
			}
		}

		private void OnDiscoveryStatusChanged(object sender, bool e) {
			if (DiscoveryStatusChanged != null) {
				DiscoveryStatusChanged(this, e);
			}
		}
		public event EventHandler DeviceDescribeUpdated;

		public string URL {
			get;
			private set;
		}

		public string[] IntroImages {
			get;
			private set;
		}

		public void getDeviceIntro() {
			ApplicationCore.getDeviceIntro(DeviceDefine.id, new AppResultHandler {
				Success = delegate (object result) {
					var d = result as Device;
					URL = d.url;
					IntroImages = d.intro_images;
					on(DeviceDescribeUpdated);
				},

				Fail = triggerException
			});
		}
	}
}
