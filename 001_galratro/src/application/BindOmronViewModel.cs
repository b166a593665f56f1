/*
 * Shows one model's intro and binds or unbinds a device by calling the core directly, with no
 * local device list and no later save.
 */
using System;
using galratro.domain;
using System.Linq;

namespace galratro.application {
	public class BindOmronViewModel : BindDeviceViewModel{
		public BindOmronViewModel(AppCore core, DeviceIdentifier model)
			: base(core, model) {
			// Null when no available device matches the identifier.
			DeviceDefine = core.AvailableDevices.FirstOrDefault(d => d.id == deviceId);
		}
		public event EventHandler DeviceDescribeUpdated;

		public Device DeviceDefine {
			get; private set;
		}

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
		public void registry(Device device, string connectionString, AppResultHandler handler) {
			// The device's own serialid is passed along with the connection string, and the result
			// comes only through handler.
			ApplicationCore.registryDevice(device, connectionString, device.serialid, handler);
		}

		public void unregistry(Device device, AppResultHandler handler) {
			ApplicationCore.unregistryDevice(device, handler);
		}
	}
}
