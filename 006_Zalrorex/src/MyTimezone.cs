/*
 * Holds one time-zone choice: a display name, an identifier and a list of type strings.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


namespace Zalrorex
{
    class MyTimeZone
    {
        public string DispalayName { get; set; }
        public string TimeZoneID { get; set; }
        /// <summary>
        /// Starts as an empty list, so entries can be added without any setup.
        /// </summary>
        public List<string> Type { get; set; } = new List<string>();


        /// <summary>
        /// Returns the display name, so anything that shows the object through ToString shows that
        /// name.
        /// </summary>
        public override string ToString()
        {
            return DispalayName;
        }

    }
}
