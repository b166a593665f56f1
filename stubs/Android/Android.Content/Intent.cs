// Stand-in for android.content.Intent: target activity type, action, data, flags and extras.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Keeps fields apart where Android links them. SetData and SetType leave each other alone, but
    /// Android's setData clears the type and setType clears the data. SetComponent fills
    /// ExplicitComponent and SetClassName fills Package and ClassName, yet Component reads only
    /// ComponentType, whereas Android's getComponent returns the component that was set. The copy
    /// constructor skips categories, package, class name, explicit component and parcelable arrays,
    /// all of which Android copies. Parcelable arrays sit in ParcelableArrays outside Extras, and a
    /// char sequence extra is stored as a plain string, whereas Android keeps both in the extras
    /// bundle as given.
    /// </summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        public string DataString => Data?.ToString();
        public string Package { get; private set; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent SetClassName(string packageName, string className) { Package = packageName; ClassName = className; return this; }
        public string ClassName { get; private set; }

        public Intent PutExtra(string name, Android.OS.IParcelable[] value) { ParcelableArrays[name] = value; return this; }
        public readonly System.Collections.Generic.Dictionary<string, Android.OS.IParcelable[]> ParcelableArrays = new System.Collections.Generic.Dictionary<string, Android.OS.IParcelable[]>();
        public string Scheme => Data?.Scheme;
        public ComponentName ExplicitComponent { get; private set; }
        public Intent SetComponent(ComponentName component) { ExplicitComponent = component; return this; }
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        readonly List<string> categories = new List<string>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; ComponentType = o.ComponentType;
            Extras = o.Extras == null ? null : new Bundle(o.Extras);
        }

        public Type ComponentType { get; set; }
        /// <summary>Who takes the intent: the app's activity it names, else the host (which takes every action as "another app").</summary>
        public ComponentName ResolveActivity(Android.Content.PM.PackageManager pm) =>
            ComponentType != null ? new ComponentName((string)null, ComponentType.FullName) : Action != null ? new ComponentName("host", Action) : null;
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras { get; private set; }
        public ICollection<string> Categories => categories;
        public ComponentName Component => ComponentType == null ? null : new ComponentName((string)null, ComponentType.FullName);

        Bundle E => Extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        public Intent SetClass(Context packageContext, Type cls) { ComponentType = cls; return this; }
        public Intent PutExtras(Bundle extras) { E.PutAll(extras); return this; }
        public Intent PutExtras(Intent src) { if (src.Extras != null) E.PutAll(src.Extras); return this; }
        public void RemoveExtra(string name) => Extras?.Remove(name);

        public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
        public Intent PutExtra(string name, int[] value) { E.Put(name, value); return this; }
        public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
        public Intent PutExtra(string name, double value) { E.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, float value) { E.PutFloat(name, value); return this; }
        public Intent PutExtra(string name, short value) { E.Put(name, value); return this; }
        public Intent PutExtra(string name, byte[] value) { E.Put(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { E.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { E.PutParcelable(name, value); return this; }
        public Intent PutExtra(string name, Java.IO.ISerializable value) { E.Put(name, value); return this; }
        public Intent PutExtra(string name, Java.Lang.ICharSequence value) { E.PutString(name, value?.ToString()); return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { E.PutStringArrayList(name, value); return this; }

        public string GetStringExtra(string name) => Extras?.GetString(name);
        public string[] GetStringArrayExtra(string name) => Extras?.GetStringArray(name);
        public IList<string> GetStringArrayListExtra(string name) => Extras?.GetStringArrayList(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras == null ? defaultValue : Extras.GetBoolean(name, defaultValue);
        public int GetIntExtra(string name, int defaultValue) => Extras == null ? defaultValue : Extras.GetInt(name, defaultValue);
        public Java.Lang.Object GetParcelableExtra(string name) => Extras?.GetParcelable(name);

        public static Intent CreateChooser(Intent target, string title)
        {
            var i = new Intent(ActionChooser);
            i.PutExtra(ExtraIntent, (IParcelable)target);
            i.PutExtra(ExtraTitle, title);
            return i;
        }
        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("action=" + Action);
            if (ComponentType != null) parts.Add("component=" + ComponentType.FullName);
            if (Data != null) parts.Add("data=" + Data);
            if (Type != null) parts.Add("type=" + Type);
            if (Extras != null) parts.Add("extras=" + Extras);
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }
}
