/*
 * Runs the launcher screen, whose buttons start the read, settings and information activities,
 * pick a file, or close the app, and a static helper class for byte decoding, unit names,
 * temperature statistics and data-file writing. A picked .hidmpl file has its path stored in the
 * static filePath before the graph activity starts, and WriteObject sets the same property when it
 * saves a device. The screen holds a bright wake lock from creation until destruction.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Android.Graphics;
using Android.Support.V4.App;
using System.Collections.Generic;
using Zalrorex.Open;

namespace Zalrorex
{
    [Activity(Label = "Zalrorex", MainLauncher = true, Icon = "@drawable/icon", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MainActivity : AppCompatActivity
    {
        PowerManager.WakeLock mWakelook;
        const string SelectedDirectory = "/";
        private Zalrorex.Open.FilePickerFragment filePickerFragment;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Main);
            SupportActionBar.Title = "Zalrorex";

            PowerManager powerManager = (PowerManager)GetSystemService(Context.PowerService);
            // The lock keeps the screen on while this activity lives and must stay paired with the
            // Release in OnDestroy.
            mWakelook = powerManager.NewWakeLock(WakeLockFlags.ScreenBright, "My tag");
            mWakelook.Acquire();

            Button btnSetting = FindViewById<Button>(Resource.Id.btnSetting);
            Button btnReadData = FindViewById<Button>(Resource.Id.btnReadData);
            Button btnExit = FindViewById<Button>(Resource.Id.btnExit);

            Button btnOpen = FindViewById<Button>(Resource.Id.btnOpen);
            Button btnGeneralInfo = FindViewById<Button>(Resource.Id.btnGeneral);

            btnSetting.Click += BtnSetting_Click;
            btnReadData.Click += BtnReadData_Click;
            btnOpen.Click += BtnOpen_Click;
            // FinishAffinity closes this activity and the ones below it in the same task.
            btnExit.Click += (a, b) => FinishAffinity();
            btnGeneralInfo.Click += BtnGenerralInfo_Click;
        }

        private void BtnGenerralInfo_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(GeneralInfomation));
            StartActivity(intent);
        }

        private void BtnOpen_Click(object sender, EventArgs e)
        {
            // Each click builds a new picker, so the handlers below belong to that instance only.
            filePickerFragment = new Zalrorex.Open.FilePickerFragment();

            filePickerFragment.FileSelected += (send, path)
              =>
            {
                filePickerFragment.Dismiss();
                Openfile(path);
            };

            filePickerFragment.Cancel
              += (send) =>
              {
                  filePickerFragment.Dismiss();
              };
            filePickerFragment.Show(FragmentManager, "FilePicker");

        }

        private void BtnReadData_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(ReadNFCActivity));
            StartActivity(intent);
        }

        private void BtnSetting_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(SettingNFCActivity));
            // ClearTop means that if the settings activity is already in the task, the activities
            // above it are finished instead of a second copy being stacked.
            intent.SetFlags(ActivityFlags.ClearTop);
            StartActivity(intent);
        }

        protected override void OnDestroy()
        {
            mWakelook.Release();
            base.OnDestroy();
        }

        private void Openfile(string filePath)
        {
            var extension = System.IO.Path.GetExtension(filePath);
            // The comparison is exact and case-sensitive, so a file ending in .HIDMPL or any other
            // extension is ignored without feedback.
            if (extension ==".hidmpl")
            {
                // The path reaches the next activity only through this static property, since the
                // intent carries no extras.
                mFunction.filePath = filePath;
                Intent intent = new Intent(this, typeof(GraphActivity));
                StartActivity(intent);
            }
           
        }
    }
    static class mFunction
    {
        public static bool checkPass { get; set; }
        public static string filePath { get; set; }
        public static Bitmap bitmapGraph { get; set; }
        /// <summary>
        /// Writes one ASCII byte per character from offset onward and then a zero terminator, so
        /// the array needs s.Length + 1 free bytes after offset; for example, "AB" at offset 2
        /// fills a[2], a[3] and puts 0 in a[4].
        /// </summary>
        public static void StrToArray(string s, ref byte[] a, short offset)
        {
            Int64 i = 0;
            for (i = 1; i <= s.Length; i++)
            {
                a[offset + i - 1] = System.Text.Encoding.ASCII.GetBytes(s.Substring(Convert.ToInt32(i - 1), 1))[0];
            }
            a[offset + s.Length] = 0;
        }
        
        /// <summary>
        /// Reads bytes as characters until it hits a zero byte or has taken len characters, which
        /// undoes StrToArray.
        /// </summary>
        public static String ArrayToStr(ref byte[] a, int offset, int len)
        {
            String s = null;
            int i = 0;
            s = "";
            i = 0;
            while (a[i + offset] != 0 & i < len)
            {
                s = s + System.Convert.ToChar(a[i + offset]);
                i = i + 1;
            }
            return s;
        }

        public static double getData(byte high_byte, byte low_byte)
        {
            int data = 0;
            // Combines two bytes big-endian and shifts values above 20000 down by 32768; for
            // example, high 128 and low 0 give 32768, which becomes 0.
            data = 256 * high_byte + low_byte;
            if (data > 20000) data = data - 32768;
            return data;
        }

        public static int Bcd2Number(byte bcdnumber)
        {
            int bcdL = bcdnumber & 0x0f;		//Extract last digit
            // The high nibble is the tens digit and the low nibble is the units digit, so 0x47
            // gives 4 * 10 + 7 = 47.
            return ((bcdnumber >> 4) & 0x0f) * 10 + bcdL;
        }

        public static double getDatapx55(byte high_byte, byte low_byte)
        {
            int data = 0;
            data = 256 * high_byte + low_byte;
            // Treats the pair as a 12-bit signed value: high 15 and low 255 give 4095, which is
            // above 2000 and so becomes 4095 - 4096 = -1.
            if (data > 2000) data = data - 4096;
            return data;
        }

        public static double getData2(byte high_byte, byte low_byte)
        {
            int data = 0;
            data = 256 * high_byte + low_byte;
            // The lowest bit is dropped before the sign step: bytes 0xFF 0xFE give 65534, shifted
            // to 32767, which becomes -1.
            data >>= 1;
            if (data > 16384) data = data - 32768;
            return data;
        }

        public static List<double> get30Data(byte[] buf, List<double> data)
        {
            // Byte 0 is skipped and bytes 1 to 60 are read as 30 pairs, so buf needs at least 61
            // bytes; values are appended to the caller's list, and that same list is returned.
            for (int i = 1; i < 61; i += 2)
            {
                data.Add((getData2(buf[i], buf[i + 1])) / 10);
            }
            return data;
        }
        public static List<double> get30Data2(byte[] buf, List<double> data)
        {
            for (int i = 1; i < 61; i += 2)
            {
                // Same decoding as get30Data, but each value is scaled down by 1000 instead of 10.
                data.Add((getData2(buf[i], buf[i + 1])) / 1000);
            }
            return data;
        }

        internal static string ToFullUnit(string s)
        {
            // temperatures unit C,F, humid unit H, so unit X,Y,Z
            if(s== "C") return "Temp. (C)";
            if (s == "F") return "Temp. (F)";
            if (s == "H") return "RH (%)";
            if (s == "X") return "Vib_X (G)";
            if (s == "Y") return "Vib_Y (G)";
            // Any code other than C, F, H, X or Y falls through to the Z axis label.
            return "Vib_Z (G)";
        }
        internal static string IntToUnit(int s)
        {
            // temperatures unit C,F, humid unit H, so unit X,Y,Z
            if (s == 0) return "C";
            if (s == 1) return "F";
            if (s == 2) return "H";
            if (s == 3) return "X";
            if (s == 4) return "Y";
            // Any number outside 0 to 4 maps to "Z".
            return "Z";
        }
        /// <summary>
        /// Exchange Temperature Fahrenheit to Celcius
        /// </summary>
        /// <param name="_F">Temperature Fahrenheit value</param>
        public static double ExchangeF2C(double _F)
        {
            // The result passes through single precision and is then rounded to two decimals; for
            // example, 212 gives 100.
            _F = (Single.Parse(((_F - 32) / 1.8).ToString()));
            return Math.Round(_F, 2);
        }

        /// <summary>
        /// Exchange Temperature Celcius to Fahrenheit
        /// </summary>
        /// <param name="_C">Temperature Celcius value</param>
        public static double ExchangeC2F(double _C)
        {
            // For example, 100 gives 212 after the float round-trip and the rounding.
            _C = (Single.Parse((_C * 1.8 + 32).ToString()));
            return Math.Round(_C, 2);
        }

        /// <summary>
        /// Caculator MKT
        /// </summary>
        /// <param name="Data">List temperatures</param>
        public static double MKT(List<double> Data)
        {
            double sum = 0;
            double exp = Math.Exp(1);

            for (int i = 0; i < Data.Count; i++)
            {
                // Each term is e raised to -10000 divided by the temperature in kelvin, so colder
                // readings add much smaller terms.
                sum += Math.Pow(exp, -10000 / (Data[i] + 273.15));
            }

            // Inverts the averaged exponential back to degrees Celsius, rounded to two decimals,
            // so a single reading of 25 returns 25.
            return Math.Round((10000 / -Math.Log(sum / Data.Count) - 273.15), 2);
        }

        /// <summary>
        /// Caculator Standard Deviation
        /// </summary>
        public static double StandardDeviation(List<double> valueList)
        {
            // Uses the sample formula with n - 1; fewer than two values return 0, and { 1, 3 }
            // gives the square root of 2 / 1, about 1.41.
            if (valueList.Count < 2) return 0;
            double S = 0.0;
            double avg = valueList.Average();
            foreach (double item in valueList)
            {
                S += Math.Pow(item - avg, 2);
            }
            return Math.Sqrt(S / (valueList.Count - 1));
        }

        /// <summary>
        /// Change type Unit to Full Name
        /// </summary>
        /// <param name="unit">Min or Max type</param>
        public static string UnitToName(string unit)
        {
            String STR = "";
            switch (unit)
            {
                case "C":
                    STR = "Temp.(C)";
                    break;
                case "H":
                    STR = "Humid.(%)";
                    break;
                case "F":
                    STR = "Temp.(F)";
                    break;
                case "X":
                    STR = "Vib_X.(G)";
                    break;
                case "Y":
                    STR = "Vib_Y.(G)";
                    break;
                case "Z":
                    STR = "Vib_Z.(G)";
                    break;
                default:
                    // Unknown codes give an empty string, while ToFullUnit gives the Z label
                    // instead.
                    break;
            }
            return STR;
        }

        /// <summary>
        /// Change second to Day
        /// </summary>
        /// <param name="sec">Total second</param>
        public static string Sec2Day(long sec)
        {
            // For 90061 seconds this gives 1 day with 3661 seconds left, which becomes "1 Day
            // 01:01:01"; Convert.ToInt32 throws if sec is beyond the int range.
            int day = Convert.ToInt32(sec) / 86400;
            int hour = int.Parse(Math.Truncate((decimal)((sec % 86400) / 3600)).ToString());
            int min = int.Parse(Math.Truncate((decimal)((sec % 86400) % 3600) / 60).ToString());
            int sec2 = int.Parse((sec % 60).ToString());

            return day + " Day " + hour.ToString("00") + ":" + min.ToString("00") + ":" +
                sec2.ToString("00");
        }
        
        public static void WriteObject(USBDevice dev)
        {
            string fileName = "";
            DateTime myDateTime = DateTime.Now;
            // The date and time parts are not zero-padded, so one name per second is produced and
            // a save within the same second reuses the name.
            fileName = myDateTime.Year + "_" + myDateTime.Month + "_" + myDateTime.Day + "_" + myDateTime.Hour + "_" +
                myDateTime.Minute + "_" + myDateTime.Second + ".hidmpl";

            // The folder is created on first use under the root of external storage.
            string folderPath = Android.OS.Environment.ExternalStorageDirectory.Path + "/Zalrorex/Data";
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            // Also updates the shared filePath, which is the same property Openfile sets before
            // the graph activity starts.
            filePath = System.IO.Path.Combine(folderPath, fileName);

            Stream writer = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            BinaryFormatter b = new BinaryFormatter();
            writer.Position = 0;
            try
            {
                // BinaryFormatter writes the whole device object graph, so USBDevice and
                // everything it references must be serializable.
                b.Serialize(writer, dev);
                writer.Close();
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        public static void writeText()
        {
            try
            {
                String sdCard = Android.OS.Environment.ExternalStorageDirectory.Path;
                // Uses one fixed file in the root of external storage and only writes it when it
                // does not exist yet.
                string fileName = System.IO.Path.Combine(sdCard, "Xanhla.hidmpl");

                if (!File.Exists(fileName))
                {
                    using (StreamWriter w = new StreamWriter(fileName, append: true))
                    {
                        USBDevice d = new USBDevice();
                        // Writes only the deviceType of a newly constructed device as text, not
                        // the serialized object.
                        w.Write(d.deviceType);
                        Console.WriteLine(d);
                        Console.WriteLine("ghi thanh cong");
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

    }
}
