/*
 * Sizes a ListView to the summed height of all its rows plus dividers.
 */
using System;
using Android.Views;
using Android.Widget;

namespace Express.Droid.Helpers
{
    public class Utility
    {
        public static void SetListViewHeightBasedOnChildren(ListView listView)
        {
            // A null list or a list without an adapter is left unchanged.
            var adapter = listView?.Adapter;

            if (adapter == null)
            {
                return;
            }

            int totalHeight = 0;
            // Rows may be at most as wide as the list's current width.
            var desiredWidth =
                View.MeasureSpec.MakeMeasureSpec(listView.Width, MeasureSpecMode.AtMost);

            for (int i = 0; i < adapter.Count; i++)
            {
                // Passing null as the recycled view makes the adapter create a fresh view for
                // every row.
                View listItem = adapter.GetView(i, null, listView);
                // A measure spec of 0 is Unspecified, so each row takes its natural height.
                listItem.Measure(desiredWidth, 0);
                totalHeight += listItem.MeasuredHeight;
            }

            var par = listView.LayoutParameters;
            // Counts one divider between each pair of rows, for example three 50 px rows with 2 px
            // dividers give 154. An empty adapter gives 0.
            par.Height = totalHeight + (listView.DividerHeight * Math.Max(0, adapter.Count - 1));
            listView.LayoutParameters = par;
            listView.RequestLayout();
        }
    }
}
