// Stand-in for android.support.v4.app DialogFragment: Show adds it to the manager and shows its Dialog (OnCreateDialog, or a
// plain dialog holding OnCreateView's view); Dismiss closes the dialog and removes the fragment (FragmentBase.DialogPart).
using System;
using Android.Content;
using Android.OS;
using Android.App;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener, IDialogInterfaceOnCancelListener
    {
        public DialogFragment() { DialogPartInternal = new DialogPart(this, () => OnCreateDialog(null)); }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { DialogPartInternal = new DialogPart(this, () => OnCreateDialog(null)); }

        public Dialog Dialog => DialogPartInternal.Dialog;
        public bool Cancelable { get => DialogPartInternal.Cancelable; set => DialogPartInternal.Cancelable = value; }
        public bool ShowsDialog { get => DialogPartInternal.ShowsDialog; set => DialogPartInternal.ShowsDialog = value; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public virtual void OnDismiss(IDialogInterface dialog) { if (!DialogPartInternal.Dismissed) Dismiss(); }
        public virtual void OnCancel(IDialogInterface dialog) { }
        public void SetStyle(int style, int theme) { }

        public virtual void Show(FragmentManager manager, string tag) => DialogPartInternal.Show(manager.BeginTransaction(), tag, false);
        public virtual int Show(FragmentTransaction transaction, string tag) => DialogPartInternal.Show(transaction, tag, false);
        public void ShowNow(FragmentManager manager, string tag) => DialogPartInternal.Show(manager.BeginTransaction(), tag, true);
        public virtual void Dismiss() => DialogPartInternal.Dismiss();
        public void DismissAllowingStateLoss() => Dismiss();

        public const int StyleNormal = 0;
        public const int StyleNoTitle = 1;
        public const int StyleNoFrame = 2;
    }
}
