/*
 * Finds the screen point where a contextual help hint should be anchored on the map. It projects
 * the first search result's coordinates to the screen and, if that point is visible, offsets it
 * left by half the marker offset dimension. With no result, no coordinates or an off-screen
 * marker, it falls back to the camera target projected to the screen.
 */
using Android.Content.Res;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Util;
using Express.Models.Shared;
using Express.ViewModels.Search;
using System.Collections.Generic;
using System.Linq;

namespace Express.Droid.Helpers
{
    public class ContextualHelpMarkerPostionHelper
    {
        public Point GetFirstMarkerPosition(GoogleMap map, SearchMode searchMode, IEnumerable<ISearchResponseViewModel> responses, Android.Content.Res.Resources resources)
        {
            // Converts the offset dimension from pixels to dp, for example 48 px at density 2
            // gives 24.
            var pixels = (int) (resources.GetDimension(Resource.Dimension.map_marker_x_y_offset) / resources.DisplayMetrics.Density);

            var firstRespose = responses.FirstOrDefault();
            var location = firstRespose?.Coordinates;
            
            if (location != null)
            {
                var markerPos = new LatLng(location.Latitude, location.Longitude);
                var firstStaticMarkerPosition = map.Projection.ToScreenLocation(markerPos);

                if (IsMarkerOnScreen(firstStaticMarkerPosition, resources.DisplayMetrics))
                {
                    // Half the dp value, negated and converted back to pixels, so 24 dp gives -12
                    // dp, which is -24 px at density 2.
                    int px = -pixels / 2;
                    int dpToPx = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, px, resources.DisplayMetrics);
                    return new Point(firstStaticMarkerPosition.X + dpToPx, firstStaticMarkerPosition.Y);
                }
            }

            // Fallback: the camera target, which is the map centre, shifted left by the dp value
            // from above.
            var mapCenterLocation = map.CameraPosition.Target;

            var screenMarkerPoint = map.Projection.ToScreenLocation(mapCenterLocation);
            return new Point(screenMarkerPoint.X - pixels, screenMarkerPoint.Y); 
        }

        private bool IsMarkerOnScreen(Point screenMarkerPosition, DisplayMetrics metrics)
        {
            // A point on either zero edge counts as off-screen, while the full width and height
            // still count as on-screen.
            return screenMarkerPosition.X > 0 && 
                screenMarkerPosition.X <= metrics.WidthPixels &&
                screenMarkerPosition.Y > 0 &&
                !(screenMarkerPosition.Y > metrics.HeightPixels);
        }
    }
}
