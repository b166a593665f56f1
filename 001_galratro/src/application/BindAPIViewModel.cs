/*
 * Lets a view edit the registered devices of one model and load that model's intro. The device
 * list lives in a DeviceRegistryHelper obtained from the core. addDevice and removeDevice change
 * only that local list and raise DeviceListUpdated, and save sends the differences to the core.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application {
	public class BindAPIViewModel:ViewModelBase {
		DeviceRegistryHelper _helper;

		public BindAPIViewModel(AppCore core, DeviceIdentifier model) : base(core) {
			_helper = ApplicationCore.getDeviceRegistryHelper(model);
		}

		public event EventHandler DeviceListUpdated;
		public Device DeviceDefine {
			get { return _helper.DeviceDefine; }
		}

		public IReadOnlyList<Device> DeviceList {
			get { return _helper.RegistedDevices; }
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

		/// <summary>
		/// On success the url and intro images are copied from the returned Device before
		/// DeviceDescribeUpdated is raised, so handlers can read URL and IntroImages.
		/// </summary>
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

		public void addDevice(string sn) {
			var device = _helper.newInstance();
			// An empty or null code adds nothing and raises no event.
			if (!string.IsNullOrEmpty(sn)) {
				device.connect_code = sn;
				_helper.add(device);
				on(DeviceListUpdated);
			}
		}

		public void removeDevice(Device device) {
			_helper.remove(device);
			on(DeviceListUpdated);
		}

		public void save(AppResultHandler hanlder, string extension = null) {
			_helper.save(hanlder, extension);
		}

		public void updateDevice(int position, Device device) {
			_helper.update(position, device);
		}
	}
}
