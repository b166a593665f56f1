// Stand-in for android.content.ComponentName.
namespace Android.Content
{
    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context pkg, System.Type cls) { PackageName = pkg?.PackageName; ClassName = cls.FullName; }
        public string PackageName { get; }
        public string ClassName { get; }
        /// <summary>
        /// Android's ToString gives ComponentInfo{package/class}; this form is FlattenToString's.
        /// </summary>
        public override string ToString() => PackageName + "/" + ClassName;
    }
}
