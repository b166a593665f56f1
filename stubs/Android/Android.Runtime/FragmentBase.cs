// Stand-in machinery: the Fragment of android.app, android.support.v4.app and androidx.fragment.app (each family's
// Fragment derives from this): lifecycle driven by its FragmentManager; OnCreateView's view goes into the container.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Runtime
{
    public abstract class FragmentBase<TActivity, TFragment, TManager, TTransaction> : Java.Lang.Object
        where TActivity : Activity
        where TFragment : FragmentBase<TActivity, TFragment, TManager, TTransaction>
        where TManager : FragmentManagerBase<TActivity, TFragment, TManager, TTransaction>
        where TTransaction : FragmentTransactionBase<TActivity, TFragment, TManager, TTransaction>
    {
        TManager childManager;
        private protected FragmentBase() { }
        private protected FragmentBase(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        private protected abstract TManager NewChildManager();

        public TActivity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public bool IsAdded { get; internal set; }
        public bool IsHidden { get; internal set; }
        public bool IsDetached { get; internal set; }
        public bool IsRemoving { get; internal set; }
        public bool IsResumed { get; internal set; }
        /// <summary>
        /// Android also requires the view to be attached to a window.
        /// </summary>
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.Visibility == ViewStates.Visible;
        public bool RetainInstance { get; set; }
        public bool HasOptionsMenu { get; private protected set; }
        public TManager FragmentManager { get; internal set; }
        public TManager ChildFragmentManager => childManager ??= NewChildManager();
        public TFragment ParentFragment { get; internal set; }
        public Android.Content.Res.Resources Resources => Activity.Resources;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);
        internal int StateInternal;

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);
        /// <summary>
        /// Answers on the UI queue with every permission granted; Android asks the user and can
        /// report denials.
        /// </summary>
        public void RequestPermissions(string[] permissions, int requestCode) =>
            ActivityThread.Post(() => OnRequestPermissionsResult(requestCode, permissions, Array.ConvertAll(permissions, p => Android.Content.PM.Permission.Granted)));

        public virtual void OnAttach(Context context) { }
        [Obsolete] public virtual void OnAttach(Android.App.Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }

        // ---- DialogFragment (each family's DialogFragment sets DialogPartInternal and names the two listeners) ----
        public Dialog Dialog => DialogPartInternal.Dialog;
        public bool Cancelable { get => DialogPartInternal.Cancelable; set => DialogPartInternal.Cancelable = value; }
        public bool ShowsDialog { get => DialogPartInternal.ShowsDialog; set => DialogPartInternal.ShowsDialog = value; }
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public virtual void OnDismiss(IDialogInterface dialog) { if (!DialogPartInternal.Dismissed) Dismiss(); }
        public virtual void OnCancel(IDialogInterface dialog) { }
        /// <summary>
        /// Ignored; Android applies the style and theme to the dialog it makes.
        /// </summary>
        public void SetStyle(int style, int theme) { }
        public virtual void Show(TManager manager, string tag) => DialogPartInternal.Show(manager.BeginTransaction(), tag, false);
        public virtual int Show(TTransaction transaction, string tag) => DialogPartInternal.Show(transaction, tag, false);
        public virtual void Dismiss() => DialogPartInternal.Dismiss();

        internal TManager ChildManagerIfAny => childManager;
        internal ViewGroup ContainerInternal;
        internal DialogPart DialogPartInternal; // set by each family's DialogFragment
        public override string ToString() => GetType().Name + (Tag != null ? " (" + Tag + ")" : "");

        /// <summary>A DialogFragment's dialog: made before its view, shown with it, closed when it goes or on Dismiss.</summary>
        internal sealed class DialogPart
        {
            readonly TFragment owner;
            readonly Func<Dialog> create;
            internal Dialog Dialog;
            internal bool Cancelable = true, ShowsDialog = true, Dismissed;
            internal DialogPart(TFragment owner, Func<Dialog> create) { this.owner = owner; this.create = create; }

            internal int Show(TTransaction transaction, string tag, bool now)
            {
                Dismissed = false;
                transaction.Add(owner, tag);
                if (!now) return transaction.Commit();
                transaction.CommitNow();
                return 0;
            }

            internal void BeforeCreateView() { if (ShowsDialog) Dialog = create(); }

            internal void AfterViewCreated()
            {
                if (!ShowsDialog || Dialog == null) return;
                if (owner.View != null) Dialog.SetContentView(owner.View);
                Dialog.SetCancelable(Cancelable);
                Dialog.SetOnDismissListener((IDialogInterfaceOnDismissListener)owner);
                Dialog.SetOnCancelListener((IDialogInterfaceOnCancelListener)owner);
                Dialog.Show();
            }

            internal void BeforeViewDestroyed()
            {
                if (Dialog != null && Dialog.IsShowing) { Dismissed = true; Dialog.Dismiss(); }
            }

            internal void Dismiss()
            {
                if (Dismissed) return;
                Dismissed = true;
                if (Dialog != null && Dialog.IsShowing) Dialog.Dismiss();
                // Removes the fragment at once; Android's Dismiss commits the removal to run
                // later, and only DismissNow does it at once.
                if (owner.IsAdded) owner.FragmentManager.BeginTransaction().Remove(owner).CommitNow();
            }
        }
    }
}
