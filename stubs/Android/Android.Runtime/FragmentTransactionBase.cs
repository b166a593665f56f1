// Stand-in machinery: the FragmentTransaction of the three fragment families (each derives from this): collects
// add/replace/remove/show/hide; Commit runs them on the UI queue.
using System.Collections.Generic;
using Android.App;

namespace Android.Runtime
{
    public abstract class FragmentTransactionBase<TActivity, TFragment, TManager, TTransaction> : Java.Lang.Object
        where TActivity : Activity
        where TFragment : FragmentBase<TActivity, TFragment, TManager, TTransaction>
        where TManager : FragmentManagerBase<TActivity, TFragment, TManager, TTransaction>
        where TTransaction : FragmentTransactionBase<TActivity, TFragment, TManager, TTransaction>
    {
        internal sealed class Op { public FragmentOpKind Kind; public int Container; public TFragment Fragment; public string Tag; public List<TFragment> Removed = new List<TFragment>(); }

        readonly TManager manager;
        internal readonly List<Op> Ops = new List<Op>();
        internal bool AddToBack;
        internal string BackName;
        bool committed;

        private protected FragmentTransactionBase(TManager manager) { this.manager = manager; }

        TTransaction Do(FragmentOpKind k, int container, TFragment f, string tag) { Ops.Add(new Op { Kind = k, Container = container, Fragment = f, Tag = tag }); return (TTransaction)this; }
        public TTransaction Add(int containerViewId, TFragment fragment) => Do(FragmentOpKind.Add, containerViewId, fragment, null);
        public TTransaction Add(int containerViewId, TFragment fragment, string tag) => Do(FragmentOpKind.Add, containerViewId, fragment, tag);
        public TTransaction Add(TFragment fragment, string tag) => Do(FragmentOpKind.Add, 0, fragment, tag);
        public TTransaction Replace(int containerViewId, TFragment fragment) => Do(FragmentOpKind.Replace, containerViewId, fragment, null);
        public TTransaction Replace(int containerViewId, TFragment fragment, string tag) => Do(FragmentOpKind.Replace, containerViewId, fragment, tag);
        public TTransaction Remove(TFragment fragment) => Do(FragmentOpKind.Remove, 0, fragment, null);
        public TTransaction Show(TFragment fragment) => Do(FragmentOpKind.Show, 0, fragment, null);
        public TTransaction Hide(TFragment fragment) => Do(FragmentOpKind.Hide, 0, fragment, null);
        public TTransaction Attach(TFragment fragment) => Do(FragmentOpKind.Attach, 0, fragment, null);
        public TTransaction Detach(TFragment fragment) => Do(FragmentOpKind.Detach, 0, fragment, null);
        public TTransaction AddToBackStack(string name) { AddToBack = true; BackName = name; return (TTransaction)this; }
        /// <summary>
        /// The animation resource ids are ignored here, while Android's FragmentTransaction plays
        /// them when the fragments enter and exit.
        /// </summary>
        public TTransaction SetCustomAnimations(int enter, int exit) => (TTransaction)this;
        public TTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => (TTransaction)this;
        public bool IsEmpty => Ops.Count == 0;

        public int Commit()
        {
            if (committed) throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            manager.Enqueue((TTransaction)this);
            // This always returns 0. Android returns the back-stack entry's id when AddToBackStack
            // was called, and a negative number otherwise.
            return 0;
        }
        public int CommitAllowingStateLoss() => Commit();
        /// <summary>
        /// This runs even after AddToBackStack was called, while Android's CommitNow throws
        /// IllegalStateException in that case.
        /// </summary>
        public void CommitNow() { committed = true; manager.Run((TTransaction)this); }
        public void CommitNowAllowingStateLoss() => CommitNow();
    }
}
