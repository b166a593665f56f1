/*
 * Wraps Xamarin.Essentials permission checks and requests for any permission type. It records the
 * status from each request in a key-value store, under the permission type's name.
 * WasPermissionRequested checks only that the key exists, so it turns true once a
 * RequestPermission call reaches the point of storing the status. Subclasses supply the
 * notification-permission check.
 */
namespace Express.Services
{
    using System;
    using System.Threading.Tasks;
    using Express.Interfaces;
    using Serilog;
    using Xamarin.Essentials;
    using Permission = Xamarin.Essentials.Permissions.BasePermission;

    /// <inheritdoc />
    public abstract class PermissionsService : IPermissionsService
    {
        private readonly IKeyValueStoreService _keyValueStore;
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="PermissionsService" />
        /// class.
        /// </summary>
        /// <param name="logger">Logger instance.</param>
        /// <param name="keyValueStore">Key Value Store instance.</param>
        protected PermissionsService(ILogger logger, IKeyValueStoreService keyValueStore)
        {
            _logger = logger;
            _keyValueStore = keyValueStore;
        }

        /// <inheritdoc />
        public virtual async Task<PermissionStatus> GetPermissionStatusAsync<T>() where T: Permission, new()
        {
            return await Permissions.CheckStatusAsync<T>();
        }

        /// <inheritdoc />
        public async Task<bool> WasPermissionRequested<T>() where T: Permission, new()
        {
            // The stored value is ignored; only the key's presence matters.
            return _keyValueStore.TryGetValueForKey(GetPermissionKeyValueStoreKey<T>(), out var _);
        }

        /// <inheritdoc />
        public abstract Task<bool> IsNotificationPermissionGranted();

        /// <inheritdoc />
        public async Task<bool> IsPermissionGranted<T>() where T: Permission, new()
        {
            // Only Granted counts; Denied, Unknown and all other statuses give false.
            return await Permissions.CheckStatusAsync<T>() == PermissionStatus.Granted;
        }

        /// <inheritdoc />
        public async Task<bool> CanAskForPermission<T>() where T: Permission, new()
        {
            // Only Disabled blocks asking, so Denied or Unknown still return true.
            return await Permissions.CheckStatusAsync<T>() != PermissionStatus.Disabled;
        }

        /// <inheritdoc />
        public async Task<bool> RequestPermission<T>() where T: Permission, new()
        {
            try
            {
                // The user is prompted only when the permission is not already granted.
                var status = await Permissions.CheckStatusAsync<T>();
                if (status != PermissionStatus.Granted)
                {
                    Permissions.ShouldShowRationale<T>();

                    status = await Permissions.RequestAsync<T>();
                }
                
                // The status is stored even when it was already granted without a prompt. Denied,
                // for example, is saved as "PermissionStatus.Denied".
                _keyValueStore.SetValueForKey(GetPermissionKeyValueStoreKey<T>(), GetPermissionStatusKeyValueStoreValue(status));

                if (status != PermissionStatus.Granted)
                {
                    _logger.Warning($"User denied grating permission for {typeof(T)}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // If the check or the request throws before the status is stored, no key is
                // written and WasPermissionRequested does not change.
                _logger.Error($"Request permission failed. {ex}");
                return false;
            }

            return true;
        }

        private string GetPermissionKeyValueStoreKey<T>()
        {
            // Uses the simple type name, so permission types with the same name in different
            // namespaces share one key.
            return typeof(T).Name ?? "";
        }
        private string GetPermissionStatusKeyValueStoreValue(PermissionStatus status)
        {
            return $"{status.GetType().Name}.{status}";
        }
    }
}
