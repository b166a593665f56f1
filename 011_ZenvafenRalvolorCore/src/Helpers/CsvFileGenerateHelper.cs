/*
 * Writes one test's results to a CSV file through an MvvmCross file store, and reads CSV files
 * back as rows of cells. ExportDataToCsvFile gathers label/value pairs from device,
 * test-parameter, measurement and average data into one flat list. GenerateFile lays that list
 * out, starting a new line at each item found in titleParameterData. Init must set the shared file
 * store before any export or read, and ReadCsvFile splits lines on commas outside quotes and
 * undoes CsvFormatHelper escaping.
 */
using System.Text.RegularExpressions;
using Cirrious.MvvmCross.Plugins.File;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using Zenvafen.Ralvolor.Core.DataModel;
using System.Linq;
using Zenvafen.Ralvolor.Core.Localization;
namespace Zenvafen.Ralvolor.Core.Helpers
{
    public class CsvFileGenerateHelper
    {

        /// <summary>
        /// These labels are fetched from Localizer once, when the class is first used, so they keep
        /// the language loaded at that moment. A later language change leaves them as they are, and
        /// first use before Localizer.Initialize leaves them all empty.
        /// </summary>
        private static readonly string FirmIdText = Localizer.GetText("RalvolorName");
        private static readonly string TimestampText = Localizer.GetText("Timestamp");
        private static readonly string TareValueText = Localizer.GetText("TareValue");
        private static readonly string PatientNumberText = Localizer.GetText("PatientNumber");
        private static readonly string SequenceOfTestText = Localizer.GetText("SequenceOfTest");
        private static readonly string RoundDurationText = Localizer.GetText("RoundDuration");
        private static readonly string LeftAverageForceText = Localizer.GetText("LeftAverageForce");
        private static readonly string RightAverageForceText = Localizer.GetText("RightAverageForce");
        private static readonly string LeftMaxAverageForceText = Localizer.GetText("LeftMaxAverageForce");
        private static readonly string RightMaxAverageForceText = Localizer.GetText("RightMaxAverageForce");
        private static readonly string DominantHandText = Localizer.GetText("DominantHand");
        private static readonly string CountText = Localizer.GetText("Count");
        private static readonly string DataText = Localizer.GetText("Data");
        private static readonly string AverageText = Localizer.GetText("Average");

        /// <summary>
        /// Matches only commas followed by an even number of quotes up to the end of the line, that
        /// is, commas outside quoted cells: a,"b,c",d splits into a, "b,c" and d.
        /// </summary>
        private static readonly Regex RexCsvSplitter = new Regex(@",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))");
        /// <summary>
        /// Matches a line with an odd number of quotes, which means a quoted cell is still open and
        /// continues on the next physical line.
        /// </summary>
        private static readonly Regex RexRunOnLine = new Regex(@"^[^""]*(?:""[^""]*""[^""]*)*""[^""]*$");

        /// <summary>
        /// An item equal to one of these strings starts a new CSV line. The fixed entries such as
        /// L1 Count and R6 Average match measurement labels only when the localized Count and
        /// Average texts are exactly Count and Average and the measurement number is 1 to 6.
        /// </summary>
        private static readonly List<string> titleParameterData = new List<string>
        {
            FirmIdText,
            TimestampText,
            TareValueText,
            DominantHandText,
            PatientNumberText,
            SequenceOfTestText,
            RoundDurationText,
            LeftAverageForceText,
            RightAverageForceText,
            "L1 Count",
            "L2 Count",
            "L3 Count",
            "L4 Count",
            "L5 Count",
            "L6 Count",
            "R1 Count",
            "R2 Count",
            "R3 Count",
            "R4 Count",
            "R5 Count",
            "R6 Count",
            "L1 Average",
            "L2 Average",
            "L3 Average",
            "L4 Average",
            "L5 Average",
            "L6 Average",
            "R1 Average",
            "R2 Average",
            "R3 Average",
            "R4 Average",
            "R5 Average",
            "R6 Average",
            LeftMaxAverageForceText,
            RightMaxAverageForceText,
        };
        /// <summary>
        /// Shared by GenerateFile and ReadCsvFile, and null until Init is called.
        /// </summary>
        private static IMvxFileStore _fileStore;

        public static void Init(IMvxFileStore mvxFileStore) {
            _fileStore = mvxFileStore;
        }

        /// <summary>
        /// Items are appended in a fixed order: device data, test parameters, per-hand
        /// measurements, then averages. dataModel and its ConnectedRalvolor, TestData and
        /// TestParamater must all be non-null. A null or empty fileName writes nothing.
        /// </summary>
        public static void ExportDataToCsvFile(string fileName,IDataModel dataModel)
        {
            List<string> buf = new List<string>();
            buf.AddRange(DeviceData(dataModel.ConnectedRalvolor, dataModel.TestData.Timestamp));
            buf.AddRange(TestParameterData(dataModel.TestParamater));
            buf.AddRange(MeasurementData(dataModel.TestData.Measurements));
            buf.AddRange(TestAverageData(dataModel.TestData));
            GenerateFile(fileName, buf);
        }

        /// <summary>
        /// Example with titles A and B: the items A, 1, B, 2 become A,1, then CRLF, then B,2, and
        /// the final comma is cut, so every line but the last ends with a comma.
        /// </summary>
        public static void GenerateFile(string filePath, List<string> data)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            string fileContent = string.Empty;

            foreach (var item in data)
            {
                var escapedString = CsvFormatHelper.Escape(item);
                
                if (!string.IsNullOrEmpty(item))
                {
                    // The title test uses the raw item, not the escaped one, and is skipped for
                    // the very first item so the file does not open with a blank line.
                    if (titleParameterData.Contains(item) && !fileContent.Equals(string.Empty))
                    {
                        fileContent = fileContent + CsvFormatHelper.Newline + escapedString + CsvFormatHelper.Comma;
                    }
                    else
                    {
                        fileContent = fileContent + escapedString + CsvFormatHelper.Comma;
                    }

                }
                else
                {
                    // A null or empty item still yields an empty cell, which keeps later values in
                    // their columns.
                    fileContent = fileContent + string.Empty + CsvFormatHelper.Comma;

                }


            }
            // Removes the trailing comma left by the last item. An empty data list leaves
            // fileContent empty, and then Substring throws ArgumentOutOfRangeException.
            fileContent = fileContent.Substring(0, fileContent.Length - 1);
            _fileStore.WriteFile(filePath, fileContent);
        }

        /// <summary>
        /// Runs lazily as an iterator: the file is opened only when enumeration starts, and each
        /// step yields a string[] of unescaped cells for one logical row.
        /// </summary>
        public static IEnumerable ReadCsvFile(string name)
        {
            Stream stream = _fileStore.OpenRead(name);
            TextReader textReader = new StreamReader(stream);

            while (true)
            {
                string stringLine = textReader.ReadLine();
                if (stringLine == null)
                    break;

                // Keeps appending physical lines, joined with CRLF, while the quote count is odd.
                // Reaching end of file stops the joining, and the partial row is still split.
                while (RexRunOnLine.IsMatch(stringLine))
                {
                    string nextLine = textReader.ReadLine();
                    if (nextLine == null)
                        break;
                    stringLine += CsvFormatHelper.Newline + nextLine;
                }

                string[] lineBuf = RexCsvSplitter.Split(stringLine);
                for (int i = 0; i < lineBuf.Length; i++)
                    lineBuf[i] = CsvFormatHelper.ReverseEscape(lineBuf[i]);
                yield return lineBuf;

            }

            textReader.Dispose();


        }

        /// <summary>
        /// Emits label/value pairs for patient number, test sequence, dominant hand and round
        /// duration, in that order. Each label is a title, so each pair becomes its own line.
        /// </summary>
        private static List<string> TestParameterData(ITestParamater testParameter)
        {
            List<string> buf = new List<string>();
            buf.Add(PatientNumberText);
            buf.Add(testParameter.PatientNumber);

            buf.Add(SequenceOfTestText);
            buf.Add(testParameter.SequenceOfTest.ToString());

            buf.Add(DominantHandText);
            buf.Add(testParameter.DominantHand.ToString());

            buf.Add(RoundDurationText);
            buf.Add(testParameter.DurationTime.ToString());
            return buf;

        }

        /// <summary>
        /// Emits name, timestamp and tare (ZeroValue) pairs, and each one starts its own line in
        /// the file.
        /// </summary>
        private static List<string> DeviceData(IRalvolor ralvolor, string timestamp)
        {
            List<string> buf = new List<string>();
            buf.Add(FirmIdText);
            buf.Add(ralvolor.Name.ToString());

            buf.Add(TimestampText);
            buf.Add(timestamp);

            buf.Add(TareValueText);
            buf.Add(ralvolor.ZeroValue.ToString());
            return buf;
        }

        /// <summary>
        /// Collects left and right measurements into separate buffers and returns all left ones
        /// before all right ones, whatever the input order.
        /// </summary>
        private static List<string> MeasurementData(ICollection<IMeasurement> measurements)
        {
            List<string> buf = new List<string>();
            List<string> rightMeasurementBuf = new List<string>();
            List<string> leftMeasurementBuf = new List<string>();

            foreach (var measurement in measurements)
            {
                // With the texts Count, Data and Average, a left measurement with Count 1 and two
                // load values gives L1 Count, 2, L1 Data_0, v0, L1 Data_1, v1, L1 Average, avg.
                // The data cells stay on the Count line and the Average pair starts a new one.
                string measurementHand = (measurement.Hand == Hand.Right ? "R" : "L") + measurement.Count;
                if (measurement.Hand == Hand.Right)
                {
                    rightMeasurementBuf.Add(measurementHand + " " + CountText);
                    rightMeasurementBuf.Add(measurement.LoadDatas.Count.ToString());

                    for (int indexData = 0; indexData < measurement.LoadDatas.Count; indexData++)
                    {
                        rightMeasurementBuf.Add(measurementHand + " " + DataText + "_" + indexData);
                        rightMeasurementBuf.Add(measurement.LoadDatas.ElementAt(indexData).ToString());
                    }

                    rightMeasurementBuf.Add(measurementHand + " " + AverageText);
                    rightMeasurementBuf.Add(measurement.Average.ToString());


                }
                else
                {
                    leftMeasurementBuf.Add(measurementHand + " " + CountText);
                    leftMeasurementBuf.Add(measurement.LoadDatas.Count.ToString());

                    for (int indexData = 0; indexData < measurement.LoadDatas.Count; indexData++)
                    {
                        leftMeasurementBuf.Add(measurementHand + " " + DataText + "_" + indexData);
                        leftMeasurementBuf.Add(measurement.LoadDatas.ElementAt(indexData).ToString());
                    }

                    leftMeasurementBuf.Add(measurementHand + " " + AverageText);
                    leftMeasurementBuf.Add(measurement.Average.ToString());

                }
            }
            buf.AddRange(leftMeasurementBuf);
            buf.AddRange(rightMeasurementBuf);
            return buf;
        }

        /// <summary>
        /// Each average is followed by its per-index Data_i cells on the same line, since Data_i
        /// labels are not titles. The maximum averages come last.
        /// </summary>
        private static List<string> TestAverageData(ITestData testData)
        {
            List<string> buf = new List<string>();

            buf.Add(LeftAverageForceText);
            buf.Add(testData.LeftAverage.ToString());
            for (int indexData = 0; indexData < testData.LeftAverageData.Count; indexData++)
            {
                buf.Add(DataText + "_" + indexData);
                buf.Add(testData.LeftAverageData[indexData].ToString());
            }

            buf.Add(RightAverageForceText);
            buf.Add(testData.RightAverage.ToString());
            for (int indexData = 0; indexData < testData.RightAverageData.Count; indexData++)
            {
                buf.Add(DataText + "_" + indexData);
                buf.Add(testData.RightAverageData[indexData].ToString());
            }
            buf.Add(LeftMaxAverageForceText);
            buf.Add(testData.MaxLeftAverage.ToString());

            buf.Add(RightMaxAverageForceText);
            buf.Add(testData.MaxRightAverage.ToString());
            return buf;

        }
    }
}
