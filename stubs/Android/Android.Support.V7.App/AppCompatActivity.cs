// Stand-in for android.support.v7.app.AppCompatActivity: the support action bar (a Toolbar may stand in for it).
using System;
using Android.Runtime;

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        ActionBar supportActionBar;
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public ActionBar SupportActionBar => supportActionBar ??= new ActionBar(null);
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => supportActionBar = new ActionBar(toolbar);
        public override Android.App.ActionBar ActionBar => SupportActionBar;
    }
}
