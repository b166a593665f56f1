// Stand-in for android.content.Context: resources, preferences, files, system services and starting activities.
using System;
using System.IO;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id);
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new Android.Content.Res.TypedArray(set, attrs);
        /// <summary>
        /// Does nothing here; Android grants the package access to the URI.
        /// </summary>
        public void GrantUriPermission(string toPackage, Android.Net.Uri uri, ActivityFlags modeFlags) { }

        public virtual Android.Content.PM.Permission CheckCallingOrSelfPermission(string permission) => CheckSelfPermission(permission);
        public virtual Android.Content.Res.Resources.Theme Theme { get; } = new Android.Content.Res.Resources.Theme();
        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);
        public const string ActivityService = "activity";
        public const string BluetoothService = "bluetooth";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string NfcService = "nfc";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string TelephonyService = "phone";
        public const string WindowService = "window";

        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Resources Resources => Resources.For(GetType().Assembly);
        public virtual Android.Content.Res.AssetManager Assets => new Android.Content.Res.AssetManager(GetType().Assembly);
        public virtual Context ApplicationContext => (Context)ActivityThread.Application ?? this;
        public virtual string PackageName => (ActivityThread.AppAssembly ?? GetType().Assembly).GetName().Name.ToLowerInvariant();
        public virtual ContentResolver ContentResolver => new ContentResolver();
        public virtual Android.Content.PM.PackageManager PackageManager => new Android.Content.PM.PackageManager();
        public virtual Java.IO.File FilesDir => Dir(Path.Combine(Android.OS.Environment.StorageRoot, "data", PackageName, "files"));
        public virtual Java.IO.File CacheDir => Dir(Path.Combine(Android.OS.Environment.StorageRoot, "data", PackageName, "cache"));
        public virtual Java.IO.File GetExternalFilesDir(string type) => Dir(Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Android", "data", PackageName, "files", type ?? ""));

        static Java.IO.File Dir(string path) { Directory.CreateDirectory(path); return new Java.IO.File(path); }

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public Java.Lang.ICharSequence GetText(int resId) => new Java.Lang.String(Resources.GetString(resId));

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public virtual object GetSystemService(string name) => SystemServices.Get(this, name);
        public Android.Content.Res.TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => new Android.Content.Res.TypedArray(set, attrs);

        public virtual void StartActivity(Intent intent)
        {
            if (intent.ComponentType != null && typeof(Android.App.Activity).IsAssignableFrom(intent.ComponentType))
                ActivityThread.RunOnUi(() => ActivityThread.Launch(intent, this as Android.App.Activity));
            else
            {
                // Any intent not aimed at an activity here is recorded and printed; Android throws
                // ActivityNotFoundException when nothing resolves it.
                ActivityThread.SentIntents.Add(intent);
                ActivityThread.Print("[intent to another app] " + intent);
            }
        }
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual ComponentName StartService(Intent service) => Android.App.Service.Start(this, service);
        public virtual void SendBroadcast(Intent intent) => BroadcastReceiver.Broadcast(this, intent);
        /// <summary>Registers the receiver; answers the sticky broadcast the filter matches (battery: an intent without level, as this host has no battery).</summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { if (receiver != null) BroadcastReceiver.Register(receiver, filter); return filter != null && filter.Actions.Contains(Intent.ActionBatteryChanged) ? new Intent(Intent.ActionBatteryChanged) : null; }

        /// <summary>
        /// Every permission is reported Granted; Android returns Denied for runtime permissions the
        /// user has not granted.
        /// </summary>
        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission) => Android.Content.PM.Permission.Granted;
    }
}
