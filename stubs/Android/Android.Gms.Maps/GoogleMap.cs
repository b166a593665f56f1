// Stand-in for com.google.android.gms.maps.GoogleMap: holds its markers, circles and camera; no drawing. Camera moves
// raise CameraChange; a test or the host may call ClickMarker/ClickMap to act as a tap.
using System;
using System.Collections.Generic;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public class GoogleMap : Java.Lang.Object
    {
        public const int MapTypeNormal = 1;
        public const int OnCameraMoveStartedReasonGesture = 1;
        readonly List<Marker> markers = new List<Marker>();
        readonly List<Circle> circles = new List<Circle>();
        IOnMarkerClickListener markerClick;
        IOnMapClickListener mapClick;
        IOnCameraMoveStartedListener moveStarted;
        IOnInfoWindowClickListener infoWindowClick;

        internal int ScreenWidth = 1080, ScreenHeight = 1920;
        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);
        public Projection Projection => new Projection(this);
        public float MaxZoomLevel { get; private set; } = 21;
        public float MinZoomLevel { get; private set; } = 2;
        public IReadOnlyList<Marker> Markers => markers;
        public IInfoWindowAdapter InfoWindowAdapter { get; private set; }
        public string MapStyle { get; private set; }

        public event EventHandler<CameraChangeEventArgs> CameraChange;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(options) { RemoveFromMap = m => markers.Remove(m) };
            markers.Add(marker);
            return marker;
        }

        public Circle AddCircle(CircleOptions options)
        {
            var circle = new Circle(options) { RemoveFromMap = c => circles.Remove(c) };
            circles.Add(circle);
            return circle;
        }

        public void Clear() { markers.Clear(); circles.Clear(); }
        public void SetMaxZoomPreference(float zoom) => MaxZoomLevel = zoom;
        public void SetMinZoomPreference(float zoom) => MinZoomLevel = zoom;
        /// <summary>
        /// This always returns true, while the real map returns false for a style it cannot parse.
        /// </summary>
        public bool SetMapStyle(Java.Lang.Object style) { MapStyle = style?.ToString(); return true; }
        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => InfoWindowAdapter = adapter;
        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => markerClick = listener;
        public void SetOnMapClickListener(IOnMapClickListener listener) => mapClick = listener;
        public void SetOnCameraMoveStartedListener(IOnCameraMoveStartedListener listener) => moveStarted = listener;
        public void SetOnInfoWindowClickListener(IOnInfoWindowClickListener listener) => infoWindowClick = listener;

        public void MoveCamera(CameraUpdate update) => Move(update);
        /// <summary>
        /// The camera moves at once, with no animation.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => Move(update);

        /// <summary>
        /// This never calls the camera-move-started listener, which the real map calls when a move
        /// begins.
        /// </summary>
        void Move(CameraUpdate update)
        {
            var zoom = Math.Max(MinZoomLevel, Math.Min(MaxZoomLevel, update.Zoom ?? CameraPosition.Zoom));
            CameraPosition = new CameraPosition(update.Target ?? CameraPosition.Target, zoom);
            CameraChange?.Invoke(this, new CameraChangeEventArgs(CameraPosition));
        }

        /// <summary>Host/test hook: a tap on a marker.</summary>
        public bool ClickMarker(Marker marker) => markerClick?.OnMarkerClick(marker) ?? false;
        /// <summary>Host/test hook: a tap on the map.</summary>
        public void ClickMap(LatLng point) => mapClick?.OnMapClick(point);

        public interface IOnMarkerClickListener : Android.Runtime.IJavaObject { bool OnMarkerClick(Marker marker); }
        public interface IOnMapClickListener : Android.Runtime.IJavaObject { void OnMapClick(LatLng point); }
        public interface IOnCameraMoveStartedListener : Android.Runtime.IJavaObject { void OnCameraMoveStarted(int reason); }
        public interface IOnInfoWindowClickListener : Android.Runtime.IJavaObject { void OnInfoWindowClick(Marker marker); }
        public interface IInfoWindowAdapter : Android.Runtime.IJavaObject
        {
            Android.Views.View GetInfoContents(Marker marker);
            Android.Views.View GetInfoWindow(Marker marker);
        }
        public class CameraChangeEventArgs : EventArgs
        {
            public CameraChangeEventArgs(CameraPosition position) { Position = position; }
            public CameraPosition Position { get; }
        }
    }
}
