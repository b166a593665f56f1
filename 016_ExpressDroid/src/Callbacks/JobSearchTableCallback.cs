/*
 * Passes bottom-sheet state changes on through an event. While the sheet slides, it moves the
 * header_faded_linear child to follow the slide. The child's first Y position is stored in
 * _startPositionY, which is NaN until then, and each offset is added to that stored value.
 */
using System;
using Android.Views;
using Google.Android.Material.BottomSheet;

namespace Express.Droid.Callbacks
{
    public class JobSearchTableCallback : BottomSheetBehavior.BottomSheetCallback
    {
        public event EventHandler<int> OnJobSearchTableStateChanged;

        private float _startPositionY = float.NaN;

        public JobSearchTableCallback()
        {
        }

        public override void OnStateChanged(View bottomSheet, int newState)
        {
            OnJobSearchTableStateChanged(this, newState);
        }

        public override void OnSlide(View bottomSheet, float slideOffset)
        {
            float sheetY = bottomSheet.GetY();
            View closeSearchView = bottomSheet.FindViewById(Resource.Id.header_faded_linear);
            if (closeSearchView != null)
            {
                var searchViewY = closeSearchView.GetY();
                if (float.IsNaN(_startPositionY))
                {
                    _startPositionY = searchViewY;
                }

                if (slideOffset > 0 && sheetY > 0)
                {
                    // This is half of the extra distance the offset implies; for example, sheetY
                    // 300 at offset 0.5 gives (300 / 0.5 - 300) / 2 = 150 below the start.
                    var toMove = ((sheetY / (1 - slideOffset)) - sheetY) / 2;
                    closeSearchView.SetY(_startPositionY + toMove);
                }
            }
        }
    }
}
