/*
 * Draws the device's readings as a time chart with OxyPlot. OnCreateView builds a PlotModel from
 * the USBDevice and publishes the view through the static plotViewModel property. CreatePlotModel
 * sets a date-time X axis and a temperature Y axis whose range is padded 10 units beyond the data.
 * For PEXO-53rh it adds a right-hand humidity axis and relabels the series. It then plots one or
 * two series depending on how many DataInfo entries the device has, timing each point from
 * startofGraph plus a fixed interval per reading index.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using OxyPlot;
using OxyPlot.Xamarin.Android;
using OxyPlot.Axes;
using OxyPlot.Series;

using Java.IO;

using Org.Xmlpull.V1;
using Android.Util;
using Android.Support.V4.App;

namespace Zalrorex.Fragments
{
   public class FragmentTemp_Graph : Android.Support.V4.App.Fragment
   {
      /// <summary>
      /// Null when the fragment was made through the parameterless constructor; OnCreateView then
      /// shows an empty layout.
      /// </summary>
      USBDevice dev;
      /// <summary>
      /// Static, so the latest created plot view is reachable from other classes. Each new view
      /// made with a device replaces it.
      /// </summary>
      public static PlotView plotViewModel { get; private set; }
      public FragmentTemp_Graph( USBDevice dev)
      {
         this.dev = dev;
      }

      public FragmentTemp_Graph()
      {

      }

      public override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);
         // Keeps this instance across configuration changes such as rotation, so dev survives
         // instead of being lost to a fresh parameterless construction.
         RetainInstance = true;


      }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         View v = inflater.Inflate(Resource.Layout.plotviewlayout, container, false);
         if (dev == null)
         {
            return v;
         }
         plotViewModel = v.FindViewById<OxyPlot.Xamarin.Android.PlotView>(Resource.Id.plotViewModel);
         plotViewModel.Model = CreatePlotModel();
         return v;
      }

      private PlotModel CreatePlotModel()
      {

         PlotModel plot = new PlotModel();
         plot.Legends.Add(new OxyPlot.Legends.Legend { LegendPosition = OxyPlot.Legends.LegendPosition.BottomRight, LegendOrientation = OxyPlot.Legends.LegendOrientation.Horizontal });
         plot.IsLegendVisible = true;
         plot.PlotType = OxyPlot.PlotType.Polar;
         DateTimeAxis dateAxis = new DateTimeAxis
         {
            Position = AxisPosition.Bottom,
            StringFormat = "MM / dd / yy HH:mm:ss",
            IntervalLength = 105,
            Key = "XAxis",
            MajorGridlineStyle = LineStyle.Dash,
            MajorGridlineThickness = 1,
            MajorGridlineColor = OxyColors.RosyBrown,
         };
         double maxY1, minY1;
         // With two entries, the left axis spans both channels, except on PEXO-53rh, whose second
         // channel gets its own axis. For example, maxima of 30 and 25 give a top of 40, and
         // minima of 12 and 8 give a bottom of -2. Max and Min throw on an empty list, so each
         // channel read here needs at least one reading.
         if (dev.DataInfo.Count > 1)
         {
            if (dev.deviceType == "PEXO-53rh")
            {
               maxY1 = dev.myChannelInfo[0].channelData.Max() + 10;
               minY1 = dev.myChannelInfo[0].channelData.Min() - 10;
            }
            else
            {
               maxY1 = dev.myChannelInfo[0].channelData.Max() > dev.myChannelInfo[1].channelData.Max() ? dev.myChannelInfo[0].channelData.Max() + 10 : dev.myChannelInfo[1].channelData.Max() + 10;
               minY1 = dev.myChannelInfo[0].channelData.Min() > dev.myChannelInfo[1].channelData.Min() ? dev.myChannelInfo[1].channelData.Min() - 10 : dev.myChannelInfo[0].channelData.Min() - 10;
            }
         }
         else
         {
            maxY1 = dev.myChannelInfo[0].channelData.Max() + 10;
            minY1 = dev.myChannelInfo[0].channelData.Min() - 10;
         }
         LinearAxis voltageAxis = new LinearAxis
         {
            Position = AxisPosition.Left,
            Title = "Temperature",
            Unit = "°" + dev.unit,
            Key = "Y1Axis",
            AxislineThickness = 2,
            Maximum = maxY1,
            Minimum = minY1,
            MajorGridlineColor = OxyColors.RosyBrown,
            MajorGridlineThickness = 1,
            MajorGridlineStyle = LineStyle.Dash
         };
         plot.Axes.Add(dateAxis);
         plot.Axes.Add(voltageAxis);

         // The right axis is keyed "Y2Axis" so the humidity series can bind to it instead of the
         // temperature axis.
         if (dev.deviceType == "PEXO-53rh")
         {
            LinearAxis humiAxis = new LinearAxis
            {
               Position = AxisPosition.Right,
               Title = "Humidity",
               Unit = "%",
               Key = "Y2Axis",
               AxislineThickness = 2,
               Maximum = dev.myChannelInfo[1].channelData.Max() + 10,
               Minimum = dev.myChannelInfo[1].channelData.Min() - 10
            };
            plot.Axes.Add(humiAxis);
         }


         LineSeries lineSeriesRect = new LineSeries();
         lineSeriesRect.XAxisKey = "XAxis";
         lineSeriesRect.YAxisKey = "Y1Axis";
         lineSeriesRect.Title = "Ambient";

         // Series titles and axis keys depend on the model. PEXO-53rh gets a humidity series on
         // Y2Axis; other models get a probe temperature series that shares Y1Axis.
         LineSeries lineSeriesCurv = new LineSeries();
         if (dev.deviceType == "PEXO-53rh")
         {
            lineSeriesCurv.YAxisKey = "Y2Axis";
            lineSeriesCurv.XAxisKey = "XAxis";

            lineSeriesCurv.Title = "Humidity ";
            lineSeriesRect.Title = "Temperature";
         }
         else
         {
            lineSeriesCurv.YAxisKey = "Y1Axis";
            lineSeriesCurv.XAxisKey = "XAxis";
            lineSeriesCurv.Title = "Probe ";
         }


         if (dev.DataInfo.Count > 1)
         {
            // Point i sits at startofGraph + intervalTime * i seconds; with intervalTime 60,
            // reading 3 lands 180 seconds after the start. Channel 1 is indexed by channel 0's
            // count, so it must hold at least as many readings.
            for (int i = 0; i < dev.myChannelInfo[0].channelData.Count; i++)
            {
               lineSeriesRect.Points.Add(new DataPoint(DateTimeAxis.ToDouble(dev.startofGraph.AddSeconds(dev.intervalTime * i)), dev.myChannelInfo[0].channelData[i]));
               lineSeriesCurv.Points.Add(new DataPoint(DateTimeAxis.ToDouble(dev.startofGraph.AddSeconds(i * dev.intervalTime)), dev.myChannelInfo[1].channelData[i]));
            }
            plot.Series.Add(lineSeriesRect);
            plot.Series.Add(lineSeriesCurv);
         }
         else
         {
            for (int i = 0; i < dev.myChannelInfo[0].channelData.Count; i++)
            {
               lineSeriesRect.Points.Add(new DataPoint(DateTimeAxis.ToDouble(dev.startofGraph.AddSeconds(dev.intervalTime * i)), dev.myChannelInfo[0].channelData[i]));
            }
            plot.Series.Add(lineSeriesRect);
         }

         // The axis title reads the point at Count - 1, so at least one reading is needed.
         plot.Axes[0].Title = "Model: " + dev.loggerName +
            ", Record from: " + DateTimeAxis.ToDateTime(lineSeriesRect.Points[0].X) + " to " + DateTimeAxis.ToDateTime(lineSeriesRect.Points[dev.myChannelInfo[0].channelData.Count - 1].X);
         return plot;
      }
   }
}
