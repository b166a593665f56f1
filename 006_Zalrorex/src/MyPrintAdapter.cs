/*
 * Produces a multi-page PDF report of one USBDevice for Android printing. OnLayout works out the
 * page count from the number of readings in channel 0 and creates a fresh PrintedPdfDocument.
 * OnWrite then draws each requested page (graph, summary, the first 38 readings, 40-reading middle
 * pages, then the remaining readings) and copies the document to the printer's file descriptor;
 * OnFinish closes it. pageCount and pdfDocument are shared between these callbacks, so OnLayout
 * must run before OnWrite. Every page but the graph page ends with a "Page n/total" footer at
 * (277, 810).
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Pdf;
using Android.OS;
using Android.Print;
using Android.Print.Pdf;
using Android.Runtime;
using Java.IO;
using Java.Lang;
using Orientation = Android.Print.Orientation;

namespace Zalrorex
{
    public class MyPrintAdapter : PrintDocumentAdapter
    {
        Context context;
        PrintedPdfDocument pdfDocument;
        /// <summary>
        /// Total pages from the latest OnLayout, 0 before the first one. OnWrite uses it for loop
        /// bounds and every footer reads it.
        /// </summary>
        int pageCount;
        USBDevice dev;
        int width;
        int height;
        /// <summary>
        /// Reading count of channel 0. OnWrite sets it just before the data pages are drawn, and
        /// those pages depend on it.
        /// </summary>
        int numofData;

        public MyPrintAdapter(Context context,USBDevice dev) : base()
        {
            this.context = context;
            this.dev = dev;
        }

        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
        {
            int total;
           
            // Three fixed pages (graph, summary, and a first data page with up to 38 rows) plus
            // one page per further 40 readings, rounded up. For 100 readings, (100-38)/40 is 1
            // with remainder 22, so total = 1 + 4 = 5. For 78 readings the remainder is 0, so
            // total = 1 + 3 = 4.
            if (dev.myChannelInfo[0].channelData.Count <= 38)
            {
                total = 3;
            }
            else
            {
                if ((dev.myChannelInfo[0].channelData.Count - 38) % 40 == 0)
                {
                    total = ((dev.myChannelInfo[0].channelData.Count - 38) / 40) + 3;
                }
                else
                {
                    total = ((dev.myChannelInfo[0].channelData.Count - 38) / 40) + 4;
                }
            }
            

            width = newAttributes.GetMediaSize().WidthMils; 
            height = newAttributes.GetMediaSize().HeightMils;  
            // A new document is built on every layout so it follows the latest media size and
            // attributes.
            pdfDocument = new PrintedPdfDocument(context, newAttributes);

            // The second argument to OnLayoutFinished reports whether the layout changed. It is
            // true on the first layout, where pageCount is still 0, and afterwards only when the
            // page count differs.
            bool hasNext = (total != pageCount);
            pageCount = total;
            PrintDocumentInfo pdi = new PrintDocumentInfo.Builder("Zalrorex SummaryReport.pdf")
                .SetContentType(PrintContentType.Document)   
                .SetPageCount(pageCount)            
                .Build();
            
            callback.OnLayoutFinished(pdi, hasNext);

        }

        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback)
        {
            // Index of the first reading not shown on page 2; the middle-page loop moves it
            // forward by 40 per page.
            int numIndex = 38;
            if (pageRangesContainPage(0, pages))
            {
                PdfDocument.Page page = pdfDocument.StartPage(0);
                drawGraph(0, page.Canvas);
                pdfDocument.FinishPage(page);
            }

            if (pageRangesContainPage(1, pages))
            {
                PdfDocument.Page page2 = pdfDocument.StartPage(1);
                Canvas canvas = page2.Canvas;
                drawPage2(1, canvas);
                pdfDocument.FinishPage(page2);

            }
            // Assigned before page 2 is drawn because drawDataPage1 reads it.
            numofData = dev.myChannelInfo[0].channelData.Count;
          
            if (pageRangesContainPage(2, pages))
            {
                PdfDocument.Page page3 = pdfDocument.StartPage(2);
                drawDataPage1(2, page3.Canvas);
                pdfDocument.FinishPage(page3);
            }

            // Middle pages exist only above 78 readings (38 on page 2 plus up to 40 on the last
            // page). The loop covers page 3 up to the page before the last.
            if (numofData > 78)
            {
                for (int page = 3; page < pageCount - 1; page++)
                {
                    if (pageRangesContainPage(page, pages))
                    {
                        PdfDocument.Page page4 = pdfDocument.StartPage(page);
                        Canvas canvas2 = page4.Canvas;
                        drawAllData(page, canvas2, numIndex);
                        pdfDocument.FinishPage(page4);
                    }
                    // Advanced even for pages outside the requested ranges, so later pages still
                    // start at the right reading. With 100 readings, page 3 holds indexes 38 to 77
                    // and the last page starts at 78.
                    numIndex += 40;
                }
            }
            // With 38 or fewer readings page 2 is already the last page, so no separate end page
            // is drawn.
            if (numofData > 38)
            {
                int pageEnd = pageCount - 1;
                if (pageRangesContainPage(pageEnd, pages))
                {
                    PdfDocument.Page page5 = pdfDocument.StartPage(pageEnd);
                    drawDataPageEnd(pageEnd, page5.Canvas, numIndex);
                    pdfDocument.FinishPage(page5);
                }
            }

            try
            {
                PdfDocument doc = pdfDocument;
                // Wraps the Java FileOutputStream on the destination descriptor as a .NET Stream.
                OutputStreamInvoker os = new OutputStreamInvoker(new FileOutputStream(destination.FileDescriptor));
             
                // The whole document is first serialised into memory and then written to the
                // descriptor in one call.
                using (var stream = new System.IO.MemoryStream())
                {
                    doc.WriteTo(stream);

                    byte[] data = stream.ToArray();
                    os.Write(data, 0, data.Length);
                }
            }
            catch (System.IO.IOException e)
            {
                // Only System.IO.IOException is reported as a write failure; the method then
                // returns without calling OnWriteFinished.
                callback.OnWriteFailed(e.ToString());
                return;
            }
            // Reports the requested ranges as written.
            callback.OnWriteFinished(pages);
        }

        public override void OnFinish()
        {
            // Releases the document built in OnLayout; another OnLayout must build a new one
            // before any further OnWrite.
            pdfDocument.Close();
            pdfDocument = null;
            base.OnFinish();
        }

        /// <summary>
        /// Ranges include both ends, so a range 2 to 4 matches pages 2, 3 and 4; an empty array
        /// matches no page.
        /// </summary>
        bool pageRangesContainPage(int pageNumber, PageRange[] ranges)
        {
            for (int i = 0; i < ranges.Length; i++)
            {
                if (pageNumber >= ranges[i].Start && pageNumber <= ranges[i].End)
                {
                    return true;
                }
            }
            return false;
        }

        private void drawGraph(int pageNumber, Canvas canvas)
        {
            int startX = 54;
            int startY = 54;
            Android.Graphics.Paint paint = new Android.Graphics.Paint();
            paint.Color = Android.Graphics.Color.DarkBlue;
            paint.TextSize = 20;
            paint.SetTypeface(Android.Graphics.Typeface.Create("", Android.Graphics.TypefaceStyle.BoldItalic));
            
            canvas.DrawText("Northwind Instruments", startX + 162, startY, paint);
            paint.FilterBitmap = true;
            // The scale applies to everything drawn afterwards but not to the title already drawn.
            // The graph bitmap from mFunction.bitmapGraph, placed at (54, 152), lands at about
            // (29.7, 65.4) in page units.
            canvas.Scale(0.55f, 0.43f);
            canvas.DrawBitmap(mFunction.bitmapGraph, startX , startY + 98, paint);
        }

        private void drawPage2(int pageNum, Canvas canvas)
        {
            int startX = 72;
            int startY = 54;
            int titleX = 220;

            //Title
            Android.Graphics.Paint paint = new Android.Graphics.Paint();
            paint.Color = Android.Graphics.Color.DarkBlue;
            paint.TextSize = 20;
            paint.SetTypeface(Android.Graphics.Typeface.Create("", Android.Graphics.TypefaceStyle.BoldItalic));
            canvas.DrawText("SUMMARY", titleX, startY, paint);

            //Logger Info
            startY += 30;
            // From here startY is 84, and every row below is an offset from it: logger info,
            // settings, measurement, per-channel statistics, then the border.
            paint.Color = Android.Graphics.Color.Blue;
            paint.TextSize = 15;
            paint.SetTypeface(Android.Graphics.Typeface.DefaultBold);
            canvas.DrawText("Logger Infomation:", startX - 10, startY, paint);

            Android.Graphics.Paint paintInfo = new Android.Graphics.Paint();
            paintInfo.TextSize = 13;
            paintInfo.Color = Android.Graphics.Color.Black;
            Android.Graphics.Paint paintDataInfo = new Android.Graphics.Paint();
            paintDataInfo.TextSize = 12;
            paintDataInfo.Color = Android.Graphics.Color.Black;
            paintDataInfo.SetTypeface(Android.Graphics.Typeface.DefaultBold);

            string logName = "Logger name: " + dev.deviceType;
            string description = "Description: " + dev.description;
            string serial = "Serial: " + dev.serialNumber;
            string mode = "Configured mode: " + dev.UsageMode;
            string firmware = "Firmware: " + dev.firmwareVersion;

            canvas.DrawText(logName, startX, startY + 20, paintInfo);
            canvas.DrawText(description, startX, startY + 20 + 25, paintInfo);
            // Two-column layout: the left column is at startX (72), the right one 250 further at
            // 322.
            canvas.DrawText(serial, startX + 250, startY + 20 + 25, paintInfo);
            canvas.DrawText(firmware, startX, startY + 20 + 50, paintInfo);
            canvas.DrawText(mode, startX + 250, startY + 20 + 50, paintInfo);

            // Setting Info
            canvas.DrawText("Setting infomation: ", startX - 10, startY + 20 + 80, paint);

            string tempUnit = "Unit: " + dev.myChannelInfo[0].channelUnit;
            string settingTime = "Setting time: " + dev.settingTime.ToString();
            string startDelay = "Start delay: " + dev.startDelay.ToString() + " minute";
            string runMode = "Run mode: " + dev.runMode;
            canvas.DrawText(tempUnit, startX, startY + 20 + 105, paintInfo);
            // Run mode is left out for PEXO-55A.
            if (dev.deviceType != "PEXO-55A")
            {
                canvas.DrawText(runMode, startX + 250, startY + 20 + 105, paintInfo);
            }
            canvas.DrawText(settingTime, startX, startY + 20 + 130, paintInfo);
            canvas.DrawText(startDelay, startX + 250, startY + 20 + 130, paintInfo);


            // Mesurement

            canvas.DrawText("Mesurement: ", startX - 10, startY + 20 + 160, paint);

            string startTime = "Start time: " + dev.startTime.ToString();
            string endTime = "Stop time: " + dev.stopTime.ToString();
            // Custom TimeSpan format with literal unit letters, so 1 day 2 h 3 min 4 s prints as
            // "1d.2h:3m:4s".
            string timeRun = "Elapsed time: " + dev.timeRun.ToString("d\\d\\.h\\h\\:m\\m\\:s\\s", System.Globalization.CultureInfo.InvariantCulture);
            string duration = "Duration: " + dev.durationDay + "days " + dev.durationHour + "hours";
            string intervalTime = "Sample Interval: " + dev.intervalHour + "h " + dev.intervalMin + "m " + dev.intervalSec + "s";
            string numData = "Number of Data: " + dev.myChannelInfo[0].channelData.Count;
            canvas.DrawText(intervalTime, startX, startY + 185 + 20, paintInfo);
            canvas.DrawText(duration, startX + 250, startY + 185 + 20, paintInfo);
            canvas.DrawText(startTime, startX, startY + 185 + 45, paintInfo);
            canvas.DrawText(endTime, startX + 250, startY + 185 + 45, paintInfo);
            canvas.DrawText(timeRun, startX, startY + 185 + 70, paintInfo);
            canvas.DrawText(numData, startX + 250, startY + 185 + 70, paintInfo);

            // Quarantine rows appear only for PEXO-48 and for any type whose name contains "53".
            if (dev.deviceType == "PEXO-48" || dev.deviceType.Contains("53"))
            {
                string quarrent = "Quarantine: " + dev.quarantine;
                string quarrentCount = "Quanrantine counter: " + dev.quarantineCounter;
                canvas.DrawText(quarrent, startX, startY + 185 + 95, paintInfo);
                canvas.DrawText(quarrentCount, startX + 250, startY + 185 + 95, paintInfo);
            }

            int rightTextWidth = 0;

            // A second statistics column header appears only when DataInfo has more than one
            // entry. It reads "Humidity" for PEXO-53rh and "Probe Temp" otherwise.
            if (dev.DataInfo.Count > 1)
            {
                canvas.DrawText("Ambient Temp", startX + 200, startY + 185 + 125, paint);
                if (dev.deviceType == "PEXO-53rh")
                {
                    canvas.DrawText("Humidity", startX + 350, startY + 185 + 125, paint);
                }
                else
                {
                    canvas.DrawText("Probe Temp", startX + 350, startY + 185 + 125, paint);
                }
            }
            else
            {
                canvas.DrawText("Ambient Temp", startX + 200, startY + 185 + 125, paint);
            }

            canvas.DrawText("Total time alarm: ", startX, startY + 185 + 155, paintInfo);
            // One value column per DataInfo entry, 150 units apart starting at x 282, so the
            // second entry lands at 432.
            rightTextWidth = dev.DataInfo.Count;
            
            for (int i = 0; i < rightTextWidth; i++)
            {
                canvas.DrawText(dev.DataInfo[i].tttAlarm, startX + 210 + (i * 150), startY + 185 + 155, paintDataInfo);
            }
            canvas.DrawText("Total time low alarm: ", startX, startY + 185 + 180, paintInfo);
            for (int i = 0; i < rightTextWidth; i++)
            {
                canvas.DrawText(dev.DataInfo[i].tttLowAlarm, startX + 210 + (i * 150), startY + 185 + 180, paintDataInfo);
            }
            canvas.DrawText("Total time high alarm: ", startX, startY + 185 + 205, paintInfo);
            for (int i = 0; i < rightTextWidth; i++)
            {
                canvas.DrawText(dev.DataInfo[i].tttHighAlarm, startX + 210 + (i * 150), startY + 185 + 205, paintDataInfo);
            }
            canvas.DrawText("Highest temperature: ", startX, startY + 185 + 230, paintInfo);
            for (int i = 0; i < rightTextWidth; i++)
            {
                canvas.DrawText(dev.DataInfo[i].highest, startX + 210 + (i * 150), startY + 185 + 230, paintDataInfo);
            }
            canvas.DrawText("Lowest temperature: ", startX, startY + 185 + 255, paintInfo);
            for (int i = 0; i < rightTextWidth; i++)
            {
                canvas.DrawText(dev.DataInfo[i].lowest, startX + 210 + (i * 150), startY + 185 + 255, paintDataInfo);
            }
            canvas.DrawText("Median temperature: ", startX, startY + 185 + 280, paintInfo);
            for (int i = 0; i < rightTextWidth; i++)
            {
                canvas.DrawText(dev.DataInfo[i].median, startX + 210 + (i * 150), startY + 185 + 280, paintDataInfo);
            }
            canvas.DrawText("Average temperature: ", startX, startY + 305 + 185, paintInfo);
            for (int i = 0; i < rightTextWidth; i++)
            {
                canvas.DrawText(dev.DataInfo[i].average, startX + 210 + (i * 150), startY + 185 + 305, paintDataInfo);
            }
            canvas.DrawText("Mean kenetic Temperature: ", startX, startY + 330 + 185, paintInfo);
            for (int i = 0; i < rightTextWidth; i++)
            {
                canvas.DrawText(dev.DataInfo[i].meanKinetic, startX + 210 + (i * 150), startY + 330 + 185, paintDataInfo);
            }

            // draw border

            canvas.DrawLine(startX - 10, startY + 540, 530f, startY + 540, paintDataInfo);
            // Together with its neighbours, draws a box around the statistics block from x 62 to
            // 530 and y 374 to 624.
            canvas.DrawLine(startX - 10, startY + 290, startX - 10, startY + 540, paintDataInfo);
            canvas.DrawLine(startX - 10, startY + 290, 530, startY + 290, paintDataInfo);
            canvas.DrawLine(530, startY + 290, 530, startY + 540, paintDataInfo);
          

            // draw page number

            paint.Reset();
            // Reset above returns the paint to its defaults, so the footer does not use the
            // heading's size and colour.
            canvas.DrawText("Page " + (pageNum + 1) + "/" + pageCount, 277, 810,  paint);

        }

        private void drawDataPage1(int pageNumber, Canvas canvas)
        {
            int startX = 54;
            int startY = 54;

            // Half the canvas width; the heading starts 50 units left of it.
            int borderWidth = canvas.Width / 2;

            Android.Graphics.Paint paint = new Android.Graphics.Paint();
            paint.TextSize = 20;
            paint.Color = Android.Graphics.Color.DarkBlue;
            paint.SetTypeface(Android.Graphics.Typeface.Create("", Android.Graphics.TypefaceStyle.BoldItalic));
            canvas.DrawText("VIEW DATA", borderWidth - 50, startY, paint);

            paint.TextSize = 15;
            startY += 36;
            canvas.DrawText("Pos", startX + 12, startY, paint);
            canvas.DrawText("Time", startX + 90, startY, paint);
            canvas.DrawText("Ambient Temp(°" + dev.unit + ")", startX + 220, startY, paint);
            // A second value column header appears only when DataInfo has more than one entry,
            // labelled humidity for PEXO-53rh and probe otherwise.
            if (dev.DataInfo.Count > 1)
            {
                if (dev.deviceType == "PEXO-53rh")
                {
                    canvas.DrawText("Humidity(%)", startX + 378, startY, paint);
                }
                else
                {
                    canvas.DrawText("Probe(°" + dev.unit + ")", startX + 378, startY, paint);
                }
                
            }

            Android.Graphics.Paint paintData = new Android.Graphics.Paint();
            startY += 18;
            int totalPage1;
            // Page 2 lists at most the first 38 readings.
            if (numofData > 38)
            {
                totalPage1 = 38;
            }
            else
            {
                totalPage1 = numofData;
            }

            for (int i = 0; i < totalPage1; i++)
            {
                // Rows are 18 units apart with the first at y 126, so the 38th lands at 792, just
                // above the footer at 810.
                startY += 18;
                canvas.DrawText((i + 1).ToString(), startX + 12, startY, paintData);
                // The time of reading i is startofGraph plus i * intervalTime seconds. With a 300
                // s interval the third row (i = 2) is 600 s after the start.
                canvas.DrawText((dev.startofGraph.AddSeconds(i * dev.intervalTime)).ToString(), startX + 70, startY, paintData);
                canvas.DrawText(dev.myChannelInfo[0].channelData[i].ToString(), startX + 290, startY, paintData);
                if (dev.DataInfo.Count > 1)
                {
                    // Requires myChannelInfo[1] to hold at least as many readings as channel 0
                    // shows on this page.
                    canvas.DrawText(dev.myChannelInfo[1].channelData[i].ToString(), startX +402, startY, paintData);
                }
                
            }

            // draw page number

            paint.Reset();
            canvas.DrawText("Page " + (pageNumber + 1) + "/" + pageCount, 277, 810, paintData);
        }

        private void drawDataPageEnd(int pageNumber, Canvas canvas, int posStart)
        {
            int startX = 54;
            int startY = 54;

            int borderWidth = canvas.Width / 2;

            Android.Graphics.Paint paint = new Android.Graphics.Paint();
   
            // Draws from posStart to the final reading with no header row. At most 40 rows fit,
            // the last at y 774.
            for (int i = posStart; i < numofData; i++)
            {
                startY += 18;
                canvas.DrawText((i + 1).ToString(), startX + 12, startY, paint);
                canvas.DrawText((dev.startofGraph.AddSeconds(i * dev.intervalTime)).ToString(), startX + 70, startY, paint);
                canvas.DrawText(dev.myChannelInfo[0].channelData[i].ToString(), startX + 290, startY, paint);
                if (dev.DataInfo.Count > 1)
                {
                    canvas.DrawText(dev.myChannelInfo[1].channelData[i].ToString(),startX +402, startY, paint);
                }
              
            }

            // draw page number
           
            canvas.DrawText("Page " + (pageNumber + 1) + "/" + pageCount, 277, 810, paint);
        }

        /// <summary>
        /// Draws exactly 40 rows from index startIndex. OnWrite calls it only for pages before the last
        /// one, so every index stays below the reading count.
        /// </summary>
        private void drawAllData(int pageNumber, Canvas canvas, int startIndex)
        {
            int startX = 54;
            int startY = 54;

            int borderWidth = canvas.Width / 2;
            Android.Graphics.Paint paint = new Android.Graphics.Paint();

            // Two value columns when DataInfo has more than one entry, otherwise channel 0 only.
            if (dev.DataInfo.Count > 1)
            {
                for (int i = startIndex; i < startIndex + 40; i++)
                {
                    startY += 18;
                    canvas.DrawText((i + 1).ToString(), startX + 12, startY, paint);
                    canvas.DrawText((dev.startofGraph.AddSeconds(i * dev.intervalTime)).ToString(), startX + 70, startY, paint);
                    canvas.DrawText(dev.myChannelInfo[0].channelData[i].ToString(), startX + 290, startY, paint);
                    canvas.DrawText(dev.myChannelInfo[1].channelData[i].ToString(), startX + 402, startY, paint);
                }
            }
            else
            {
                for (int i = startIndex; i < startIndex + 40; i++)
                {
                    startY += 18;
                    canvas.DrawText((i + 1).ToString(), startX + 12, startY, paint);
                    canvas.DrawText((dev.startofGraph.AddSeconds(i * dev.intervalTime)).ToString(), startX + 90, startY, paint);
                    canvas.DrawText(dev.myChannelInfo[0].channelData[i].ToString(), startX + 290, startY, paint);                  
                }
            }

            // draw page number

            canvas.DrawText("Page " + (pageNumber + 1) + "/" + pageCount, 277, 810, paint);


        }
    }
}
