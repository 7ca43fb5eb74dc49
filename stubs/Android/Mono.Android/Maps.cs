// Stand-in for Android (not the real Mono.Android): Play services maps (Android.Gms.Maps), plain objects the device can read.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; } = true;
        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool CompassEnabled { get; set; } = true;
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(latLng, zoom);
        public static CameraUpdate NewLatLng(LatLng latLng) => new CameraUpdate(latLng, -1);
    }

    public class GoogleMap : Java.Lang.Object
    {
        public UiSettings UiSettings { get; } = new UiSettings();
        /// <summary>
        /// MyLocationEnabled can be set with no location permission here, whereas the real map
        /// throws a SecurityException when location permission has not been granted.
        /// </summary>
        public bool MyLocationEnabled { get; set; }
        public LatLng CameraTarget { get; private set; }
        public float CameraZoom { get; private set; }
        public List<Circle> Circles { get; } = new List<Circle>();
        public List<Marker> Markers { get; } = new List<Marker>();

        public event EventHandler<CameraMoveStartedEventArgs> CameraMoveStarted;
        public event EventHandler<MyLocationButtonClickEventArgs> MyLocationButtonClick;
        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public void MoveCamera(CameraUpdate update)
        {
            CameraTarget = update.Target;
            if (update.Zoom >= 0)
            {
                CameraZoom = update.Zoom;
            }
        }

        /// <summary>
        /// The camera jumps at once, exactly as MoveCamera does, whereas the real map animates to
        /// the new position over time.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public Circle AddCircle(CircleOptions options)
        {
            // StrokeWidth from the options is dropped because Circle has no such property, whereas
            // a real circle keeps the stroke width it was given.
            var circle = new Circle(this) { Center = options.Center, Radius = options.Radius, FillColor = options.FillColor, StrokeColor = options.StrokeColor };
            Circles.Add(circle);
            return circle;
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this) { Position = options.Position, Title = options.Title, Snippet = options.Snippet };
            marker.SetIcon(options.Icon);
            Markers.Add(marker);
            return marker;
        }

        public void Clear()
        {
            Circles.Clear();
            Markers.Clear();
        }

        /// <summary>The user drags the map.</summary>
        public void StandInDrag()
        {
            CameraMoveStarted?.Invoke(this, new CameraMoveStartedEventArgs(OnCameraMoveStartedListener.ReasonGesture));
        }

        public void StandInTapMyLocation()
        {
            // Handled is never read, so leaving it false does nothing more, whereas the real map
            // moves the camera to the user's location when the click is not handled.
            MyLocationButtonClick?.Invoke(this, new MyLocationButtonClickEventArgs());
        }

        public void StandInTapMarker(Marker marker)
        {
            // Handled is never read, so leaving it false does nothing more, whereas the real map
            // centres the camera on the marker and opens its info window when the click is not
            // handled.
            MarkerClick?.Invoke(this, new MarkerClickEventArgs(marker));
        }

        public static class OnCameraMoveStartedListener
        {
            public const int ReasonGesture = 1;
            public const int ReasonApiAnimation = 2;
            public const int ReasonDeveloperAnimation = 3;
        }

        public class CameraMoveStartedEventArgs : EventArgs
        {
            public CameraMoveStartedEventArgs(int reason)
            {
                Reason = reason;
            }

            public int Reason { get; }
        }

        public class MyLocationButtonClickEventArgs : EventArgs
        {
            public bool Handled { get; set; }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(Marker marker)
            {
                Marker = marker;
            }

            public Marker Marker { get; }
            public bool Handled { get; set; }
        }
    }

    /// <summary>The native map view; GetMapAsync hands its map to the callback on the main thread.</summary>
    public class MapView : Android.Views.View
    {
        public MapView(Context context) : base(context)
        {
        }

        public GoogleMap Map { get; } = new GoogleMap();

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            StandInDevice.RunOnMainThread(() => callback.OnMapReady(Map));
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }
        public double Longitude { get; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(resourceId);
    }

    public class CircleOptions : Java.Lang.Object
    {
        public LatLng Center { get; private set; }
        public double Radius { get; private set; }
        public int FillColor { get; private set; }
        public int StrokeColor { get; private set; }
        public float StrokeWidth { get; private set; }

        public CircleOptions InvokeCenter(LatLng center) { Center = center; return this; }
        public CircleOptions InvokeRadius(double radius) { Radius = radius; return this; }
        public CircleOptions InvokeFillColor(int color) { FillColor = color; return this; }
        public CircleOptions InvokeStrokeColor(int color) { StrokeColor = color; return this; }
        public CircleOptions InvokeStrokeWidth(float width) { StrokeWidth = width; return this; }
    }

    public class Circle : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        internal Circle(GoogleMap map)
        {
            _map = map;
        }

        public LatLng Center { get; set; }
        public double Radius { get; set; }
        public int FillColor { get; set; }
        public int StrokeColor { get; set; }

        public void Remove() => _map.Circles.Remove(this);
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        internal Marker(GoogleMap map)
        {
            _map = map;
        }

        public string Id { get; } = Guid.NewGuid().ToString("N");
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public BitmapDescriptor Icon { get; private set; }

        public void SetIcon(BitmapDescriptor icon) => Icon = icon;

        public void Remove() => _map.Markers.Remove(this);
    }
}
