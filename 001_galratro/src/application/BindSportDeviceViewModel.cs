/*
 * Binds and unbinds one device identifier through the core, tells whether it is the current user's
 * StepCounterSource, and fetches confirmation URLs from the core.
 */
using galratro.domain;

namespace galratro.application {
	public class BindSportDeviceViewModel:BindDeviceViewModel	{
		private AppCore _core;

		public BindSportDeviceViewModel(AppCore core, DeviceIdentifier deviceId) : base(core, deviceId){
			_core = core;
		}
		//检查本设备是否已绑定
		public bool checkIfConnected() {
			// True only when the user's StepCounterSource equals this identifier.
			return _core.CurrentUser.StepCounterSource == deviceId;
		}
		//执行绑定
		public void bind(string connection, AppResultHandler handler) {
			// Registers by identifier alone, with an empty serial id.
			ApplicationCore.registryDevice(deviceId, connection, string.Empty, handler);
		}
		//执行解绑
		public void unbind(string connection, AppResultHandler handler) {
            ApplicationCore.unregistryDevice(deviceId, connection, handler);
		}
		//获取confirmation URL
		public string getGarminOauthConfirmURL(AppResultHandler handler) {
            // Returns the core's URL directly and passes the handler on to the core.
            return ApplicationCore.getGarminOauthConfirmUrl(handler);
        }

		//获取 xiaomi API confirmation URL
		public string getXiaomiConfirmUrl(AppResultHandler handler) {
			return ApplicationCore.getXiaomiConfirmUrl(handler);
		}
	}
}
