// Stand-in for com.google.android.material.bottomsheet.BottomSheetBehavior: the state of a bottom sheet; state changes
// go to the callback.
using System.Collections.Generic;

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetBehavior : Java.Lang.Object
    {
        public const int StateSettling = 2;
        public const int StateExpanded = 3;
        public const int StateCollapsed = 4;
        public const int StateHidden = 5;

        static readonly Dictionary<global::Android.Views.View, BottomSheetBehavior> behaviors = new Dictionary<global::Android.Views.View, BottomSheetBehavior>();
        readonly global::Android.Views.View sheet;
        BottomSheetCallback callback;
        int state = StateCollapsed;

        BottomSheetBehavior(global::Android.Views.View sheet) { this.sheet = sheet; }

        /// <summary>
        /// Any view gets a behavior here, kept per view; the real From throws unless the view's
        /// CoordinatorLayout layout params hold a BottomSheetBehavior.
        /// </summary>
        public static BottomSheetBehavior From(global::Android.Views.View view)
        {
            lock (behaviors)
            {
                if (!behaviors.TryGetValue(view, out var b)) behaviors[view] = b = new BottomSheetBehavior(view);
                return b;
            }
        }

        public int State
        {
            get => state;
            // Jumps straight to the new state with no settling step or animation in between.
            set
            {
                if (state == value) return;
                state = value;
                callback?.OnStateChanged(sheet, value);
                callback?.OnSlide(sheet, value == StateExpanded ? 1f : 0f);
            }
        }

        public int PeekHeight { get; set; }
        public bool Hideable { get; set; }

        public void SetBottomSheetCallback(BottomSheetCallback callback) => this.callback = callback;

        public abstract class BottomSheetCallback : Java.Lang.Object
        {
            public abstract void OnStateChanged(global::Android.Views.View bottomSheet, int newState);
            public abstract void OnSlide(global::Android.Views.View bottomSheet, float slideOffset);
        }
    }
}
