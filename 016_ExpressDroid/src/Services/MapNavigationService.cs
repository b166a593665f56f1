/*
 * Opens Google Maps through Android intents: as a labelled pin, as navigation to an address, or as
 * directions between coordinates. Each method returns false without starting anything when its
 * required input is missing, and true once the intent has been started. Coordinates are formatted
 * with the en-US culture so the decimal separator is always a dot. Under a comma-decimal locale,
 * 52.5 would become "52,5" and break the "lat,lng" pair.
 */
using Android.Content;
using Android.Net;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Shared;
using Plugin.CurrentActivity;
using System;
using System.Globalization;

namespace Express.Droid.Services
{
    public class MapNavigationService : IMapNavigationService
    {
        /// <summary>
        /// The google.navigation scheme asks Maps to navigate to the query that follows.
        /// </summary>
        private const string MapsUri = "google.navigation:q=";

        public bool OpenMaps(ICoordinates coordinates, string fullLocationAddressWithName = null)
        {
            // Both coordinates and a label are required; a null or empty label returns false even
            // when coordinates are given.
            if (coordinates == null || string.IsNullOrEmpty(fullLocationAddressWithName))
                return false;

            string latitude = coordinates.Latitude.ToString(new CultureInfo("en-US"));
            string longitude = coordinates.Longitude.ToString(new CultureInfo("en-US"));

            // Produces a URI like "geo:0,0?q=40.7,-74.0(Office)", which drops a pin at the
            // coordinates with the text in parentheses as its label.
            Android.Net.Uri uri = Android.Net.Uri.Parse(
                "geo:0,0?q=" + latitude + "," + longitude + "(" + fullLocationAddressWithName + ")");

            Android.Content.Intent intent = new Android.Content.Intent(Android.Content.Intent.ActionView, uri);
            // Restricting the intent to the Google Maps package keeps other map apps out of the
            // chooser.
            intent.SetPackage("com.google.android.apps.maps");

            CrossCurrentActivity.Current.Activity.StartActivity(Android.Content.Intent.CreateChooser(intent, Resources.General.GetDirections));
            return true;
        }

        public bool OpenMaps(string address)
        {
            if (string.IsNullOrEmpty(address))
                return false;

            // The address is URI-encoded so spaces, commas and other reserved characters stay part
            // of the query.
            var uri = Android.Net.Uri.Parse(MapsUri + Android.Net.Uri.Encode(address));
            var intent = new Intent(Intent.ActionView, uri);
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
            return true;
        }

        public bool ShowDirectionsInMaps(ICoordinates coordinatesTo, string address = null, ICoordinates coordinatesFrom = null)
        {
            if (coordinatesTo == null)
                return false;

            string latitudeTo = coordinatesTo.Latitude.ToString(new CultureInfo("en-US"));
            string longitudeTo = coordinatesTo.Longitude.ToString(new CultureInfo("en-US"));

            // daddr sets the destination; the optional address is added as a parenthesised label
            // and the optional origin as saddr.
            string mapsUri = "https://maps.google.com/maps?daddr=" + latitudeTo + "," + longitudeTo;

            if (!string.IsNullOrEmpty(address))
                mapsUri += "(" + address + ")";

            if (coordinatesFrom != null)
            {
                string latitudeFrom = coordinatesFrom.Latitude.ToString(new CultureInfo("en-US"));
                string longitudeFrom = coordinatesFrom.Longitude.ToString(new CultureInfo("en-US"));
                mapsUri += "&saddr=" + latitudeFrom + "," + longitudeFrom;
            }

            Android.Net.Uri uri = Android.Net.Uri.Parse(mapsUri);
            var intent = new Intent(Intent.ActionView, uri);
            // Naming the Maps activity explicitly sends the https URI to Google Maps instead of a
            // browser.
            intent.SetClassName("com.google.android.apps.maps", "com.google.android.maps.MapsActivity");
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
            return true;
        }
    }
}
