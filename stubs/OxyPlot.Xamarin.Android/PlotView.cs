// Stand-in for OxyPlot.Xamarin.Android.PlotView: a plain view holding its PlotModel (nothing is drawn).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using OxyPlot;

namespace OxyPlot.Xamarin.Android
{
    public class PlotView : global::Android.Views.View
    {
        PlotModel model;

        public PlotView(Context context) : base(context) { }
        public PlotView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public PlotView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected PlotView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public PlotModel Model
        {
            get => model;
            set
            {
                model = value;
                InvalidatePlot(true);
            }
        }

        /// <summary>Brings the model's axes and data up to date, as a redraw would.</summary>
        public void InvalidatePlot(bool updateData = true)
        {
            ((IPlotModel)model)?.Update(updateData);
        }
    }
}
