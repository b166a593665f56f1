// Stand-in for com.google.android.material.bottomsheet.BottomSheetDialogFragment: a dialog fragment (shown as a dialog).
using System;
using Android.Runtime;

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetDialogFragment : AndroidX.Fragment.App.DialogFragment
    {
        public BottomSheetDialogFragment() { }
        protected BottomSheetDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
