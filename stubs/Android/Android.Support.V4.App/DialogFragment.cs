// Stand-in for android.support.v4.app DialogFragment: Show adds it to the manager and shows its Dialog (OnCreateDialog, or a
// plain dialog holding OnCreateView's view); Dismiss closes the dialog and removes the fragment.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View; // Android.Support.V4.View is a namespace too
    public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener, IDialogInterfaceOnCancelListener
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;
        public bool ShowsDialog { get; set; } = true;
        bool dismissed;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public virtual void OnDismiss(IDialogInterface dialog) { if (!dismissed) Dismiss(); }
        public virtual void OnCancel(IDialogInterface dialog) { }
        public void SetStyle(int style, int theme) { }

        public virtual void Show(FragmentManager manager, string tag)
        {
            dismissed = false;
            manager.BeginTransaction().Add(this, tag).Commit();
        }
        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            dismissed = false;
            return transaction.Add(this, tag).Commit();
        }
        public void ShowNow(FragmentManager manager, string tag) { dismissed = false; manager.BeginTransaction().Add(this, tag).CommitNow(); }

        internal override void BeforeCreateViewInternal()
        {
            if (ShowsDialog) Dialog = OnCreateDialog(null);
        }

        internal override void AfterViewCreatedInternal()
        {
            if (!ShowsDialog || Dialog == null) return;
            if (View != null) Dialog.SetContentView(View);
            Dialog.SetCancelable(Cancelable);
            Dialog.SetOnDismissListener(this);
            Dialog.SetOnCancelListener(this);
            Dialog.Show();
        }

        internal override void BeforeViewDestroyedInternal()
        {
            if (Dialog != null && Dialog.IsShowing) { dismissed = true; Dialog.Dismiss(); }
        }

        public virtual void Dismiss()
        {
            if (dismissed) return;
            dismissed = true;
            if (Dialog != null && Dialog.IsShowing) Dialog.Dismiss();
            if (IsAdded) FragmentManager.BeginTransaction().Remove(this).CommitNow();
        }
        public void DismissAllowingStateLoss() => Dismiss();

        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
        public const int StyleNoFrame = 2;
    }
}
