/*
 * Extension helpers: one turns a map LatLng into the API's coordinate object, and one scrolls a
 * RecyclerView smoothly to an adapter position after a short delay.
 */
using Android.Gms.Maps.Model;
using AndroidX.RecyclerView.Widget;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using System.Drawing;
using Android.Views;

namespace Express.Droid.Extensions
{
    public static class Extensions
    {
        public static ICoordinates ToCoordinates(this LatLng point)
        {
            return new Coordinates
            {
                Latitude = point.Latitude,
                Longitude = point.Longitude
            };
        }

        public static void ScrollToIndex(this RecyclerView recyclerView, ViewGroup parentView, int index)
        {
            // Only positions whose view holder is currently bound get scrolled; for any other
            // index the method returns without doing anything.
            if (recyclerView.FindViewHolderForAdapterPosition(index)?.ItemView == null)
            {
                return;
            }

            var globalRectRecyclerView = new Android.Graphics.Rect();
            recyclerView.GetGlobalVisibleRect(globalRectRecyclerView);

            var drawingRect = new Android.Graphics.Rect();
            recyclerView.GetDrawingRect(drawingRect);
            parentView.OffsetDescendantRectToMyCoords(recyclerView, drawingRect);

            // The smooth scroll is posted to run 150 ms later rather than at once.
            recyclerView.PostDelayed(() => recyclerView.SmoothScrollToPosition(index), TIME_DELAY);
        }

        private static int TIME_DELAY = 150;
    }
}
