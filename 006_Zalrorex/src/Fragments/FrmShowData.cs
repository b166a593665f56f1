/*
 * Shows the device's readings as a paged table. OnCreateView splits the readings of channel 0 into
 * pages of rowSize rows, adds one numbered button per page to a scrolling strip, and loads page 0.
 * addItem rebuilds the shared row list for a page, adding a header row on page 0 and a second
 * value column when the device has two DataInfo entries. setView then binds that list with the
 * adapter that matches the column count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using OxyPlot.Xamarin.Android;
using System.Diagnostics;
using Java.IO;
using Android.Support.V4.App;

namespace Zalrorex.Fragments
{
   public class FrmShowData : Android.Support.V4.App.Fragment
   {
      LinearLayout mLinearScroll;
      ListView mListView;
      DataMaxi dataMAxi;
      /// <summary>
      /// Reused for every page; addItem clears it before filling, so the adapter only ever sees one
      /// page.
      /// </summary>
      List<DataMaxi> listMaxiTemp;
      USBDevice dev;
      /// <summary>
      /// Rows per page.
      /// </summary>
      int rowSize = 33;
      /// <summary>
      /// Page count, set in OnCreateView before the first addItem call.
      /// </summary>
      int size;
      public FrmShowData( USBDevice dev)
      {
         this.dev = dev;
      }

      public FrmShowData()
      {

      }
      public override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);

         listMaxiTemp = new List<DataMaxi>();
      }

      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
      {
         View v = inflater.Inflate(Resource.Layout.DatafromDevice, container, false);
         if (dev == null)
         {
            return v;
         }

         mLinearScroll = v.FindViewById<LinearLayout>(Resource.Id.lnScroll);
         mListView = v.FindViewById<ListView>(Resource.Id.listdatafromDevice);



         // Ceiling division: 100 readings at 33 per page gives 3 full pages plus 1 partial page,
         // so 4 buttons. With no readings size is 0, and addItem(0) reads no rows.
         size = dev.myChannelInfo[0].channelData.Count / rowSize;
         if (dev.myChannelInfo[0].channelData.Count % rowSize != 0)
         {
            size = size + 1;
         }

         for (int i = 0; i < size; i++)
         {
            Button mBtnPage = new Button(Context);
            LinearLayout.LayoutParams LLparams = new LinearLayout.LayoutParams(120, ViewGroup.LayoutParams.WrapContent);
            LLparams.SetMargins(5, 2, 2, 2);
    
            mBtnPage.SetTextColor(Android.Graphics.Color.White);
            // The button Id carries its zero-based page index, which the click handler passes
            // straight to addItem; the label shows it one-based.
            mBtnPage.Id = i;
            mBtnPage.Text = (i + 1).ToString();
            mLinearScroll.AddView(mBtnPage, LLparams);
            mBtnPage.Click += BtnPage_Click;

         }

         addItem(0);
         return v;
      }
      private void BtnPage_Click(object sender, EventArgs e)
      {
         Button btn = (Button)sender;
         addItem(btn.Id);
      }
      /// <summary>
      /// Page btnId starts at reading btnId * rowSize. The last page (btnId &gt;= size - 1) reads
      /// to the end of channel 0, so at 100 readings and 33 per page its single remaining reading
      /// still shows. Earlier pages read exactly rowSize readings.
      /// </summary>
      private void addItem(int btnId)
      {
         listMaxiTemp.Clear();
         string tempLabel;
         string rtdLabel;
         // Only page 0 gets the header row, so it shows one more row than the other pages.
         if (btnId == 0)
         {
            tempLabel = "Ambient Temp (°" + dev.unit + ")";
            // The second column title follows the device type: humidity for "rh" models, probe
            // temperature otherwise.
            if (dev.deviceType.Contains("rh"))
            { rtdLabel = "Humidity (%)"; }
            else
            { rtdLabel = "Probe Temp (°" + dev.unit + ")"; }

            dataMAxi = new DataMaxi();
            dataMAxi.index = "Pos";
            dataMAxi.time = "Time";
            dataMAxi.ntcTemp = tempLabel;
            if (dev.DataInfo.Count > 1)
            {
               dataMAxi.rtdTemp = rtdLabel;
            }
            listMaxiTemp.Add(dataMAxi);
         }

         if (btnId >= size - 1)
         {
            if (dev.DataInfo.Count > 1)
            {
               for (int i = btnId * rowSize; i < dev.myChannelInfo[0].channelData.Count; i++)
               {
                  dataMAxi = new DataMaxi();
                  dataMAxi.index = (i + 1).ToString();
                  // Row times follow the same rule as the chart: startofGraph plus intervalTime
                  // seconds per reading index.
                  dataMAxi.time = dev.startofGraph.AddSeconds(i * dev.intervalTime).ToString();
                  dataMAxi.ntcTemp = dev.myChannelInfo[0].channelData[i].ToString();
                  dataMAxi.rtdTemp = dev.myChannelInfo[1].channelData[i].ToString();
                  listMaxiTemp.Add(dataMAxi);
               }
            }
            else
            {
               for (int i = btnId * rowSize; i < dev.myChannelInfo[0].channelData.Count; i++)
               {
                  dataMAxi = new DataMaxi();
                  dataMAxi.index = (i + 1).ToString();
                  dataMAxi.time = dev.startofGraph.AddSeconds(i * dev.intervalTime).ToString();
                  dataMAxi.ntcTemp = dev.myChannelInfo[0].channelData[i].ToString();
                  listMaxiTemp.Add(dataMAxi);
               }
            }

         }
         else
         {
            int start = btnId * rowSize;

            if (dev.DataInfo.Count > 1)
            {
               for (int j = start; j < start + rowSize; j++)
               {
                  dataMAxi = new DataMaxi();
                  dataMAxi.index = (j + 1).ToString();
                  dataMAxi.time = dev.startofGraph.AddSeconds(j * dev.intervalTime).ToString();
                  dataMAxi.ntcTemp = dev.myChannelInfo[0].channelData[j].ToString();
                  dataMAxi.rtdTemp = dev.myChannelInfo[1].channelData[j].ToString();
                  listMaxiTemp.Add(dataMAxi);
               }
            }
            else
            {
               for (int j = start; j < start + rowSize; j++)
               {
                  dataMAxi = new DataMaxi();
                  dataMAxi.index = (j + 1).ToString();
                  dataMAxi.time = dev.startofGraph.AddSeconds(j * dev.intervalTime).ToString();
                  dataMAxi.ntcTemp = dev.myChannelInfo[0].channelData[j].ToString();
                  listMaxiTemp.Add(dataMAxi);
               }
            }

         }



         setView();

      }

      private void setView()
      {

         // Picks MyAdapter2 for a single DataInfo entry and MyAdapter otherwise, matching whether
         // the rows carry rtdTemp.
         if (dev.DataInfo.Count == 1)
         {
            mListView.Adapter = new MyAdapter2(this.Activity, listMaxiTemp);
         }
         else
         {
            mListView.Adapter = new MyAdapter(this.Activity, listMaxiTemp);
         }

      }

   }
}
