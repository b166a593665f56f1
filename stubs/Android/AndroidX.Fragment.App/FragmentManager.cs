// Stand-in for androidx.fragment.app FragmentManager: runs transactions (the fragment's view is put into its container view),
// keeps the back stack, and moves fragments along with the activity's lifecycle (all in FragmentManagerBase).
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    public class FragmentManager : FragmentManagerBase<FragmentActivity, Fragment, FragmentManager, FragmentTransaction>
    {
        public FragmentManager(FragmentActivity activity) : this(activity, null) { }
        public FragmentManager(FragmentActivity activity, Fragment parent) : base(activity, parent) { RunsPendingWithParentView = true; }
        private protected override FragmentTransaction NewTransaction() => new FragmentTransaction(this);

        public IBackStackEntry GetBackStackEntryAt(int index) => new BackStackEntry(BackStack[index], index);
        public interface IBackStackEntry { string Name { get; } int Id { get; } }
        sealed class BackStackEntry : Java.Lang.Object, IBackStackEntry
        {
            public BackStackEntry(FragmentTransaction t, int id) { Name = t.BackName; Id = id; }
            public string Name { get; }
            public int Id { get; }
        }
    }
}
