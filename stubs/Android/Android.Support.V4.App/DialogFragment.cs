// Stand-in for android.support.v4.app DialogFragment: Show adds it to the manager and shows its Dialog (OnCreateDialog, or a
// plain dialog holding OnCreateView's view); Dismiss closes the dialog and removes the fragment (all in FragmentBase).
using System;
using Android.Content;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener, IDialogInterfaceOnCancelListener
    {
        public DialogFragment() { DialogPartInternal = new DialogPart(this, () => OnCreateDialog(null)); }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { DialogPartInternal = new DialogPart(this, () => OnCreateDialog(null)); }
    }
}
