/*
 * Renders the shared map control on Android with Google Maps, following the device location and
 * highlighting one pin at a time. The constructor prepares a fused location client and a location
 * request. Once the native map is ready, InitMap subscribes the camera, marker, card-swipe and
 * location handlers and starts updates. MapRemove undoes exactly that when the window loses focus
 * or is gone, and the mapReady flag keeps either step from running twice. Each fix moves a circle
 * around the user and, when it lies beyond a configured distance from the last one, recentres the
 * camera and reports the position to the shared map; marker taps and card swipes both go through
 * HandlePinStateChange.
 */
using Android.Content;
using Android.Gms.Location;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Views;
using ALNOVEX.Mobile.SessionTracker.Helpers;
using ALNOVEX.Mobile.SessionTracker.Models.Events;
using ALNOVEX.Shell.Droid;
using Prism.Events;
using Prism.Ioc;
using Prism;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Prism.AppModel;
using Xamarin.Essentials;
using AndroidX.Core.Content;
using Android.Locations;
using Plugin.CurrentActivity;
using Android.App;
using static Android.Provider.UserDictionary;
using Position = Xamarin.Forms.Maps.Position;
using Pin = Xamarin.Forms.Maps.Pin;

[assembly: ExportRenderer(typeof(MapWithControls), typeof(CustomMapRenderer))]
namespace ALNOVEX.Shell.Droid
{
    public class CustomMapRenderer : MapRenderer
    {
        GoogleMap gMap;
        /// <summary>
        /// True between InitMap and MapRemove. It guards both methods, so handlers are subscribed
        /// and updates requested only once per ready cycle.
        /// </summary>
        private bool mapReady { get; set; }
        private bool hasLocationChanged { get; set; }

        CircleOverlay circle;

        Circle currentCircle;
        LocationRequest locRequest;
        /// <summary>
        /// The request below asks for fixes about every 5000 ms, and only after a move of at least
        /// 5 metres. locationPriority is passed unchanged to SetPriority.
        /// </summary>
        int locationIntervalMs = 5000;
        float zoomLevel = 15.5f;
        int locationPriority = 100;
        float smallDisplacement = 5f;
        /// <summary>
        /// Holds the last fix that moved the camera, not merely the last fix received. Both the
        /// distance check and the my-location button read it.
        /// </summary>
        private Android.Locations.Location lastLocation;

        FusedLocationProviderClient flpc;
        DroidLocationCallback LocationUpdater;
        /// <summary>
        /// The pin whose marker currently carries the highlighted icon. CreateMarker sets it for
        /// the pin at list position 0, and every marker tap or card swipe replaces it.
        /// </summary>
        CustomPin _lastClickedPin;
        IEventAggregator _eventAggregator;
        IApplicationStore _applicationStore;
        Context _context;
        Activity currentActivity;
        /// <summary>
        /// Set only on Android M and later, when fine location is already granted. MapRemove uses
        /// it to decide whether to stop location updates.
        /// </summary>
        bool permissionGranted;

        bool FirstLocationResult = true;

        /// <summary>
        /// True after a camera move that a user gesture started. It decides whether the my-location
        /// button is shown.
        /// </summary>
        bool ManualMapControl;

        public CustomMapRenderer(Context context) : base(context)
        {
            _context = context;
            currentActivity = CrossCurrentActivity.Current.Activity;

            // A failure to get the fused client is only logged and leaves flpc null. InitMap
            // checks for null before requesting updates, so the map still shows without tracking.
            try
            {
                flpc = LocationServices.GetFusedLocationProviderClient(_context);
                if (flpc == null)
                {
                    throw new Exception("Can't get location");
                }
            }
            catch (Exception ex)
            {
                System.Console.Write(ex.Message);
            }

            LocationUpdater = new DroidLocationCallback();

            locRequest = new LocationRequest();
            locRequest.SetInterval(locationIntervalMs);
            locRequest.SetPriority(locationPriority);
            locRequest.SetSmallestDisplacement(smallDisplacement);
          
            // Both services come from the running App's Prism container, so the renderer can only
            // be created after the application and its container exist.
            _eventAggregator = ((App)global::Xamarin.Forms.Application.Current).Container.Resolve<IEventAggregator>();
            _applicationStore = ((App)global::Xamarin.Forms.Application.Current).Container.Resolve<IApplicationStore>();
        }

        protected override void OnMapReady(GoogleMap map)
        {
            base.OnMapReady(map);

            // Only the first ready callback of a cycle stores the map and initialises it. The zoom
            // controls are switched off on every callback.
            if (!mapReady)
            {
                gMap = map;
                InitMap();
            }

            if (gMap != null)
            {
                gMap.UiSettings.ZoomControlsEnabled = false;
            }
        }

        async void InitMap()
        {
            // mapReady is set before the first await. A second call arriving from
            // OnWindowFocusChanged while updates are being requested therefore returns without
            // subscribing handlers again.
            if (!mapReady && gMap != null)
            {
                mapReady = true;

                // Turn off the MyLocation UI
                gMap.UiSettings.MyLocationButtonEnabled = false;

                LocationUpdater.LocationUpdated += OnLocationResult;

                NativeMap.MarkerClick += NativeMap_MarkerClick;

                gMap.CameraMoveStarted += OnCameraMoveStarted;
                gMap.MyLocationButtonClick += OnMyLocationButtonClick;

                _eventAggregator.GetEvent<FacilityCardSwipedEvent>().Subscribe(HandleCardSwipedEvent);

                // From Android M on, updates start only if fine location has already been granted;
                // nothing here asks the user for it. Below M the request is made directly.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    if (ContextCompat.CheckSelfPermission(_context, Android.Manifest.Permission.AccessFineLocation) == (int)Android.Content.PM.Permission.Granted)
                    {
                        permissionGranted = true;
                        if (flpc != null)
                        {
                            // Looper.MyLooper() is evaluated on the calling thread, which for the
                            // map-ready and focus callbacks is the UI thread, so location results
                            // are delivered there.
                            await flpc.RequestLocationUpdatesAsync(locRequest, LocationUpdater, Looper.MyLooper());
                            gMap.MyLocationEnabled = true;
                        }
                    }
                }
                else
                {
                    if (flpc != null)
                    {
                        await flpc.RequestLocationUpdatesAsync(locRequest, LocationUpdater, Looper.MyLooper());
                        gMap.MyLocationEnabled = true;
                    }
                }
            }
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // The element must be a BindableMap, or the cast throws. GetMapAsync leads to
                // OnMapReady once the native map is available.
                var formsMap = (BindableMap)e.NewElement;
                circle = formsMap.Circle;
                Control.GetMapAsync(this);
            }
        }

        /// <summary>
        /// We need to handle this event
        /// The OnMapReady isn't run when the map has focus
        /// </summary>
        public override void OnWindowFocusChanged(bool hasWindowFocus)
        {
            base.OnWindowFocusChanged(hasWindowFocus);
            // Gaining focus re-runs InitMap, which does nothing if the map is already set up.
            // Losing focus tears everything down through MapRemove.
            if (hasWindowFocus)
            {
                InitMap();
            }
            else
            {
                MapRemove();
            }
        }

        public void OnCameraMoveStarted(object sender, GoogleMap.CameraMoveStartedEventArgs e)
        {
            // REASON 1 is if someone is dragging the map
            ManualMapControl = e.Reason == GoogleMap.OnCameraMoveStartedListener.ReasonGesture;
            // The button appears only after the user drags the map, which gives them a way back to
            // following their position. Moves not caused by a gesture hide it again.
            gMap.UiSettings.MyLocationButtonEnabled = ManualMapControl;
        }

        public void OnMyLocationButtonClick(object sender, GoogleMap.MyLocationButtonClickEventArgs e)
        {
            ManualMapControl = false;
            gMap.UiSettings.MyLocationButtonEnabled = false;

            // Recentres on the stored fix. If none has been stored yet, the location is null and
            // the resulting exception is caught and logged inside UpdateMap.
            UpdateMap(lastLocation);
        }

        /// <summary>
        /// Handle the native map's OnLocationResult callback
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="location"></param>
        public void OnLocationResult (object sender, Android.Locations.Location location)
        {
            if (location == null)
            {
                return;
            }

            // The camera and lastLocation change only for a move beyond the configured distance,
            // but the circle below follows every fix. For example, with
            // LOCATION_UPDATE_INTERVAL_METERS set to 10, a fix 8 m from lastLocation leaves the
            // camera where it is.
            if (LocationHasChanged(location))
            {
                UpdateMap(location);
                lastLocation = location;
            }

            // If AddCircle returned null because the native map was not available, the next fix
            // tries again.
            if (currentCircle == null)
            {
                currentCircle = AddCircle(location);
                return;
            }

            currentCircle.Center = new LatLng(location.Latitude, location.Longitude);
        }

        private void NativeMap_MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            HandlePinStateChange(e.Marker);
            var markerPosition = new Position(e.Marker.Position.Latitude, e.Marker.Position.Longitude);
            // Shared code receives the marker's coordinates, which are also what
            // GetCustomPinFromPosition matches pins by.
            _eventAggregator.GetEvent<MapPinClickedEvent>().Publish(markerPosition);
        }


        public bool NearlyEqual(Android.Locations.Location currentLocation, Android.Locations.Location _lastLocation)
        {
            var distance = Xamarin.Essentials.Location.CalculateDistance(currentLocation.Latitude, currentLocation.Longitude, _lastLocation.Latitude, _lastLocation.Longitude,DistanceUnits.Kilometers);

            // CalculateDistance returns kilometres, so multiplying by 1000 gives metres to compare
            // with the stored setting. For example, 0.012 km becomes 12 m, which is not nearly
            // equal under a 10 m setting. The property must be present and convertible to double.
            return (distance * 1000) <= System.Convert.ToDouble(_applicationStore.Properties["LOCATION_UPDATE_INTERVAL_METERS"]);
           
        }

        private bool LocationHasChanged(Android.Locations.Location currentLocation)
        {
            // Always true for the first fix, because lastLocation stays null until
            // OnLocationResult stores one.
            hasLocationChanged = false;

            if (lastLocation == null)
            {
                hasLocationChanged = true;
            }
            else if (!NearlyEqual(currentLocation, lastLocation))
            {
                hasLocationChanged = true;
            }

            return hasLocationChanged;
        }

        /// <summary>
        /// Update the map's camera with new location values
        /// </summary>
        /// <param name="l"></param>
        public void UpdateMap(Android.Locations.Location l)
        {
            try
            {                
                const double latModifier = 0.004;
                // The camera targets a point 0.004 degrees of latitude south of the fix, so with a
                // north-up camera the fix sits above the centre of the view. The shared
                // CurrentLocation still receives the true coordinates.
                var updatedLatitude = l.Latitude - latModifier;

                LatLng latLng = new LatLng(updatedLatitude, l.Longitude);
                CameraUpdate cameraUpdate = CameraUpdateFactory.NewLatLngZoom(latLng, zoomLevel);
                gMap.MoveCamera(cameraUpdate);

                // Update Xamarin.Forms side with a bindable property
                Element.SetValueFromRenderer(BindableMap.CurrentLocationProperty, new Position(l.Latitude, l.Longitude));
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("CustomMapRenderer Android - UpdateMap Exception: " + ex.Message);
            }           
        }

        public Circle AddCircle(Android.Locations.Location l)
        {
            var circle = new CircleOptions();

            var applicationStore = (IApplicationStore)((App)global::Xamarin.Forms.Application.Current).Container.Resolve(typeof(IApplicationStore));

            circle.InvokeCenter(new LatLng(l.Latitude, l.Longitude));
            // MAP_RADIUS is read from the application store on every call and parsed as a double.
            // Google Maps circle radii are given in metres.
            circle.InvokeRadius(double.Parse(applicationStore.Properties["MAP_RADIUS"].ToString()));
            circle.InvokeFillColor(0x66042D5B);
            // 0xCC042D5B is larger than int.MaxValue, so the unchecked cast keeps its bit pattern
            // as a negative int. The fill value above fits in an int without a cast.
            circle.InvokeStrokeColor(unchecked((int)0xCC042D5B));
            circle.InvokeStrokeWidth(5);

            return NativeMap?.AddCircle(circle);
        }

        /// <summary>
        /// Turn off location updates and other callbacks
        /// </summary>
        async void MapRemove()
        {
            // mapReady is cleared before anything awaits, so repeated focus and visibility
            // callbacks tear down only once.
            if (!mapReady)
            {
                return;
            }

            mapReady = false;
            circle = null;

            // Each handler attached in InitMap is detached here. Otherwise the next InitMap would
            // attach it a second time, and every event would be handled twice.
            gMap.CameraMoveStarted -= OnCameraMoveStarted;
            gMap.MyLocationButtonClick -= OnMyLocationButtonClick;
            gMap.MyLocationEnabled = false;
            NativeMap.MarkerClick -= NativeMap_MarkerClick;

            _eventAggregator.GetEvent<FacilityCardSwipedEvent>().Unsubscribe(HandleCardSwipedEvent);
            LocationUpdater.LocationUpdated -= OnLocationResult;

            // Updates are removed only if InitMap set permissionGranted and a client exists.
            if (permissionGranted && flpc != null)
            {
                await flpc.RemoveLocationUpdatesAsync(LocationUpdater);
            }
        }

        protected override void OnWindowVisibilityChanged([GeneratedEnum] ViewStates visibility)
        {
            base.OnWindowVisibilityChanged(visibility);

            // Only Gone triggers teardown; Invisible leaves updates running.
            if (visibility == ViewStates.Gone)
            {
                MapRemove();
            }
        }

        private CustomPin GetCustomPinFromPosition(Xamarin.Forms.Maps.Position position)
        {
            if (Element == null)
            {
                return null;
            }

            foreach (var pin in Element.Pins)
            {
                // Matches by exact equality of latitude and longitude and returns the first hit. A
                // matching pin that is not a CustomPin yields null.
                if ((pin.Position.Latitude.Equals(position.Latitude)) && (pin.Position.Longitude.Equals(position.Longitude)))
                {
                    return pin as CustomPin;
                }
            }
            return null;
        }

        protected override MarkerOptions CreateMarker(Pin pin)
        {
            var customPin = pin as CustomPin;

            var marker = new MarkerOptions();
            marker.SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude));
            marker.SetTitle(pin.Label);
            marker.SetSnippet(pin.Address);
            // Every pin must be a CustomPin, because PositionInList is read straight away. The pin
            // at list position 0 starts highlighted and becomes _lastClickedPin, so the next
            // selection resets it.
            if (customPin.PositionInList.Equals(0))
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.balu_pin_accepting_referrals));
                _lastClickedPin = customPin;
            }
            else
            {
                marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.balu_pin_static));
            }
            return marker;
        }

        private void HandleCardSwipedEvent(Position position)
        {
            var customPin = GetCustomPinFromPosition(position);
            if(customPin == null)
            {
                return;
            }
            
            // A swipe is mapped from position to pin to native marker and then handled like a tap,
            // but no MapPinClickedEvent is published.
            var marker = GetMarkerForPin(customPin);
            HandlePinStateChange(marker);

        }

        private void HandlePinStateChange(Marker marker)
        {
            if(marker == null)
            {
                return;
            }

            // The previous highlight is reset before the new one is set. Tapping the already
            // highlighted marker therefore resets it and then highlights it again, leaving it
            // highlighted.
            var lastClickedMarker = GetMarkerForPin(_lastClickedPin);
            lastClickedMarker?.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.balu_pin_static));
            _lastClickedPin = GetCustomPinFromPosition(new Position(marker.Position.Latitude, marker.Position.Longitude));
            marker.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.balu_pin_accepting_referrals));
        }
    }

    /// <summary>
    /// Forwards the most recent fix of each result to LocationUpdated. LastLocation can be null,
    /// and the renderer's OnLocationResult ignores that case.
    /// </summary>
    public class DroidLocationCallback : LocationCallback
    {
        public EventHandler<Android.Locations.Location> LocationUpdated;

        public override void OnLocationResult(LocationResult result)
        {
            base.OnLocationResult(result);
            LocationUpdated?.Invoke(this, result.LastLocation);
        }
    }

}
