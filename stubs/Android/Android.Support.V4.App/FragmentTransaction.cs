// Stand-in for android.support.v4.app FragmentTransaction: collects add/replace/remove/show/hide; Commit runs them on the UI queue
// (all in FragmentTransactionBase, shared with the android.app and androidx fragments).
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class FragmentTransaction : FragmentTransactionBase<FragmentActivity, Fragment, FragmentManager, FragmentTransaction>
    {
        internal FragmentTransaction(FragmentManager manager) : base(manager) { }
    }
}
