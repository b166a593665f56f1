/*
 * Keeps the registered devices of one model through a DeviceRegistryHelper. add and remove edit
 * that list and raise DeviceListUpdated, and save sends the changes to the core.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application {
	public class BindCloudSNViewModel:ViewModelBase {
		DeviceRegistryHelper _helper;

		public BindCloudSNViewModel(AppCore core, DeviceIdentifier model) : base(core) {
			_helper = core.getDeviceRegistryHelper(model);
		}

		public event EventHandler DeviceListUpdated;
		public Device DeviceDefine {
			get { return _helper.DeviceDefine; }
		}

		public IReadOnlyList<Device> DeviceList {
			get { return _helper.RegistedDevices; }
		}

		public void addDevice(string sn) {
			var device = _helper.newInstance();
			// Unlike the API variant, an empty or null code is still added.
			device.connect_code = sn;
			_helper.add(device);
			on(DeviceListUpdated);
		}

		public void removeDevice(Device device) {
			_helper.remove(device);
			on(DeviceListUpdated);
		}

		public void save(AppResultHandler hanlder) {
			_helper.save(hanlder);
		}
	}
}
