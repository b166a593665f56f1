/*
 * Returns a stable per-device id. It reads the id from memory first, then from the key-value
 * store, and otherwise creates a GUID and persists it so later runs reuse the same id.
 */
using System;
using Express.Interfaces;

namespace Express.Services.Data.Impl
{
	public class DeviceIdService : IDeviceIdService
	{
		const string DEVICE_ID_KEY = "DeviceID";

		readonly IKeyValueStoreService _keyValueStore;

		string _deviceIdCached;

		public DeviceIdService(IKeyValueStoreService keyValueStore)
		{
			_keyValueStore = keyValueStore;
		}

		public string GetOrGenerateDeviceId()
		{
			if (!string.IsNullOrEmpty(_deviceIdCached))
				return _deviceIdCached;
			
			if (_keyValueStore.TryGetValueForKey(DEVICE_ID_KEY, out _deviceIdCached))
				return _deviceIdCached;

			_deviceIdCached = Guid.NewGuid().ToString();
			_keyValueStore.SetValueForKey(DEVICE_ID_KEY, _deviceIdCached);

			return _deviceIdCached;
		}
	}
}
