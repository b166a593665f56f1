// Stand-in for androidx.fragment.app FragmentTransaction: collects add/replace/remove/show/hide; Commit runs them on the UI queue
// (all in FragmentTransactionBase, shared with the android.app and support fragments).
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    public class FragmentTransaction : FragmentTransactionBase<FragmentActivity, Fragment, FragmentManager, FragmentTransaction>
    {
        internal FragmentTransaction(FragmentManager manager) : base(manager) { }
    }
}
