// Stand-in machinery: the FragmentManager of the three fragment families (each derives from this): runs transactions
// (the fragment's view is put into its container view), keeps the back stack, and moves fragments along with the
// activity's lifecycle.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;

namespace Android.Runtime
{
    public abstract class FragmentManagerBase<TActivity, TFragment, TManager, TTransaction> : Java.Lang.Object, IFragmentHost
        where TActivity : Activity
        where TFragment : FragmentBase<TActivity, TFragment, TManager, TTransaction>
        where TManager : FragmentManagerBase<TActivity, TFragment, TManager, TTransaction>
        where TTransaction : FragmentTransactionBase<TActivity, TFragment, TManager, TTransaction>
    {
        // fragment states: 0 none, 1 created, 2 view created/activity created, 3 started, 4 resumed
        readonly TActivity activity;
        readonly TFragment parent;
        readonly List<TFragment> added = new List<TFragment>();
        private protected readonly List<TTransaction> BackStack = new List<TTransaction>();
        readonly List<TTransaction> pending = new List<TTransaction>();
        int hostState;
        // where the families differ: a gone host drops posted transactions (support v4); a parent's transactions run
        // once its view is made (androidx)
        private protected bool DropsPendingOfGoneHost, RunsPendingWithParentView;

        private protected FragmentManagerBase(TActivity activity, TFragment parent)
        {
            this.activity = activity; this.parent = parent;
            hostState = parent != null ? parent.StateInternal : activity.IsResumed ? 4 : 1;
            if (parent == null) activity.FragmentHosts.Add(this);
        }
        private protected abstract TTransaction NewTransaction();

        public IList<TFragment> Fragments => added.ToList();
        public int BackStackEntryCount => BackStack.Count;
        public bool IsDestroyed => activity.IsDestroyed;
        public event System.EventHandler BackStackChanged;

        public TTransaction BeginTransaction() => NewTransaction();
        public TFragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id);
        public TFragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag);

        internal void Enqueue(TTransaction t)
        {
            pending.Add(t);
            if (!DropsPendingOfGoneHost) { ActivityThread.Post(() => ExecutePendingTransactions()); return; }
            // a host that is gone by then (destroyed activity, removed parent fragment) drops its transactions, as on Android
            ActivityThread.Post(() => { if (!activity.IsDestroyed && (parent == null || parent.StateInternal != 0)) ExecutePendingTransactions(); });
        }

        /// <summary>
        /// No guard against a call made while transactions are running; Android throws
        /// IllegalStateException for that.
        /// </summary>
        public bool ExecutePendingTransactions()
        {
            bool any = false;
            while (pending.Count > 0) { var t = pending[0]; pending.RemoveAt(0); Run(t); any = true; }
            return any;
        }

        ViewGroup Container(int id)
        {
            if (id == 0) return null;
            var v = parent != null ? parent.View?.FindViewById(id) : activity.FindViewById(id);
            return v as ViewGroup ?? throw new Java.Lang.IllegalArgumentException("No view found for id 0x" + id.ToString("x") + " (" + ResourceTable.GetName("Id", id) + ") for fragment");
        }

        internal void Run(TTransaction t)
        {
            foreach (var op in t.Ops)
            {
                switch (op.Kind)
                {
                    case FragmentOpKind.Add:
                        AddFragment(op.Fragment, op.Container, op.Tag);
                        break;
                    case FragmentOpKind.Replace:
                        op.Removed = added.Where(f => f.Id == op.Container && f != op.Fragment).ToList();
                        foreach (var f in op.Removed) RemoveFragment(f, t.AddToBack);
                        AddFragment(op.Fragment, op.Container, op.Tag);
                        break;
                    case FragmentOpKind.Remove:
                    // Detach runs as a remove: the fragment is destroyed unless the transaction
                    // goes to the back stack, and IsDetached stays false. Android keeps a detached
                    // fragment created, without its view, and sets IsDetached.
                    case FragmentOpKind.Detach:
                        RemoveFragment(op.Fragment, t.AddToBack);
                        break;
                    case FragmentOpKind.Attach:
                        AddFragment(op.Fragment, op.Fragment.Id, op.Fragment.Tag);
                        break;
                    case FragmentOpKind.Show:
                    case FragmentOpKind.Hide:
                        bool hide = op.Kind == FragmentOpKind.Hide;
                        if (op.Fragment.IsHidden != hide)
                        {
                            op.Fragment.IsHidden = hide;
                            if (op.Fragment.View != null) op.Fragment.View.Visibility = hide ? ViewStates.Gone : ViewStates.Visible;
                            op.Fragment.OnHiddenChanged(hide);
                        }
                        break;
                }
            }
            if (t.AddToBack) { BackStack.Add(t); BackStackChanged?.Invoke(this, System.EventArgs.Empty); }
            activity.InvalidateOptionsMenu();
        }

        void AddFragment(TFragment f, int container, string tag)
        {
            // A second add is silently skipped; Android throws IllegalStateException for a
            // fragment already added.
            if (added.Contains(f)) return;
            f.Activity = activity; f.FragmentManager = (TManager)this; f.ParentFragment = parent;
            f.Id = container; f.Tag = tag ?? f.Tag; f.IsAdded = true; f.IsRemoving = false; f.IsDetached = false;
            added.Add(f);
            // the container is looked up once the host's view exists (a child added while its parent makes its view)
            f.ContainerInternal = hostState >= 2 ? Container(container) : null;
            MoveTo(f, hostState);
        }

        // a fragment removed by a transaction that goes to the back stack keeps existing (only its view is destroyed),
        // as on Android in every family; it comes back when the transaction is popped
        void RemoveFragment(TFragment f, bool toBackStack = false)
        {
            if (!added.Contains(f)) return;
            f.IsRemoving = true;
            MoveTo(f, toBackStack ? System.Math.Min(f.StateInternal, 1) : 0);
            added.Remove(f);
            f.IsAdded = false;
        }

        void MoveTo(TFragment f, int target)
        {
            while (f.StateInternal < target)
            {
                switch (f.StateInternal)
                {
                    case 0:
                        f.OnAttach((Android.Content.Context)activity);
#pragma warning disable CS0612
                        f.OnAttach((Android.App.Activity)activity);
#pragma warning restore CS0612
                        // Saved state is never handed back: OnCreate and the view callbacks always
                        // get null, where Android passes the saved bundle after recreation.
                        f.OnCreate(f.Arguments == null ? null : null);
                        f.StateInternal = 1;
                        break;
                    case 1:
                        var inflater = LayoutInflater.From(activity);
                        f.ContainerInternal = f.ContainerInternal ?? Container(f.Id);
                        f.DialogPartInternal?.BeforeCreateView();
                        f.View = f.OnCreateView(inflater, f.ContainerInternal, null);
                        if (f.View != null)
                        {
                            if (f.ContainerInternal != null && f.View.Parent == null) f.ContainerInternal.AddView(f.View);
                            ActivityThread.PutUp(f.View);
                            if (f.IsHidden) f.View.Visibility = ViewStates.Gone;
                            f.OnViewCreated(f.View, null);
                        }
                        f.OnActivityCreated(null);
                        f.StateInternal = 2;
                        f.DialogPartInternal?.AfterViewCreated();
                        break;
                    case 2: f.StateInternal = 3; f.OnStart(); break;
                    case 3: f.StateInternal = 4; f.IsResumed = true; f.OnResume(); break;
                }
                f.ChildManagerIfAny?.ParentMoved(f.StateInternal);
            }
            while (f.StateInternal > target)
            {
                f.ChildManagerIfAny?.ParentMoved(f.StateInternal - 1);
                switch (f.StateInternal)
                {
                    case 4: f.IsResumed = false; f.OnPause(); f.StateInternal = 3; break;
                    case 3: f.OnStop(); f.StateInternal = 2; break;
                    case 2:
                        f.OnDestroyView();
                        if (f.View?.Parent is ViewGroup g) g.RemoveView(f.View);
                        f.DialogPartInternal?.BeforeViewDestroyed();
                        f.View = null;
                        f.StateInternal = 1;
                        break;
                    case 1: f.OnDestroy(); f.OnDetach(); f.StateInternal = 0; break;
                }
            }
        }

        internal void ParentMoved(int state)
        {
            hostState = state;
            foreach (var f in added.ToList()) MoveTo(f, state);
            // (androidx) transactions a parent committed while creating its view run before it starts (as on Android)
            if (RunsPendingWithParentView && state >= 2 && pending.Count > 0) ExecutePendingTransactions();
        }

        public void OnActivityLifecycle(string step)
        {
            int s = step switch { "create" => 1, "start" => 3, "resume" => 4, "pause" => 3, "stop" => 2, "destroy" => 0, _ => hostState };
            if (step == "start" || step == "resume") ExecutePendingTransactions();
            if (step == "create") { hostState = 2; ExecutePendingTransactions(); return; }
            if (step == "stop") s = 2;
            ParentMoved(s);
        }

        public void CreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            foreach (var f in added.Where(f => f.HasOptionsMenu && !f.IsHidden).ToList()) f.OnCreateOptionsMenu(menu, inflater);
        }
        public bool OptionsItemSelected(IMenuItem item) => added.Where(f => f.HasOptionsMenu && !f.IsHidden).ToList().Any(f => f.OnOptionsItemSelected(item));
        /// <summary>
        /// Does nothing, so fragments never get results; Android routes a fragment's own request
        /// back to its OnActivityResult.
        /// </summary>
        public void ActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data) { }

        public void PopBackStack() => ActivityThread.Post(() => PopBackStackImmediate());
        /// <summary>
        /// Name and flags are ignored and only the top entry is popped; Android pops back to the
        /// named entry.
        /// </summary>
        public void PopBackStack(string name, int flags) => ActivityThread.Post(() => PopBackStackImmediate());
        public bool PopBackStackImmediate()
        {
            ExecutePendingTransactions();
            if (BackStack.Count == 0) return false;
            var t = BackStack[BackStack.Count - 1];
            BackStack.RemoveAt(BackStack.Count - 1);
            foreach (var op in Enumerable.Reverse(t.Ops))
            {
                switch (op.Kind)
                {
                    case FragmentOpKind.Add: RemoveFragment(op.Fragment); break;
                    case FragmentOpKind.Replace:
                        RemoveFragment(op.Fragment);
                        foreach (var f in op.Removed) AddFragment(f, op.Container, f.Tag);
                        break;
                    case FragmentOpKind.Remove:
                    case FragmentOpKind.Detach: AddFragment(op.Fragment, op.Fragment.Id, op.Fragment.Tag); break;
                    // Reversing Show or Hide skips OnHiddenChanged, which Android also calls on a
                    // pop.
                    case FragmentOpKind.Show: op.Fragment.IsHidden = true; if (op.Fragment.View != null) op.Fragment.View.Visibility = ViewStates.Gone; break;
                    case FragmentOpKind.Hide: op.Fragment.IsHidden = false; if (op.Fragment.View != null) op.Fragment.View.Visibility = ViewStates.Visible; break;
                }
            }
            BackStackChanged?.Invoke(this, System.EventArgs.Empty);
            return true;
        }
    }
}
