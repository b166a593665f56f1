/*
 * Runs a job and office search screen: a Google map in one child fragment and a results list
 * fragment inside a bottom sheet. MvvmCross bindings push the view model's clusters, offices, map
 * position and mode flags into properties whose setters redraw markers or change the layout.
 * Messenger messages recentre the map, draw a pulsing search-radius circle and user marker, and
 * open or close the sheet. Camera zoom changes become a circle radius and a request to the view
 * model to refresh clusters or offices, and marker taps toggle the selection. OnAttach subscribes,
 * OnCreateView builds the views, children and bindings, and the map arrives later through
 * OnMapReady, so the code that uses the map checks _map for null first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Android.Animation;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Com.Google.Maps.Android.UI;
using Express.Configuration;
using Express.Configuration.AnalyticsConstants;
using Express.Droid.Callbacks;
using Express.Droid.Clustering;
using Express.Droid.Converters;
using Express.Droid.Fragments;
using Express.Droid.Helpers;
using Express.Droid.Presenters;
using Express.MapUtilities;
using Express.Messages;
using Express.Models;
using Express.Models.Helpers;
using Express.Models.Search;
using Express.Models.Shared;
using Express.Services.ContextualHelp.Impl;
using Express.ViewModels.Search;
using Google.Android.Material.BottomSheet;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Extensions;
using MvvmCross.Plugin.Messenger;
using Xamarin.Essentials;
using Coordinates = Express.MobileApi.Dto.Parameters.Shared.Coordinates;
using ICoordinates = Express.MobileApi.Dto.Interfaces.Shared.ICoordinates;
using Location = Express.Models.Location;

namespace Express.Droid.Views
{
    /// <summary>
    /// Register gives the managed fragment this Java type name, so Android can create and restore
    /// it by name.
    /// </summary>
    [Register("express.droid.views.ListingsView")]
    public class ListingsView : BaseFragment<ListingsViewModel>, IOnMapReadyCallback,
                                GoogleMap.IOnCameraMoveStartedListener, GoogleMap.IOnMarkerClickListener
    {
        /// <summary>
        /// Besides being the user marker's snippet, this text identifies that marker: OnMarkerClick
        /// compares a marker's Snippet to it and returns false for a match.
        /// </summary>
        private const string CurrentLocationSnippetText = "Current location";
        /// <summary>
        /// Zoom level used in the distance and zoom formulas. CheckLastZoomLevel computes zoom = 16
        /// - log2(distance * 1.2 / 500), so 8000 m gives 16 - log2(19.2), about 11.74.
        /// </summary>
        private const int DefaultZoomLevel = 16;
        private const int ZoomScaleConstant = 500;
        /// <summary>
        /// Scales the radius derived from zoom in OnMapCameraChange. At zoom 13, 2^3 * 500 / 1.2 =
        /// 3333.3, and times 0.86 gives a pulse radius of 2867 m.
        /// </summary>
        private const float ZoomToRadiusTransformationCoefficient = 0.86f;
        /// <summary>
        /// The circle sits at z-index 8, the user marker at 9 so it draws above the circle, and
        /// cluster markers at 700.
        /// </summary>
        private const int ZIndexForCircle = 8;
        private const double LongitudeResolution = 1e-06;
        /// <summary>
        /// Height in dp of the list header while an office is selected;
        /// GetListingOfficeSelectedBackgroundHeight converts it to pixels.
        /// </summary>
        private const int OfficeSelectedBackgroundHight = 106;

        /// <summary>
        /// Behavior of the listings wrapper. Its Hideable flag and state decide whether
        /// CustomCallback_OnJobSearchTableStateChanged reacts at all.
        /// </summary>
        private BottomSheetBehavior _bottomSheetListView;
        private View _view;
        private GoogleMap _map;
        private FrameLayout _listingsMapWraper;
        private JobSearchTableView _listingsFragment;
        private View _listingsWrapper;
        private EditText _searchKeywordsEditText;
        private View _centerButton;
        private LinearLayout _keywordsLinearLayout;
        private Drawable _searchKeywordsEditTextBackground;
        private CardView _informationWraper;
        private ImageView _searchModeImageView;
        private FrameLayout _tableListHeader;
        /// <summary>
        /// Header height taken from the layout in OnCreateView; SetListHeader restores it when no
        /// office is selected.
        /// </summary>
        private int _initialListingHeaderHeight;
        private int _initialCenterButtonMargin;
        /// <summary>
        /// Precomputed by GetExpandedCenterButtonMargin so the center button clears the taller
        /// office header.
        /// </summary>
        private int _expandedCenterButtonMargin;
        private View _sortingTextContainer;
        /// <summary>
        /// Office marker currently drawn with the selected icon. UpdateOfficeMarker replaces
        /// markers instead of editing them, so this field must hold the marker it returns.
        /// </summary>
        private Marker _selectedMarker;
        private Marker _userMarker;
        private SupportMapFragment _mapFragment;
        private Circle _circle;
        /// <summary>
        /// Infinitely repeating pulse animator for the search circle. AddCircleToMap ends and
        /// replaces it, OnPause cancels it and OnResume starts it again.
        /// </summary>
        private ValueAnimator _animator;
        /// <summary>
        /// Holds the current circle and radius. Its LastAnimationFraction is carried over when the
        /// circle is redrawn at the same center.
        /// </summary>
        private CircleValueAnimatorUpdateListener _animatorUpdateListener;
        private IMvxMessenger _messenger;
        private MvxSubscriptionToken _jobFetchToken;
        private MvxSubscriptionToken _listTapToken;
        private LinearLayout _llDraggingLine;
        private LinearLayout _llDraggingIcon;
        /// <summary>
        /// Stores the value set through CurrentMapPosition; the getter returns this value, not the
        /// live camera target.
        /// </summary>
        private ICoordinates _currentMapPosition;
        private bool _currentRefineModeVisible;
        private bool _showSearchFields;
        private bool _isOfficeSelected;
        /// <summary>
        /// Job cluster markers keyed by cluster Id. CreateCluster adds entries, and the destroy
        /// animation's end handler removes them. UpdateCluster and DestroyCluster index it
        /// directly, so the Id must already be present or a KeyNotFoundException is thrown.
        /// </summary>
        private Dictionary<string, Marker> _markers = new Dictionary<string, Marker>();
        private ObservableCollection<Cluster> _clusters;
        private ObservableCollection<ResponsePoint> _offices;
        private bool _isOnOfficeSearchMode;

        /// <summary>
        /// Layout that the base fragment inflates in OnCreateView.
        /// </summary>
        protected override int FragmentId => Resource.Layout.search_fragment;

        /// <summary>
        /// Bound from the view model. The camera moves only when the new value differs from the
        /// current camera target.
        /// </summary>
        public ICoordinates CurrentMapPosition
        {
            get => _currentMapPosition;
            set
            {
                // If the map is not ready yet, the setter returns before storing the value, so
                // that position is dropped.
                if (_map == null)
                {
                    return;
                }

                LatLng oldCoordinates = _map.CameraPosition.Target;

                // Exact double comparison against the camera target. A null value skips the camera
                // move but is still stored below.
                if (value != null && (value.Latitude != oldCoordinates.Latitude || value.Longitude != oldCoordinates.Longitude))
                {
                    LatLng newCoordinates = new LatLng(value.Latitude, value.Longitude);
                    CenterOnRegion(newCoordinates);
                }

                _currentMapPosition = value;
            }
        }

        /// <summary>
        /// Bound to the view model. Shows or hides the refine-mode text, then recomputes the
        /// sheet's peek height and the map margin.
        /// </summary>
        public bool CurrentRefineModeVisible
        {
            get => _currentRefineModeVisible;
            set
            {
                _currentRefineModeVisible = value;
                ((LinearLayout)_sortingTextContainer.Parent).LayoutTransition =
                    _sortingTextContainer.Visibility == ViewStates.Visible ? null : new LayoutTransition();
                _sortingTextContainer.Visibility = _currentRefineModeVisible ? ViewStates.Visible : ViewStates.Gone;
                RefreshBottomSheetAndMapsMargins();
            }
        }

        /// <summary>
        /// Bound to the view model; HandleSearchFieldsLayout applies the change to the views.
        /// </summary>
        public bool ShowSearchFields
        {
            get => _showSearchFields;
            set
            {
                _showSearchFields = value;
                HandleSearchFieldsLayout();
            }
        }

        /// <summary>
        /// Bound to the view model; SetListHeader grows or resets the list header and moves the
        /// center button.
        /// </summary>
        public bool IsOfficeSelected
        {
            get => _isOfficeSelected;
            set
            {
                _isOfficeSelected = value;
                SetListHeader();
            }
        }

        /// <summary>
        /// Bound to the view model. Each new collection is applied to the map as a set of create,
        /// update and destroy instructions.
        /// </summary>
        public ObservableCollection<Cluster> Clusters
        {
            get => _clusters;
            set
            {
                _clusters = value;
                UpdateMapMarkers();
            }
        }

        /// <summary>
        /// Bound to the view model. Each new collection adds office markers when the map is in
        /// office mode.
        /// </summary>
        public ObservableCollection<ResponsePoint> Offices
        {
            get => _offices;
            set
            {
                _offices = value;
                UpdateOfficeMapMarkers();
            }
        }

        /// <summary>
        /// Bindings are applied before _tableListHeader is found, so an early call returns here,
        /// and OnCreateView calls this again once the views exist.
        /// </summary>
        private void SetListHeader()
        {
            if (_tableListHeader == null)
            {
                return;
            }

            if (IsOfficeSelected)
            {
                // The header grows from 0 to the office height in pixels over 250 ms. The center
                // button margin jumps straight to its expanded value.
                var animator = AnimateExpand(0, GetListingOfficeSelectedBackgroundHeight(), 250, _tableListHeader);
                var layoutParams = (CoordinatorLayout.LayoutParams)_centerButton.LayoutParameters;
                layoutParams.BottomMargin = _expandedCenterButtonMargin;
                _centerButton.LayoutParameters = layoutParams;
                animator.Start();
            }
            else
            {
                // Deselection resets the height at once, with no animation.
                _tableListHeader.LayoutParameters.Height = _initialListingHeaderHeight;
                var layoutParams = (CoordinatorLayout.LayoutParams)_centerButton.LayoutParameters;
                layoutParams.BottomMargin = _initialCenterButtonMargin;
                _centerButton.LayoutParameters = layoutParams;
            }
        }

        /// <summary>
        /// Returns the animator unstarted so the caller can adjust other views first. Every frame
        /// writes the animated value as the view's height and reassigns LayoutParameters, which
        /// triggers a relayout.
        /// </summary>
        private ValueAnimator AnimateExpand(int from, int to, int duration, View animatedView)
        {
            var animator = ValueAnimator.OfInt(from, to);
            animator.SetDuration(duration);

            animator.Update += (sender, e) =>
            {
                var value = (int)animator.AnimatedValue;
                var layoutParams = animatedView.LayoutParameters;
                layoutParams.Height = value;
                animatedView.LayoutParameters = layoutParams;
            };

            return animator;
        }

        /// <summary>
        /// Converts the dp constant to pixels. For example, at a density of 2.0, 106 dp becomes 212
        /// px.
        /// </summary>
        private int GetListingOfficeSelectedBackgroundHeight()
        {
            return (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, OfficeSelectedBackgroundHight, Context.Resources.DisplayMetrics);
        }

        /// <summary>
        /// Sum of the initial button margin, the header height in pixels and the info card's bottom
        /// margin. For example, 16 + 212 + 8 = 236 px. It needs _informationWraper, so it is called
        /// only after that view is found.
        /// </summary>
        private int GetExpandedCenterButtonMargin()
        {
            return _initialCenterButtonMargin + GetListingOfficeSelectedBackgroundHeight() + ((LinearLayout.LayoutParams)_informationWraper.LayoutParameters).BottomMargin;
        }

        /// <summary>
        /// The null guard covers bindings that fire before OnCreateView has found the keywords
        /// layout.
        /// </summary>
        private void HandleSearchFieldsLayout()
        {
            if (_keywordsLinearLayout == null)
            {
                return;
            }

            // When showing, the keywords fade in and slide down from 300 px above over 600 ms with
            // an overshoot. The sheet collapses to its peek height and becomes non-hideable, which
            // also lets its state callback run.
            if (_showSearchFields)
            {
                RefreshBottomSheetAndMapsMargins();

                var animationSetIn = new AnimationSet(true);
                animationSetIn.AddAnimation(new AlphaAnimation(0, 1) { Duration = 600 });
                animationSetIn.AddAnimation(new TranslateAnimation(0, 0, -300, 0) { Duration = 600 });
                animationSetIn.Interpolator = new OvershootInterpolator();

                _keywordsLinearLayout.Animation = animationSetIn;
                _keywordsLinearLayout.Animation.Start();

                _bottomSheetListView.State = BottomSheetBehavior.StateCollapsed;
                _bottomSheetListView.Hideable = false;

                ChangeSearchModeVisibilityAnimated(true);
            }
            else
            {
                // A peek height of 0 makes the collapsed sheet sit fully off screen, so hiding the
                // search fields also hides the list.
                _bottomSheetListView.PeekHeight = 0;
                _bottomSheetListView.State = BottomSheetBehavior.StateCollapsed;

                ChangeSearchModeVisibilityAnimated(false);
            }
        }

        /// <summary>
        /// Only alpha changes, so the icon keeps its layout space and stays in place while faded
        /// out.
        /// </summary>
        private void ChangeSearchModeVisibilityAnimated(bool show)
        {
            _searchModeImageView.Animate().Alpha(show ? 1f : 0f).SetDuration(200).Start();
        }

        /// <summary>
        /// Loads the list view model through the MvvmCross loader and stores it on this view model,
        /// so both screens share one instance. The list fragment is then created and placed into
        /// the container under the tag "listings_list".
        /// </summary>
        private void InitJobSearchTableView()
        {
            var viewModelLoader = Mvx.IoCProvider.Resolve<MvvmCross.ViewModels.IMvxViewModelLoader>();
            ViewModel.JobSearchTableViewModel = (JobSearchTableViewModel)viewModelLoader.LoadViewModel(
                MvvmCross.ViewModels.MvxViewModelRequest.GetDefaultRequest(typeof(JobSearchTableViewModel)), null, null);
            _listingsFragment = (JobSearchTableView) Activator.CreateInstance(typeof(JobSearchTableView));
            _listingsFragment.ViewModel = ViewModel.JobSearchTableViewModel;

            FragmentTransaction fragmentTransaction = ChildFragmentManager.BeginTransaction();
            fragmentTransaction.Replace(Resource.Id.listings_container, _listingsFragment, "listings_list");
            // Commit schedules the transaction, so the child fragment's views are not ready
            // immediately after this line.
            fragmentTransaction.Commit();

            var listingsContainer = _view.FindViewById(Resource.Id.listings_container);
            // The lambda reads the container width each time it is called, so it returns 0 until
            // layout has run.
            ViewModel.GetHeaderOfficeImageWidth = () => listingsContainer.Width;
        }

        private void InitMapFragment()
        {
            // Reuses a map fragment already attached under this tag, such as one restored after
            // recreation, instead of adding a second one.
            _mapFragment = (SupportMapFragment) ChildFragmentManager.FindFragmentByTag("listings_map");

            if (_mapFragment == null)
            {
                // The map is created without zoom controls, rotation, tilt or compass.
                var mapOptions = new GoogleMapOptions()
                                 .InvokeMapType(GoogleMap.MapTypeNormal)
                                 .InvokeZoomControlsEnabled(false)
                                 .InvokeRotateGesturesEnabled(false)
                                 .InvokeUseViewLifecycleInFragment(true)
                                 .InvokeTiltGesturesEnabled(false)
                                 .InvokeCompassEnabled(false);
                    _mapFragment = SupportMapFragment.NewInstance(mapOptions);

                FragmentTransaction fragmentTransaction = ChildFragmentManager.BeginTransaction();
                fragmentTransaction.Add(Resource.Id.section_map_wraper, _mapFragment, "listings_map");
                fragmentTransaction.Commit();
            }

            // OnMapReady is called later with the map; until then _map stays null.
            _mapFragment.GetMapAsync(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The list scrolls only while the sheet is expanded; the state callback switches this
            // for later changes.
            if (_bottomSheetListView.State != BottomSheetBehavior.StateExpanded)
            {
                _listingsFragment.SetScrollingEnabled(false);
            }

            // Restarts the pulse that OnPause cancelled.
            _animator?.Start();
        }

        public override void OnPause()
        {
            _animator?.Cancel();
            base.OnPause();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Order matters below. The button margin is read before anything changes it. The list
            // fragment must exist before RefreshBottomSheetAndMapsMargins asks it for cell height.
            // The sheet behavior must exist before its callback is set.
            _view = base.OnCreateView(inflater, container, savedInstanceState);

            _listingsWrapper = _view.FindViewById(Resource.Id.listings_wrapper);
            _listingsMapWraper = (FrameLayout) _view.FindViewById(Resource.Id.section_map_wraper);
            _sortingTextContainer = _view.FindViewById(Resource.Id.refine_mode_text_container);
            _centerButton = _view.FindViewById(Resource.Id.center_button);
            _initialCenterButtonMargin = ((ViewGroup.MarginLayoutParams) _centerButton.LayoutParameters as CoordinatorLayout.LayoutParams).BottomMargin;
            InitJobSearchTableView();

            _bottomSheetListView = BottomSheetBehavior.From(_listingsWrapper);
            RefreshBottomSheetAndMapsMargins();

            _bottomSheetListView.State = BottomSheetBehavior.StateCollapsed;
            
            InitSearchButtonsBehavior();


            // If Google Play Services cannot show a map, the map fragment is never created, _map
            // stays null, and every map-dependent path returns early.
            if (GooglePlayServicesHelper.CheckIfCanShowMapAndShowWarningIfNot(Context))
            {
                InitMapFragment();
            }

            var officeBackgroundImageView = _view.FindViewById<ImageView>(Resource.Id.section_office_background_image);
            var officeHeaderInsideView = _view.FindViewById<RelativeLayout>(Resource.Id.office_selected_container);
            var refineModeContainerView = _view.FindViewById<LinearLayout>(Resource.Id.refine_mode_text_container);

            // When the set is applied, the bound setters can run at once, some before the views
            // found further down exist. Their null guards and the later SetListHeader call cover
            // that.
            var set = this.CreateBindingSet<ListingsView, ListingsViewModel>();
            set.Bind().For(v => v.CurrentMapPosition).To(vm => vm.CurrentMapPosition);
            set.Bind().For(v => v.ShowSearchFields).To(vm => vm.ShowSearchFields);
            set.Bind().For(v => v.CurrentRefineModeVisible).To(vm => vm.CurrentRefineModeVisible);
            set.Bind().For(v => v.IsOfficeSelected).To(vm => vm.IsOfficeSelected);
            set.Bind().For(v => v.Clusters).To(vm => vm.Clusters);
            set.Bind().For(v => v.Offices).To(vm => vm.Offices);
            set.Bind().For(v => v.IsOnOfficeSearchMode).To(vm => vm.IsOnOfficeSearchMode);
            // Loads the office header image from a local path, with the office_background drawable
            // passed as the converter parameter.
            set.Bind(officeBackgroundImageView)
               .For(v => v.Drawable)
               .To(vm => vm.OfficeBackgroundImagePath)
               .WithConversion(new LocalPathToImageConverter(), ContextCompat.GetDrawable(Activity, Resource.Drawable.office_background));
            set.Bind(officeHeaderInsideView)
               .For(v => v.Visibility)
               .To(vm => vm.FetchingSearchResults)
               .WithConversion<BooleanVisibilityConverter>();
            // Same source as the office header binding, with true passed as the converter
            // parameter for the refine-mode container.
            set.Bind(refineModeContainerView)
                .For(v => v.Visibility)
                .To(vm => vm.FetchingSearchResults)
                .WithConversion<BooleanVisibilityConverter>(true);

            set.Apply();

            _keywordsLinearLayout = (LinearLayout) _view.FindViewById(Resource.Id.keywords_linear_layout);
            _llDraggingLine = (LinearLayout) _view.FindViewById(Resource.Id.ll_dragging_line);
            _llDraggingIcon = (LinearLayout) _view.FindViewById(Resource.Id.ll_dragging_icon);
            _searchKeywordsEditText = (EditText) _view.FindViewById(Resource.Id.search_keywords_edit_text);
            _searchKeywordsEditTextBackground = _searchKeywordsEditText.Background;
            _informationWraper = (CardView) _view.FindViewById(Resource.Id.information_wraper);
            _searchModeImageView = (ImageView) _view.FindViewById(Resource.Id.search_mode_image_view);
            _tableListHeader = (FrameLayout) _view.FindViewById(Resource.Id.table_list_header);
            // Captured from the inflated layout so deselecting an office can restore this height.
            _initialListingHeaderHeight = _tableListHeader.LayoutParameters.Height;
            _expandedCenterButtonMargin = GetExpandedCenterButtonMargin();
            SetListHeader();

            return _view;
        }

        /// <summary>
        /// Bound to the view model. A change of mode clears everything drawn on the map before the
        /// new flag is stored.
        /// </summary>
        public bool IsOnOfficeSearchMode
        {
            get => _isOnOfficeSearchMode;
            set
            {
                if (value != _isOnOfficeSearchMode)
                {
                    UpdateMapLayout();
                }

                _isOnOfficeSearchMode = value;
            }
        }

        /// <summary>
        /// Does nothing until the map exists and offices are present, and only in Offices search
        /// mode.
        /// </summary>
        private void UpdateOfficeMapMarkers()
        {
            if (_map == null || Offices == null || Offices.Count == 0)
            {
                return;
            }

            if (ViewModel.SearchMode == SearchMode.Offices)
            {
                foreach (var responsePoint in Offices)
                {
                    var officeResponse = responsePoint.Response as OfficeResponseViewModel;

                    if (officeResponse != null)
                    {
                        // An office is drawn selected when its SiteCtlNum equals that of the view
                        // model's selected office.
                        _map.AddMarker(CreateOfficeLocationMarker(officeResponse, officeResponse.Response?.SiteCtlNum == ViewModel.SelectedOffice?.Response?.SiteCtlNum));
                    }
                }
            }
        }

        private void UpdateMapMarkers()
        {
            // The view model's cluster selection is cleared on every update, including the early
            // returns below.
            ViewModel.DeselectCluster();

            if (_map == null || Clusters == null || Clusters.Count == 0)
            {
                return;
            }

            if (ViewModel.SearchMode != SearchMode.Jobs)
            {
                return;
            }

            // Each cluster carries its own instruction. Plain and animated creation share
            // CreateCluster, which decides whether to animate.
            foreach (var cluster in Clusters)
            {
                switch (cluster.ClusterType)
                {
                    case ClusterType.ToCreate:
                    case ClusterType.ToCreateWithAnimation:
                        CreateCluster(cluster);
                        break;
                    case ClusterType.NeedUpdate:
                        UpdateCluster(cluster);
                        break;
                    case ClusterType.ToDestroy:
                        DestroyCluster(cluster);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a centered count icon at z-index 700, above the circle and user marker. The
        /// marker's Tag wraps the cluster for tap handling, and the dictionary entry for that Id is
        /// overwritten.
        /// </summary>
        private void CreateCluster(Cluster cluster)
        {
            var markerOptions = new MarkerOptions();
            markerOptions.SetIcon(CreateClusterPin(cluster.Points.Count))
                         .Anchor(0.5f, 0.5f)
                         .InvokeZIndex(700f);

            markerOptions.SetPosition(new LatLng(cluster.CenterPosition.Latitude, cluster.CenterPosition.Longitude));

            var marker = _map.AddMarker(markerOptions);
            marker.Tag = new ExpressCluster(cluster);

            _markers[cluster.Id] = marker;

            // Animated clusters move along their AnimationRoute instead of appearing in place.
            if (cluster.ClusterType == ClusterType.ToCreateWithAnimation)
            {
                AnimateCluster(cluster, marker, null);
            }
        }

        /// <summary>
        /// Markers are reused here: the Tag gets a fresh wrapper, which resets its Selected flag,
        /// and the icon is redrawn with the new count.
        /// </summary>
        private void UpdateCluster(Cluster cluster)
        {
            var marker = _markers[cluster.Id];
            marker.Tag = new ExpressCluster(cluster);
            marker.SetIcon(CreateClusterPin(cluster.Points.Count));
        }

        /// <summary>
        /// The marker stays on the map while it animates. The end handler removes it and its
        /// dictionary entry afterwards.
        /// </summary>
        private void DestroyCluster(Cluster cluster)
        {
            var marker = _markers[cluster.Id];
            marker.SetIcon(CreateClusterPin(cluster.Points.Count));

            AnimateCluster(cluster, marker, ValueAnimatorOnAnimationEnd(cluster));
        }

        /// <summary>
        /// Runs a float from 0 to 1 over 300 ms and places the marker at that fraction of the route
        /// each frame. If either route end is missing, the marker does not move but the end handler
        /// still runs. A null handler adds nothing.
        /// </summary>
        private void AnimateCluster(Cluster cluster, Marker marker, EventHandler animationEnd)
        {
            var animator = new ValueAnimator();

            animator.Update += (sender, args) =>
            {
                var animationFraction = args.Animation.AnimatedFraction;

                if (cluster.AnimationRoute.StartPosition != null && cluster.AnimationRoute.EndPosition != null)
                {
                    var startPosition = new LatLng(cluster.AnimationRoute.StartPosition.Latitude, cluster.AnimationRoute.StartPosition.Longitude);
                    var endPosition = new LatLng(cluster.AnimationRoute.EndPosition.Latitude, cluster.AnimationRoute.EndPosition.Longitude);
                    var newPosition = Interpolate(animationFraction, startPosition, endPosition);

                    marker.Position = newPosition;
                }
            };

            animator.SetFloatValues(0, 1);
            animator.SetDuration(300);

            animator.AnimationEnd += animationEnd;

            animator.Start();
        }

        /// <summary>
        /// Linear interpolation of latitude and longitude. For example, a fraction of 0.5 from (10,
        /// 20) to (12, 24) gives (11, 22).
        /// </summary>
        private LatLng Interpolate(float fraction, LatLng a, LatLng b)
        {
            double lat = (b.Latitude - a.Latitude) * fraction + a.Latitude;
            double lngDelta = b.Longitude - a.Longitude;

            double lng = lngDelta * fraction + a.Longitude;

            return new LatLng(lat, lng);
        }

        /// <summary>
        /// The handler looks up the marker by cluster Id when the animation ends, removes it from
        /// the map, then drops the dictionary entry.
        /// </summary>
        private EventHandler ValueAnimatorOnAnimationEnd(Cluster cluster)
        {
            return (sender, args) =>
            {
                    _markers[cluster.Id].Remove();
                    _markers.Remove(cluster.Id);
            };
        }

        /// <summary>
        /// IconGenerator renders the inflated marker layout into a bitmap. Selected pins use the
        /// selected background and white text.
        /// </summary>
        private BitmapDescriptor CreateClusterPin(int value, bool selected = false)
        {
            var markerGenerator = new IconGenerator(Android.App.Application.Context);
            markerGenerator.SetBackground(ContextCompat.GetDrawable(Context, selected ? Resource.Drawable.pin_cluster_selected : Resource.Drawable.pin_cluster));

            var markerView = ((LayoutInflater)Context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.location_markerview, null);
            var textView = markerView.FindViewById<TextView>(Resource.Id.txt_Marker);
            if (selected)
            {
                textView.SetTextColor(Color.White);
            }
            textView.Text = value.ToString();

            markerGenerator.SetContentView(markerView);
            markerGenerator.MakeIcon(value.ToString());

            return BitmapDescriptorFactory.FromBitmap(markerGenerator.MakeIcon());
        }

        /// <summary>
        /// Registers callbacks the view model calls to find screen points for contextual help
        /// bubbles. Each is run at call time against the current layout, and returns null when
        /// there is nothing to point at.
        /// </summary>
        public override void SetupContextualHelpPositionProviders()
        {
            ViewModel.KeywordsPositionProvider = () =>
            {
                // No keywords target while the map is in the Conroll state or the search fields
                // are hidden.
                if (ViewModel.CurrentMapState == MapState.Conroll || !ViewModel.ShowSearchFields)
                {
                    return null;
                }

                var keywordsLocation = new[] { 0, 0 };
                _keywordsLinearLayout.GetLocationInWindow(keywordsLocation);
                keywordsLocation = LocationController(keywordsLocation);

                // Points 35 px left of the keywords' horizontal center and 20 px below their top
                // edge.
                var xDiff = 35;
                var yDiff = 20;
                return new ContextualHelpElementData(
                    _view,
                    keywordsLocation[0] + _keywordsLinearLayout.Width / 2 - xDiff,
                    keywordsLocation[1] + yDiff
                );
            };

            ViewModel.ListingPositionProvider = () =>
            {
                var dialogLocation = new[] { 0, 0 };
                const int initialHackingValueForElements = 110;
                _informationWraper.GetLocationInWindow(dialogLocation);

                dialogLocation = LocationController(dialogLocation);
                var displayMetrics = Resources.DisplayMetrics;

                // Before layout, width and height are 0, so half the screen width and 110 px are
                // used instead.
                int customOffsetMargin = _informationWraper.Height / 2;

                int dialogWidth = _informationWraper.Width / 2;
                if (dialogWidth == 0)
                {
                    dialogWidth = displayMetrics.WidthPixels / 2;
                }

                if (customOffsetMargin == 0)
                {
                    customOffsetMargin = initialHackingValueForElements;
                }

                // The point is half the card's width to the right and half its height above its
                // top. For example, a card at y 1500 with height 300 gives y 1350.
                dialogLocation[0] = dialogLocation[0] + dialogWidth;
                dialogLocation[1] = dialogLocation[1] - customOffsetMargin;

                // With a 1920 px screen and a 300 px card, 1350 < 1620 passes. A point lower than
                // that gets null, so no bubble.
                if (!CheckIfDialogIsOnScreen(dialogLocation[1], _informationWraper.Height))
                {
                    return null;
                }

                return new ContextualHelpElementData(
                    _view,
                    dialogLocation[0],
                    dialogLocation[1],
                    true
                );
            };

            // The position argument is unused. The first laid-out row is always targeted, at half
            // the row width and at the row's bottom edge.
            ViewModel.RowPositionProvider = (position) =>
            {
                if (_listingsFragment?.recyclerView == null || (_listingsFragment.recyclerView.ItemsSource?.Count() ?? 0) <= 0)
                {
                    return null;
                }

                // The row may not be bound yet even when items exist, so null is returned in that
                // case.
                var viewHolder = _listingsFragment.recyclerView.FindViewHolderForLayoutPosition(0);
                if (viewHolder == null)
                {
                    return null;
                }
                var rowLocation = new[] { 0, 0 };

                viewHolder.ItemView.GetLocationInWindow(rowLocation);
                rowLocation = LocationController(rowLocation);

                return new ContextualHelpElementData(
                    _view,
                    viewHolder.ItemView.Width / 2,
                    rowLocation[1] + viewHolder.ItemView.Height
                );
            };

            // Targets the first row's favorite toggle: its horizontal center, 30 px below its top.
            ViewModel.CirclePositionProvider = (position) =>
            {
                if (_listingsFragment?.recyclerView == null || (_listingsFragment.recyclerView.ItemsSource?.Count() ?? 0) <= 0)
                {
                    return null;
                }

                var viewHolder = _listingsFragment.recyclerView.FindViewHolderForLayoutPosition(0);
                if (viewHolder == null)
                {
                    return null;
                }
                var checkBox = (CheckBox)viewHolder.ItemView.FindViewById(Resource.Id.favorite_toggle_button);
                var checkBoxLocation = new[] { 0, 0 };

                checkBox.GetLocationInWindow(checkBoxLocation);
                checkBoxLocation = LocationController(checkBoxLocation);

                var yDiff = 30;

                return new ContextualHelpElementData(
                    _view,
                    checkBoxLocation[0] + checkBox.Width / 2,
                    checkBoxLocation[1] + yDiff
                );
            };

            // Needs the map and responses; the helper finds the first marker's screen point.
            ViewModel.ClusterPositionProvider = () =>
            {
                if (ViewModel.CurrentMapState == MapState.Conroll ||
                    ViewModel.AllResponses == null ||
                    _map == null)
                {
                    return null;
                }

                var clusterPoint = new ContextualHelpMarkerPostionHelper()
                    .GetFirstMarkerPosition(_map, ViewModel.SearchMode, ViewModel.AllResponses, Resources);

                return new ContextualHelpElementData(
                    _view,
                    clusterPoint.X,
                    clusterPoint.Y
                );
            };
        }

        /// <summary>
        /// True when the point is high enough that the given height still fits above the bottom of
        /// the screen.
        /// </summary>
        private bool CheckIfDialogIsOnScreen(int position, int height)
        {
            var displayMetrics = Resources.DisplayMetrics;
            return position < displayMetrics.HeightPixels - height;
        }

        /// <summary>
        /// Clamps negative window coordinates to 0 in place and returns the same array.
        /// </summary>
        private int[] LocationController(int[] location)
        {
            for (var i = 0; i < location.Length; i++)
            {
                if (location[i] < 0)
                {
                    location[i] = 0;
                }
            }

            return location;
        }

        /// <summary>
        /// The peek height is the first cell height converted from dp plus any extra header height.
        /// For example, 80 dp at density 2 is 160 px, plus 212 - 120 = 92 px while an office is
        /// selected, gives 252 px. The map wrapper's bottom margin is set from the first cell
        /// height as well.
        /// </summary>
        private void RefreshBottomSheetAndMapsMargins()
        {
            var extraHeight = 0f;
            if (IsOfficeSelected)
            {
                extraHeight = GetListingOfficeSelectedBackgroundHeight() - _initialListingHeaderHeight;
            }

            _bottomSheetListView.PeekHeight = (int) (TypedValue.ApplyDimension(ComplexUnitType.Dip,
                                                                                _listingsFragment.ListViewFirstCellHeight(ViewModel.SearchMode),
                                                                                Context.Resources.DisplayMetrics) + extraHeight);
            var layoutParams = (ViewGroup.MarginLayoutParams) _listingsMapWraper.LayoutParameters;
            layoutParams.BottomMargin = (int) _listingsFragment.ListViewFirstCellHeight(ViewModel.SearchMode);

            _listingsMapWraper.LayoutParameters = layoutParams;
        }

        private void InitSearchButtonsBehavior()
        {
            // Only state changes from this callback are handled, in
            // CustomCallback_OnJobSearchTableStateChanged.
            var bottomSheetCallback = new JobSearchTableCallback();

            bottomSheetCallback.OnJobSearchTableStateChanged += CustomCallback_OnJobSearchTableStateChanged;

            _bottomSheetListView.SetBottomSheetCallback(bottomSheetCallback);
        }

        /// <summary>
        /// The expanded sheet shows the icon and the collapsed sheet shows the line. Other states
        /// leave both as they are.
        /// </summary>
        private void DraggingIconStateChange(int newState)
        {
            if (newState == BottomSheetBehavior.StateExpanded)
            {
                _llDraggingIcon.Visibility = ViewStates.Visible;
                _llDraggingLine.Visibility = ViewStates.Gone;
            }

            if (newState == BottomSheetBehavior.StateCollapsed)
            {
                _llDraggingIcon.Visibility = ViewStates.Gone;
                _llDraggingLine.Visibility = ViewStates.Visible;
            }
        }

        private void CustomCallback_OnJobSearchTableStateChanged(object sender, int newState)
        {
            // Ignored while the sheet is hideable, which lasts until HandleSearchFieldsLayout
            // shows the search fields.
            if (_bottomSheetListView.Hideable)
            {
                return;
            }

            DraggingIconStateChange(newState);

            // Settling also happens on the way to collapsed. The compact horizontal keyword layout
            // is applied then too, and the collapsed branch restores the full layout.
            if (newState == BottomSheetBehavior.StateSettling || newState == BottomSheetBehavior.StateExpanded)
            {
                ViewModel.IsSearchModeToggleVisible = false;
                ChangeSearchModeVisibilityAnimated(false);
                _keywordsLinearLayout.Orientation = Orientation.Horizontal;
                _searchKeywordsEditText.Background = null;
                _searchKeywordsEditText.SetTextSize(ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.search_fragment_keywords_collapsed_text_size));

                if (newState == BottomSheetBehavior.StateExpanded)
                {
                    // Expanding the list moves the map to its controlling state: Minimized to
                    // Conroll, and OfficeMinimized to OffictConroll.
                    if (ViewModel.CurrentMapState == MapState.Minimized)
                    {
                        ViewModel.CurrentMapState = MapState.Conroll;
                    }

                    if (ViewModel.CurrentMapState == MapState.OfficeMinimized)
                    {
                        ViewModel.CurrentMapState = MapState.OffictConroll;
                    }

                    Tracker.TrackUserFlow(UserFlowAction.RevealedJobListing);
                }

                _listingsFragment.ScrollToTop();
                _listingsFragment.SetScrollingEnabled(true);
            }

            if (newState == BottomSheetBehavior.StateCollapsed)
            {
                if (ShowSearchFields)
                {
                    ChangeSearchModeVisibilityAnimated(true);
                }

                _keywordsLinearLayout.Orientation = Orientation.Vertical;
                _searchKeywordsEditText.Background = _searchKeywordsEditTextBackground;
                _searchKeywordsEditText.SetTextSize(ComplexUnitType.Px, Resources.GetDimension(Resource.Dimension.search_fragment_keywords_text_size));

                // Collapsing reverses the expanded mapping, Conroll back to Minimized and
                // OffictConroll back to OfficeMinimized.
                if (ViewModel.CurrentMapState == MapState.Conroll)
                {
                    ViewModel.CurrentMapState = MapState.Minimized;
                }

                if (ViewModel.CurrentMapState == MapState.OffictConroll)
                {
                    ViewModel.CurrentMapState = MapState.OfficeMinimized;
                }

                _listingsFragment.SetScrollingEnabled(false);
            }
        }

        /// <summary>
        /// async void because it is a messenger callback; OnAttach subscribes it on the main
        /// thread.
        /// </summary>
        private async void JobFetchResultMessageHandler(JobFetchResultMessage obj)
        {
            if (obj.ShouldCenterOnMap)
            {
                if (ViewModel.SearchResult?.Coordinates != null)
                {
                    CenterOnRegion(new LatLng(ViewModel.SearchResult.Coordinates.Latitude, ViewModel.SearchResult.Coordinates.Longitude));
                }
            }

            // The map is cleared, which also removes the circle and user marker; DrawPins redraws
            // them at the end.
            UpdateMapLayout();

            if (ViewModel.IsOnOfficeSearchMode)
            {
                ViewModel.UpdateOfficesCommand?.Execute(this);
            }
            else if (_map != null)
            {
                // Clusters are requested with the visible width in meters here, while
                // OnMapCameraChange passes kilometres.
                ViewModel.RestoreAndUpdateClustersCommand.Execute(GetRegionWidthDistance());
            }

            await DrawPins();
        }

        /// <summary>
        /// Draws the circle, derives a zoom if none is stored yet, then animates the camera to that
        /// point at the stored zoom.
        /// </summary>
        private void CenterOnRegion(LatLng cords)
        {
            if (_map == null)
            {
                return;
            }

            AddCircleToMap(cords.Latitude, cords.Longitude);
            
            CheckLastZoomLevel();

            _map.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(cords, ViewModel.LastZoomLevel));
        }

        private void CheckLastZoomLevel()
        {
            // -1 marks an unset zoom. Office map states and any existing zoom are left unchanged.
            if (ViewModel.LastZoomLevel != -1 ||
                ViewModel.CurrentMapState == MapState.OfficeMinimized ||
                ViewModel.CurrentMapState == MapState.OffictConroll)
            {
                return;
            }

            var zoomLevelRaw = ViewModel.DistanceInMeters * 1.2 / ZoomScaleConstant;
            // For example, a distance of 8000 m gives 8000 * 1.2 / 500 = 19.2 and zoom 16 - 4.26 =
            // 11.74. The map's 5 to 13 zoom limits still clamp the camera.
            ViewModel.LastZoomLevel = (float)(DefaultZoomLevel - Math.Log(zoomLevelRaw, 2));
        }

        private void AddCircleToMap(double lat, double lng)
        {
            var latLng = new LatLng(lat, lng);
            var newFractionValue = 0f;

            // Redrawing at the same center keeps the pulse's current fraction, so the animation
            // continues instead of jumping back to the start.
            if (_circle != null && _circle.Center.Latitude == latLng.Latitude && _circle.Center.Longitude == latLng.Longitude)
            {
                newFractionValue = _animatorUpdateListener.LastAnimationFraction;
            }

            // The old animator is ended and the old circle removed before the replacements are
            // made, so only one circle and one pulse exist.
            _animator?.End();
            _circle?.Remove();

            _circle = _map.AddCircle(
                new CircleOptions()
                    .InvokeCenter(latLng)
                    .InvokeRadius(ViewModel.DistanceInMeters)
                    .InvokeStrokeColor((int)CircleValueAnimatorUpdateListener.DefaultStrokeColor)
                    .InvokeStrokeWidth(5)
                    .InvokeZIndex(ZIndexForCircle)
                    .Visible(true)
            );

            // Infinite restart loop: the circle pulses from 0 to 100 every 3.5 s until the next
            // AddCircleToMap ends it; it is cancelled while the screen is paused.
            _animator = new ValueAnimator
            {
                RepeatCount = ValueAnimator.Infinite,
                RepeatMode = ValueAnimatorRepeatMode.Restart
            };
            _animator.SetIntValues(0, 100);
            _animator.SetDuration(3500);
            _animator.SetEvaluator(new IntEvaluator());
            _animator.SetInterpolator(new AccelerateDecelerateInterpolator());
            _animatorUpdateListener = new CircleValueAnimatorUpdateListener(_circle, (int) ViewModel.DistanceInMeters);
            _animator.AddUpdateListener(_animatorUpdateListener);
            // Set after the listener is attached and before Start, so the first frame uses the
            // carried-over fraction.
            _animatorUpdateListener.NewFractionValue = newFractionValue;

            _animator.Start();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            // Zoom is limited to the range 5 to 13. CheckLastZoomLevel values outside it are
            // clamped by the map.
            _map.SetMaxZoomPreference(13f);
            _map.SetMinZoomPreference(5f);
            // Every camera change goes to OnMapCameraChange, which refreshes the radius and the
            // clusters or offices.
            _map.CameraChange += OnMapCameraChange;

            UpdateMapLayout();

            _map.SetOnCameraMoveStartedListener(this);
            _map.SetOnMarkerClickListener(this);
            // The opening camera shows a fixed point at zoom 9 until a search result recentres it.
            _map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(
                new LatLng(35.5051016, -97.6944157), 9
            ));
        }

        /// <summary>
        /// Clear removes every marker, circle and overlay, and a null style restores the default
        /// map look.
        /// </summary>
        private void UpdateMapLayout()
        {
            _map?.Clear();
            _map?.SetMapStyle(null);
        }

        private void OnMapCameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            var newZoomLevel = e.Position.Zoom;

            // Changes of less than 0.001 in zoom, such as plain panning, are ignored, so nothing
            // is refreshed.
            if (ViewModel.LastZoomLevel != -1 && Math.Abs(newZoomLevel - ViewModel.LastZoomLevel) < 0.001)
            {
                return;
            }

            ViewModel.LastZoomLevel = newZoomLevel;

            // Inverts the zoom formula and scales by 0.86. Zoom 11.74 gives 19.2 * 500 / 1.2 *
            // 0.86, about 6880 m.
            var distance = (int)Math.Round(
                Math.Pow(2, DefaultZoomLevel - newZoomLevel) * ZoomScaleConstant / 1.2 * ZoomToRadiusTransformationCoefficient);

            if (_animatorUpdateListener != null)
            {
                _animatorUpdateListener.DistanceRadius = distance;
            }

            if (ViewModel.SearchMode == SearchMode.Jobs)
            {
                var regionDistance = GetRegionWidthDistance();

                ViewModel.UpdateClustersCommand?.Execute(regionDistance / 1000); //in km
            }
            else
            {
                ViewModel.UpdateOfficesCommand?.Execute(this);
            }
        }

        /// <summary>
        /// Distance in meters between the west and east edges of the visible region, measured by
        /// Location.DistanceTo along the center latitude. It needs _map to be set.
        /// </summary>
        private float GetRegionWidthDistance()
        {
            var visibleRegion = _map.Projection.VisibleRegion;
            var minLng = visibleRegion.LatLngBounds.Southwest.Longitude;
            var maxLng = visibleRegion.LatLngBounds.Northeast.Longitude;

            var rightRegionPoint = new Android.Locations.Location("right");
            rightRegionPoint.Latitude = visibleRegion.LatLngBounds.Center.Latitude;
            rightRegionPoint.Longitude = maxLng;

            var leftRegionPoint = new Android.Locations.Location("left");
            leftRegionPoint.Latitude = visibleRegion.LatLngBounds.Center.Latitude;
            leftRegionPoint.Longitude = minLng;
            return rightRegionPoint.DistanceTo(leftRegionPoint);
        }

        private void ListOpenResultMessageHandler(ListingsChangeMessage obj)
        {
            switch (obj.NextAction)
            {
                case ListingsChangeMessage.ListingsAction.HideTable:
                    _bottomSheetListView.State = BottomSheetBehavior.StateCollapsed;
                    break;
                case ListingsChangeMessage.ListingsAction.ShowTable:
                    _bottomSheetListView.State = BottomSheetBehavior.StateExpanded;
                    break;
                // In office mode, the selected office marker is redrawn with the plain icon;
                // otherwise every cluster pin is reset.
                case ListingsChangeMessage.ListingsAction.DeselectPin:
                    if (ViewModel.IsOnOfficeSearchMode)
                    {
                        UpdateOfficeMarker(_selectedMarker, false);
                    }
                    else
                    {
                        UnselectPins();
                    }
                    break;
            }
        }

        private async Task DrawPins()
        {
            await DrawSearchLocation();
        }

        /// <summary>
        /// Needs both search coordinates and a map. The circle is redrawn first, then the user
        /// marker.
        /// </summary>
        private async Task DrawSearchLocation()
        {
            if (ViewModel.SearchResult?.Coordinates != null && _map != null)
            {
                AddCircleToMap(ViewModel.SearchResult.Coordinates.Latitude, ViewModel.SearchResult.Coordinates.Longitude);
                await UpdateUserLocationMarker();
            }
        }

        private async Task UpdateUserLocationMarker()
        {
            // The previous user marker is always removed, and a new one is added only if the view
            // model asks for it.
            _userMarker?.Remove();
            if (ViewModel.ShowCurrentLocationMarker)
            {
                await DisplayUserLocationMarker();
            }
        }

        private async Task DisplayUserLocationMarker()
        {
            var currentUserLocation = await ViewModel.GetCurrentUserLocation();
            // The marker is added on the main thread because map calls need it. A null location
            // adds nothing.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (currentUserLocation != null)
                {
                    _userMarker = _map.AddMarker(CreateUserLocationMarker(currentUserLocation.Latitude, currentUserLocation.Longitude));
                }
            });
        }

        /// <summary>
        /// Replaces rather than edits: the office is found by matching coordinates, the old marker
        /// is removed, and a new one is added with the requested icon. A null marker gives
        /// coordinates (0, 0) and nothing to remove. Returns the new marker, or null if no office
        /// matches.
        /// </summary>
        private Marker UpdateOfficeMarker(Marker marker, bool select)
        {
            var coords = new Coordinates
            {
                Latitude = marker?.Position?.Latitude ?? default,
                Longitude = marker?.Position?.Longitude ?? default
            };
            var office = ViewModel.AllResponses.OfType<OfficeResponseViewModel>().FirstOrDefault(x => x.Coordinates.AreEqual(coords));
            marker?.Remove();

            if (office != null)
            {
                return _map.AddMarker(CreateOfficeLocationMarker(office, select));
            }
            return null;
        }

        private MarkerOptions CreateOfficeLocationMarker(OfficeResponseViewModel office, bool selected)
        {
            var officeMarker = new MarkerOptions();
            if (selected)
            {
                officeMarker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_pin_office_marker_orange));
            }
            else
            {
                officeMarker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_pin_office_marker));
            }
            officeMarker.SetPosition(new LatLng(office.Response.Coordinates.Latitude, office.Response.Coordinates.Longitude));
            // Anchored near the bottom so the pin's tip marks the office location.
            officeMarker.Anchor(0.5f, 0.94f);

            return officeMarker;
        }

        private MarkerOptions CreateUserLocationMarker(double lat, double lng)
        {
            // z-index 9 keeps the user pin above the circle. The snippet lets OnMarkerClick
            // recognise it.
            var userMarker = new MarkerOptions().InvokeZIndex(ZIndexForCircle + 1);

            userMarker.SetSnippet(CurrentLocationSnippetText);
            userMarker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.map_location_pin));
            userMarker.SetPosition(new LatLng(lat, lng));
            userMarker.Anchor(0.5f, 0.5f);

            return userMarker;
        }

        public override void OnHide()
        {
            // The tab bottom sheet is hidden before the base hide logic runs.
            MvxTabsViewPresenter.HideBottomSheet();
            base.OnHide();
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // The tokens are stored because disposing them, as OnDetach does, ends the
            // subscriptions. Job results are delivered on the main thread.
            _messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
            _jobFetchToken = _messenger.SubscribeOnMainThread<JobFetchResultMessage>(JobFetchResultMessageHandler);
            _listTapToken = _messenger.Subscribe<ListingsChangeMessage>(ListOpenResultMessageHandler);
        }

        public override void OnDetach()
        {
            base.OnDetach();

            _jobFetchToken?.Dispose();
            _listTapToken?.Dispose();
        }

        public void OnCameraMoveStarted(int reason)
        {
            // Only camera moves started by a user gesture are tracked.
            if (reason == GoogleMap.OnCameraMoveStartedReasonGesture)
            {
                Tracker.TrackUserFlow(UserFlowAction.MovedMap, Enum.GetName(typeof(UserFlowAction), UserFlowAction.MovedMap));
            }
        }

        /// <summary>
        /// Returning true consumes the tap and suppresses the map's default handling. Only the user
        /// location marker in office mode returns false. In jobs mode that marker is ignored, since
        /// its Tag is not a cluster.
        /// </summary>
        public bool OnMarkerClick(Marker marker)
        {
            if (ViewModel.SearchMode == SearchMode.Jobs)
            {
                OnJobsMarkerClick(marker);
            }
            else
            {
                if (marker.Snippet == CurrentLocationSnippetText)
                {
                    //this is currentLocation marker
                    return false;
                }

                OnOfficeMarkerClick(marker);
            }

            return true;
        }

        private void OnOfficeMarkerClick(Marker marker)
        {
            // The office is matched to the tapped marker by coordinates, the same way
            // UpdateOfficeMarker matches it.
            var markerCoordinates = new Coordinates()
            {
                Latitude = marker.Position.Latitude,
                Longitude = marker.Position.Longitude
            };

            var nextClick = ViewModel.AllResponses.OfType<OfficeResponseViewModel>()
                .FirstOrDefault(x => x.Coordinates.AreEqual(markerCoordinates));

            // Tapping the already selected office deselects it. Any other tap resets the previous
            // selection, highlights the new marker, centres on it and tells the view model.
            if (nextClick.Coordinates != null && nextClick.Coordinates.AreEqual(ViewModel.SelectedOffice?.Coordinates))
            {
                //marker deselect
                UpdateOfficeMarker(marker, false);
                _selectedMarker = null;
                ViewModel.DeselectOffice();
            }
            else
            {
                if (_selectedMarker != null)
                {
                    //unselect current selected marker
                    UpdateOfficeMarker(_selectedMarker, false);
                }

                _selectedMarker = UpdateOfficeMarker(marker, true);
                _map.AnimateCamera(CameraUpdateFactory.NewLatLng(marker.Position));

                ViewModel.SelectOffice(nextClick);
            }
        }

        /// <summary>
        /// Toggles the tapped cluster. Selecting first resets every pin, so only one stays
        /// highlighted.
        /// </summary>
        private void OnJobsMarkerClick(Marker marker)
        {
            var expandedCluster = marker?.Tag as ExpressCluster;
            if (expandedCluster != null)
            {
                if (expandedCluster.Selected)
                {
                    UnselectPin(marker);
                    ViewModel.DeselectCluster();

                    expandedCluster.Selected = false;
                }
                else
                {
                    UnselectPins();

                    var cluster = expandedCluster.Cluster;

                    marker.SetIcon(CreateClusterPin(cluster.Points.Count, true));
                    _map.AnimateCamera(CameraUpdateFactory.NewLatLng(marker.Position));
                    expandedCluster.Selected = true;

                    ViewModel.SelectCluster(cluster);
                }
            }
        }

        /// <summary>
        /// Resets every tracked cluster marker to the plain icon.
        /// </summary>
        private void UnselectPins()
        {
            foreach (var marker in _markers.Values)
            {
                UnselectPin(marker);
            }
        }

        private void UnselectPin(Marker marker)
        {
            // A marker without a Tag is left unchanged.
            var expandedCluster = (ExpressCluster)marker.Tag;
            if (expandedCluster != null)
            {
                expandedCluster.Selected = false;
            }

            var cluster = expandedCluster?.Cluster;
            if (cluster != null)
            {
                marker.SetIcon(CreateClusterPin(cluster.Points.Count, false));
            }
        }
    }
}
