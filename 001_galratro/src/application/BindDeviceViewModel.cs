/*
 * Base view model that keeps the device identifier for its subclasses.
 */
using galratro.domain;

namespace galratro.application {
	public class BindDeviceViewModel:ViewModelBase {
		protected DeviceIdentifier deviceId;

		public BindDeviceViewModel(AppCore core, DeviceIdentifier deviceId):base(core) {
			this.deviceId = deviceId;
		}
	}
}
