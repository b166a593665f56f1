/*
 * A view saved state that carries a SparseArray of child view states alongside the base state,
 * written to and read from a Parcel.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Express.Droid.CustomControls
{
    public class SavedState : View.BaseSavedState
    {
        public SparseArray ChildrenStates { get; set; } = new SparseArray();

        public SavedState(IParcelable superState) : base(superState)
        {
        }

        SavedState(Parcel input, ClassLoader classLoader) : base(input)
        {
            // The base constructor reads the super state first, matching the order WriteToParcel
            // writes in.
            ChildrenStates = input.ReadSparseArray(classLoader);
        }

        public override void WriteToParcel(Parcel dest, [GeneratedEnum] ParcelableWriteFlags flags)
        {
            base.WriteToParcel(dest, flags);
            dest.WriteSparseArray(ChildrenStates);
        }
    }
}
