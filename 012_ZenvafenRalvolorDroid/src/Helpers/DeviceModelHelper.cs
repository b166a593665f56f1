/*
 * Works out a readable device name once and keeps it in a static field. DeviceName stays null
 * until InitStaticVariable has run.
 */
using System.Globalization;
using Android.OS;
using Cirrious.CrossCore;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public static class DeviceModelHelper
    {
        public static string DeviceName;

        public static void InitStaticVariable()
        {
            DeviceName = GetDeviceName();
        }
        
        private static string GetDeviceName()
        {
            string manufacturer = Build.Manufacturer;
            string model = Build.Model;
            string deviceName = "";

            // If the model already begins with the manufacturer (a case-sensitive check), the
            // model is used alone to avoid repeating it. Example: manufacturer "Maker" with model
            // "Maker Z9" becomes "Maker Z9" after lowercasing and title-casing.
            if (model.StartsWith(manufacturer))
            {
                deviceName = model;
            }
            else
            {
                deviceName = manufacturer + " " + model;
            }

            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(deviceName.ToLower());
        }
    }
}
