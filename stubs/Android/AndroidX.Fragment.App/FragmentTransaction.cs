// Stand-in for androidx.fragment.app FragmentTransaction: collects add/replace/remove/show/hide; Commit runs them on the UI queue.
using System.Collections.Generic;

namespace AndroidX.Fragment.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        internal enum Kind { Add, Replace, Remove, Show, Hide, Attach, Detach }
        internal sealed class Op { public Kind Kind; public int Container; public Fragment Fragment; public string Tag; public List<Fragment> Removed = new List<Fragment>(); }

        readonly FragmentManager manager;
        internal readonly List<Op> Ops = new List<Op>();
        internal bool AddToBack;
        internal string BackName;
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        FragmentTransaction Do(Kind k, int container, Fragment f, string tag) { Ops.Add(new Op { Kind = k, Container = container, Fragment = f, Tag = tag }); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Do(Kind.Add, containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Do(Kind.Add, containerViewId, fragment, tag);
        public FragmentTransaction Add(Fragment fragment, string tag) => Do(Kind.Add, 0, fragment, tag);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Do(Kind.Replace, containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Do(Kind.Replace, containerViewId, fragment, tag);
        public FragmentTransaction Remove(Fragment fragment) => Do(Kind.Remove, 0, fragment, null);
        public FragmentTransaction Show(Fragment fragment) => Do(Kind.Show, 0, fragment, null);
        public FragmentTransaction Hide(Fragment fragment) => Do(Kind.Hide, 0, fragment, null);
        public FragmentTransaction Attach(Fragment fragment) => Do(Kind.Attach, 0, fragment, null);
        public FragmentTransaction Detach(Fragment fragment) => Do(Kind.Detach, 0, fragment, null);
        public FragmentTransaction AddToBackStack(string name) { AddToBack = true; BackName = name; return this; }
        public FragmentTransaction SetTransition(int transit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;
        public bool IsEmpty => Ops.Count == 0;

        public int Commit()
        {
            if (committed) throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            manager.Enqueue(this);
            return 0;
        }
        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow() { committed = true; manager.Run(this); }
        public void CommitNowAllowingStateLoss() => CommitNow();

        public const int TransitFragmentOpen = 4097;
        public const int TransitFragmentClose = 8194;
        public const int TransitFragmentFade = 4099;
    }
}
