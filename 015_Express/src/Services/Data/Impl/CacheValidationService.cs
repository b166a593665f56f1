/*
 * Records timestamps per key in the key-value store under a shared prefix and answers whether a
 * key is still valid. Every operation locks the instance.
 */
using System;
using Express.Interfaces;

namespace Express.Services.Data.Impl
{
	public class CacheValidationService : ICacheValidationService
	{
		static readonly string dateTimeFormat = "yyyy-MM-dd HH:mm:ss";

		static readonly string keyPrefix = nameof(CacheValidationService);

		IKeyValueStoreService _keyValueStore; 

		public CacheValidationService(IKeyValueStoreService keyValueStore)
		{
			_keyValueStore = keyValueStore;
		}

		public void UpdateEntry(string key, DateTime value)
		{
			lock (this)
			{
				_keyValueStore.SetValueForKey(keyPrefix + key, value.ToString(dateTimeFormat));
			}
		}

		/// <summary>
		/// Valid means the stored timestamp lies later than now plus inTime seconds. For example,
		/// stored 10:00:30, now 10:00:00 and inTime 20 gives 10:00:30 &gt; 10:00:20, so the result
		/// is true.
		/// </summary>
		public bool CheckIfValid(string key, int inTime = 0)
		{
			lock (this)
			{
				if (_keyValueStore.TryGetValueForKey(keyPrefix + key, out string value) && DateTime.TryParse(value, out var valueDate))
					return valueDate > DateTime.UtcNow.AddSeconds(inTime);
				return DateTime.UtcNow > DateTime.UtcNow.AddSeconds(inTime);
			}
		}

		public void InvalidateAll() {

			lock (this)
			{
				_keyValueStore.DeleteAllValues(keyPrefix);
			}
		}
	}
}
