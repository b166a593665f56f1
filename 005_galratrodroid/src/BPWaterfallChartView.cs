/*
 * Chart view backed by a BPWaterfallChartViewModel that lets callers set the selected entry by
 * index and then redraw.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using galratro.application;

namespace galratro.droid
{
    [Android.Runtime.Register("galratro.droid.BPWaterfallChartView")]
    public class BPWaterfallChartView : ChartViewBase
    {
        protected override ChartViewModelBase Model => new BPWaterfallChartViewModel(core);

        public BPWaterfallChartView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// The cast throws InvalidCastException unless the stored model is a
        /// WaterfallChartViewModel; the index is stored as given.
        /// </summary>
        public void SelectedItem(int index)
        {
            ((WaterfallChartViewModel)this.model).SelectedIndex = index;
            // Invalidate schedules a redraw so the new selection shows.
            this.Invalidate();
        }
    }
}
