using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Express.Configuration;
using Express.Interfaces;
using Express.Migrations.Interfaces;
using Express.Services.Persistence;
using Express.Services;
using Express.Services.Support;
using SQLite;

namespace Express.Tests
{
    // The platform part the Android app (016) registers in its Setup, as plain test stand-ins:
    // files under a temporary folder, values kept in memory.

    public class TestPlatformProviderService : IPlatformProviderService
    {
        private readonly string _root;

        public TestPlatformProviderService(string root)
        {
            _root = root;
            Directory.CreateDirectory(Path.Combine(_root, "db"));
            Directory.CreateDirectory(Path.Combine(_root, "cache"));
        }

        public string Version { get; set; } = "1.0";

        public string FallbackAppStoreUrl => "https://play.example/store/apps/express";

        public string GetDatabaseDictionaryPath() => Path.Combine(_root, "db");

        public string GetCacheDictionaryPath() => Path.Combine(_root, "cache");

        public bool TryGetVersionNumber(out string version)
        {
            version = Version;
            return true;
        }

        public Task<StorageFileInfo> GetStorageFileInfoAsync(string filePath)
        {
            var info = new FileInfo(filePath);
            return Task.FromResult(info.Exists ? new StorageFileInfo(info.LastWriteTimeUtc, info.FullName, info.Length) : null);
        }

        public HttpClient GetHttpClient(string baseUrl) => new HttpClient { BaseAddress = new Uri(baseUrl) };

        public Platform GetPlatform() => Platform.Android;

        public bool IsMailClientSupported() => false;
    }

    public class TestSecureStoreService : ISecureStoreService
    {
        public readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();

        public bool SaveString(string key, string value)
        {
            Values[key] = value;
            return true;
        }

        public string GetString(string key) => Values.TryGetValue(key, out var value) ? value : null;

        public bool DeleteString(string key) => Values.TryRemove(key, out _);

        public string HashString(string value)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty)));
            }
        }
    }

    public class TestKeyValueStoreService : KeyValueStoreService
    {
        public readonly ConcurrentDictionary<string, string> Values = new ConcurrentDictionary<string, string>();

        public override bool SetValueForKey(string key, string value)
        {
            Values[key] = value;
            return true;
        }

        public override string GetValueForKey(string key) => Values.TryGetValue(key, out var value) ? value : null;

        public override bool ReplaceAllValuesWith(string prefix, string value)
        {
            foreach (var key in Values.Keys.Where(k => k.StartsWith(prefix ?? string.Empty)).ToList())
            {
                Values[key] = value;
            }

            return true;
        }
    }

    public class TestPermissionsService : PermissionsService
    {
        public TestPermissionsService(Serilog.ILogger logger, IKeyValueStoreService keyValueStore) : base(logger, keyValueStore)
        {
        }

        public bool NotificationsGranted { get; set; }

        public override Task<bool> IsNotificationPermissionGranted() => Task.FromResult(NotificationsGranted);
    }

    /// <summary>
    /// Location services of the device: off unless a test turns them on.
    /// </summary>
    public class TestLocationService : LocationServiceBase
    {
        public TestLocationService(IPermissionsService permissionService, IDatabaseService dataService, Serilog.ILogger logger)
            : base(permissionService, dataService, logger)
        {
        }

        public bool Enabled { get; set; }

        public override Task<bool> IsEnabledAsync() => Task.FromResult(Enabled);

        public override Task EnableLocationServicesAsync() => Task.CompletedTask;
    }

    public class TestDatabaseConnectionFactory : IDatabaseConnectionFactory
    {
        public SQLiteAsyncConnection CreateConnection(IConfigurationEnvironment configuration)
            => new SQLiteAsyncConnection(configuration.DatabasePath);
    }

    public class TestDebugDatabaseConnectionFactory : IDebugDatabaseConnectionFactory
    {
        public SQLiteAsyncConnection CreateConnection(IConfigurationEnvironment configuration)
            => new SQLiteAsyncConnection(configuration.DebugDatabasePath);
    }

    public class TestMigrationAssemblyProvider : IMigrationAssemblyProvider
    {
        /// <summary>
        /// The migration classes of the core, found the way the Android app finds them.
        /// </summary>
        public IEnumerable<Type> GetMigrationAssemblies()
            => typeof(Express.Migrations.Migrator).Assembly.GetTypes()
                .Where(type => type.Name.Contains("Migration") && type.GetInterface("IMigration") != null);
    }

    /// <summary>
    /// The Android share sheet: remembers what the app asked to share.
    /// </summary>
    public class TestTextShareService : ITextShareService
    {
        public readonly List<(string Title, string Text, string PopupTitle)> Shared = new List<(string, string, string)>();

        public void Share(string shareTitle, string shareText, string popupTitle) => Shared.Add((shareTitle, shareText, popupTitle));
    }

    /// <summary>
    /// Any platform service the tests give no behaviour: every call does nothing and returns the
    /// empty value of its type (false, null, a finished task).
    /// </summary>
    public class NothingService : DispatchProxy
    {
        public static T Create<T>() where T : class => Create<T, NothingService>();

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            var type = targetMethod.ReturnType;
            if (type == typeof(void)) return null;
            if (type == typeof(Task)) return Task.CompletedTask;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Task<>))
            {
                var inner = type.GetGenericArguments()[0];
                var value = inner.IsValueType ? Activator.CreateInstance(inner) : null;
                return typeof(Task).GetMethod(nameof(Task.FromResult)).MakeGenericMethod(inner).Invoke(null, new[] { value });
            }

            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }
}
