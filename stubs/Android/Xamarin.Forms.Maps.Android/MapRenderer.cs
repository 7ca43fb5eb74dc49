// Stand-in for Xamarin.Forms.Maps.Android (not the real one): renders a Forms map on a Play services map view, one marker per pin.
using System.Collections.Generic;
using System.Collections.Specialized;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>, IOnMapReadyCallback
    {
        private readonly Dictionary<Pin, Marker> _markers = new Dictionary<Pin, Marker>();

        public MapRenderer(Context context) : base(context)
        {
        }

        /// <summary>The native map, once the map view has handed it over (OnMapReady).</summary>
        protected GoogleMap NativeMap { get; private set; }

        protected override MapView CreateNativeControl() => new MapView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            if (e.OldElement?.Pins is INotifyCollectionChanged oldPins)
            {
                oldPins.CollectionChanged -= OnPinsChanged;
            }
            base.OnElementChanged(e);
            if (e.NewElement?.Pins is INotifyCollectionChanged pins)
            {
                pins.CollectionChanged += OnPinsChanged;
            }
        }

        void IOnMapReadyCallback.OnMapReady(GoogleMap map) => OnMapReady(map);

        /// <summary>
        /// NativeMap stays null until OnMapReady is called from outside, whereas the Forms renderer
        /// asks for the map itself through MapView.GetMapAsync.
        /// </summary>
        protected virtual void OnMapReady(GoogleMap map)
        {
            if (map == null || NativeMap == map)
            {
                return;
            }
            NativeMap = map;
            AddPins();
        }

        protected virtual MarkerOptions CreateMarker(Pin pin)
        {
            return new MarkerOptions().SetPosition(new LatLng(pin.Position.Latitude, pin.Position.Longitude)).SetTitle(pin.Label).SetSnippet(pin.Address);
        }

        protected Marker GetMarkerForPin(Pin pin)
        {
            return pin != null && _markers.TryGetValue(pin, out var marker) ? marker : null;
        }

        private void OnPinsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddPins();
        }

        /// <summary>Markers follow the pins: removed pins lose theirs, new pins get one from CreateMarker.</summary>
        private void AddPins()
        {
            if (NativeMap == null || Element == null)
            {
                return;
            }
            foreach (var pin in new List<Pin>(_markers.Keys))
            {
                if (!Element.Pins.Contains(pin))
                {
                    _markers[pin].Remove();
                    _markers.Remove(pin);
                }
            }
            foreach (var pin in Element.Pins)
            {
                if (!_markers.ContainsKey(pin))
                {
                    _markers[pin] = NativeMap.AddMarker(CreateMarker(pin));
                }
            }
        }
    }
}
