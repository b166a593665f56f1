/*
 * Shows one job's location on a Google map inside the parent fragment, with a custom info window
 * for the client and address. When the fragment attaches, or when UpdateMap receives a new job,
 * InitMapFragment reuses or creates a map fragment tagged "myjobs_map" and requests the map
 * asynchronously. OnMapReady then clears the map, registers this fragment as info-window adapter
 * and click listener, adds the pin and centers the camera. The info window view inflated in
 * GetInfoWindow is kept in a field so the centering code can use its height. Clicking the info
 * window runs the view model's directions command.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;

using Express.Droid.Fragments;
using Express.Droid.Helpers;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.ViewModels.MyJobs;

using System.Threading.Tasks;
using FragmentTransaction = AndroidX.Fragment.App.FragmentTransaction;

namespace Express.Droid.Views
{
    [Activity(Label = "MyJobMapItemFragment")]
    public class MyJobMapItemFragment : BaseFragment, IOnMapReadyCallback, GoogleMap.IInfoWindowAdapter, GoogleMap.IOnInfoWindowClickListener, GoogleMap.IOnMapClickListener
    {
        /// <summary>
        /// Exposes the base view model cast to MyJobMapItemViewModel; the cast yields null for any
        /// other type, which is why most uses below go through null-conditional access.
        /// </summary>
        public MyJobMapItemViewModel ViewModel
        {
            get => base.ViewModel as MyJobMapItemViewModel;
            set => base.ViewModel = value;
        }

        private SupportMapFragment _mapFragment;
        private GoogleMap _map;
        private Marker _marker;
        private View _infoView;

        /// <summary>
        /// OnShow runs here, so the map is set up as soon as the fragment attaches; with async
        /// void, exceptions from OnShow do not reach the caller.
        /// </summary>
        public override async void OnAttach(Context context)
        {
            base.OnAttach(context);

            await this.OnShow();
        }

        protected override int FragmentId
        {
            get { return Resource.Layout.fragment_myjobs_item_map; }
        }

        public override async Task OnShow()
        {
            await base.OnShow();

            // The map is set up only when the context check passes; otherwise the check shows its
            // warning and no map fragment is created.
            if (this.Context.CheckIfCanShowMapAndShowWarningIfNot())
            {
                InitMapFragment();
            }
        }

        public override void OnHide()
        {

        }

        /// <summary>
        /// Replaces the job on the view model and re-runs map setup, which reuses the existing map
        /// fragment and leads to a fresh OnMapReady that clears and redraws the marker.
        /// </summary>
        internal void UpdateMap(IAssignedDetailedJob job)
        {
            ViewModel.JobDetails = job;

            InitMapFragment();
        }

        private void InitMapFragment()
        {
            // The map fragment lives in the parent's fragment manager under the tag "myjobs_map",
            // so later calls find and reuse it instead of adding another.
            this._mapFragment = ParentFragment.FragmentManager.FindFragmentByTag("myjobs_map").JavaCast<SupportMapFragment>();

            if (this._mapFragment == null)
            {
                // Rotate and tilt gestures are off, scroll and zoom gestures stay on, and zoom
                // controls, compass and map toolbar are hidden.
                var mapOptions = new GoogleMapOptions()
                    .InvokeMapType(GoogleMap.MapTypeNormal)
                    .InvokeZoomControlsEnabled(false)
                    .InvokeRotateGesturesEnabled(false)
                    .InvokeUseViewLifecycleInFragment(true)
                    .InvokeTiltGesturesEnabled(false)
                    .InvokeScrollGesturesEnabled(true)
                    .InvokeZoomGesturesEnabled(true)
                    .InvokeCompassEnabled(false)
                    .InvokeMapToolbarEnabled(false);

                this._mapFragment = SupportMapFragment.NewInstance(mapOptions);

                FragmentTransaction fragmentTransaction = ParentFragment.FragmentManager.BeginTransaction();

                // Uses the same tag as the lookup above, so the next InitMapFragment finds this
                // instance.
                fragmentTransaction.Add(Resource.Id.MyJobsMapItemContent, _mapFragment, "myjobs_map");
                fragmentTransaction.Commit();
            }

            // OnMapReady is called on this instance once the map is available, for both a reused
            // and a new fragment.
            _mapFragment.GetMapAsync(this);
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            // Clearing removes the marker of an earlier job before the new one is added; zoom is
            // then limited to levels 5 through 20.
            _map.Clear();
            _map.SetMaxZoomPreference(20);
            _map.SetMinZoomPreference(5);
            _map.SetInfoWindowAdapter(this);
            _map.SetOnInfoWindowClickListener(this);
            _map.SetOnMapClickListener(this);

            // The marker is kept so CenterOnJobLocation and OnMapClick can move it and reopen its
            // info window.
            _marker = _map.AddMarker(this.CreateJobLocationMarker());
            _marker?.ShowInfoWindow();

            CenterOnJobLocation();
        }

        /// <summary>
        /// Centers on the job's coordinates, or on coordinates fetched from the view model when the
        /// job has none, moving the marker there in that case. It then shifts the camera so the pin
        /// sits below the center, leaving room for the info window above it.
        /// </summary>
        private async Task CenterOnJobLocation()
        {
            LatLng markerPosition;
            if (ViewModel?.JobDetails?.Coordinates != null)
                markerPosition = new LatLng(this.ViewModel.JobDetails.Coordinates.Latitude, this.ViewModel.JobDetails.Coordinates.Longitude);
            else
            {
                var coordinates = await ViewModel.GetCoordinates();

                markerPosition = new LatLng(coordinates.Latitude, coordinates.Longitude);
                if (_marker != null)
                {
                    _marker.Position = markerPosition;
                    _marker.ShowInfoWindow();
                }
            }

            _map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(markerPosition, 13));

            // Example: map view 1200 px tall, info view 300 px; the point at Y 600 - 300 = 300
            // becomes the new center, so the pin, which was at the center, ends 300 px below it.
            // Before any info view exists, 400 px is used.
            Point screenPosition = _map.Projection.ToScreenLocation(markerPosition);
            screenPosition.Y = _mapFragment.View.Height / 2 - (_infoView?.Height ?? 400);
            LatLng newMapPosition = _map.Projection.FromScreenLocation(screenPosition);

            _map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(newMapPosition, 13));
        }

        private MarkerOptions CreateJobLocationMarker()
        {
            MarkerOptions markerOptions = new MarkerOptions();
            markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.mapsPin));
            // Missing coordinates put the marker at latitude 0, longitude 0 until CenterOnJobLocation
            // moves it to the fetched point.
            markerOptions.SetPosition(new LatLng(ViewModel?.JobDetails?.Coordinates?.Latitude ?? 0, ViewModel?.JobDetails?.Coordinates?.Longitude ?? 0));
            // Anchoring at 0.5, 0.5 centers the icon on the coordinate instead of placing its
            // bottom edge there.
            markerOptions.Anchor(0.5f, 0.5f);

            return markerOptions;
        }

        /// <summary>
        /// Not consulted while GetInfoWindow returns a view, since the Maps API asks for contents
        /// only when the full window is null.
        /// </summary>
        public View GetInfoContents(Marker marker)
        {
            return null;
        }

        /// <summary>
        /// A new view is inflated each time the map asks; the map draws it as a static image, so
        /// the directions button is not separately clickable and any tap on the window goes to
        /// OnInfoWindowClick.
        /// </summary>
        public View GetInfoWindow(Marker marker)
        {
            _infoView = LayoutInflater.From(Context).Inflate(Resource.Layout.map_info_window, null);
            TextView nameView = _infoView.FindViewById<TextView>(Resource.Id.map_tvClientName);
            TextView addr1View = _infoView.FindViewById<TextView>(Resource.Id.map_tvAddress1);
            TextView addr2View = _infoView.FindViewById<TextView>(Resource.Id.map_tvAddress2);
            Button directionsButton = _infoView.FindViewById<Button>(Resource.Id.map_btnDirections);
            TextView hintView = _infoView.FindViewById<TextView>(Resource.Id.map_tvHint);

            nameView.Text = ViewModel?.ClientName;
            addr1View.Text = ViewModel?.AddresLine1;
            addr2View.Text = ViewModel?.AddresLine2;
            directionsButton.Text = ViewModel?.DirectionsButtonLabel;

            // The hint row is collapsed when there is no hint, so the window reserves no empty
            // space for it.
            if (!string.IsNullOrEmpty(ViewModel?.Hint))
            {
                hintView.Text = ViewModel?.Hint;
                hintView.Visibility = ViewStates.Visible;
            }
            else
            {
                hintView.Visibility = ViewStates.Gone;
            }

            return _infoView;
        }

        public void OnInfoWindowClick(Marker marker)
        {
            ViewModel?.DirectionsCommand.Execute();
        }

        /// <summary>
        /// A tap on the map closes the open info window by default; this reopens it so the job
        /// details stay visible.
        /// </summary>
        public void OnMapClick(LatLng point)
        {
            _marker.ShowInfoWindow();
        }
    }
}
