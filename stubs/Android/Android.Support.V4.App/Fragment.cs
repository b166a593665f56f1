// Stand-in for android.support.v4.app Fragment: lifecycle driven by its FragmentManager; OnCreateView's view goes into the container
// (all in FragmentBase, shared with the android.app and androidx fragments).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class Fragment : FragmentBase<FragmentActivity, Fragment, FragmentManager, FragmentTransaction>
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        private protected override FragmentManager NewChildManager() => new FragmentManager(Activity, this);

        public new bool HasOptionsMenu { get => base.HasOptionsMenu; set => base.HasOptionsMenu = value; }
        public override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data) { OnActivityResult(requestCode, (int)resultCode, data); }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
    }
}
