using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ALNOVEX.Mobile.SessionTracker.Helpers
{
    /// <summary>
    /// A map whose device position, centre and pins can be bound; the platform renderer writes
    /// CurrentLocation.
    /// </summary>
    public class BindableMap : Map
    {
        public static readonly BindableProperty CurrentLocationProperty = BindableProperty.Create(
            nameof(CurrentLocation), typeof(Position), typeof(BindableMap), default(Position), BindingMode.TwoWay);

        public static readonly BindableProperty MapPositionProperty = BindableProperty.Create(
            nameof(MapPosition), typeof(Position), typeof(BindableMap), default(Position),
            propertyChanged: (b, o, n) => ((BindableMap)b).MoveToRegion(MapSpan.FromCenterAndRadius((Position)n, Distance.FromKilometers(1))));

        public static readonly BindableProperty MapPinsProperty = BindableProperty.Create(
            nameof(MapPins), typeof(ObservableCollection<CustomPin>), typeof(BindableMap), null,
            propertyChanged: (b, o, n) => ((BindableMap)b).OnMapPinsChanged((ObservableCollection<CustomPin>)o, (ObservableCollection<CustomPin>)n));

        public Position CurrentLocation
        {
            get => (Position)GetValue(CurrentLocationProperty);
            set => SetValue(CurrentLocationProperty, value);
        }

        public Position MapPosition
        {
            get => (Position)GetValue(MapPositionProperty);
            set => SetValue(MapPositionProperty, value);
        }

        public ObservableCollection<CustomPin> MapPins
        {
            get => (ObservableCollection<CustomPin>)GetValue(MapPinsProperty);
            set => SetValue(MapPinsProperty, value);
        }

        /// <summary>
        /// The circle the renderer draws around the device.
        /// </summary>
        public CircleOverlay Circle { get; set; }

        private void OnMapPinsChanged(ObservableCollection<CustomPin> oldPins, ObservableCollection<CustomPin> newPins)
        {
            if (oldPins != null)
            {
                oldPins.CollectionChanged -= OnPinsCollectionChanged;
            }
            if (newPins != null)
            {
                newPins.CollectionChanged += OnPinsCollectionChanged;
            }
            OnPinsCollectionChanged(newPins, null);
        }

        private void OnPinsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Pins.Clear();
            foreach (var pin in MapPins ?? new ObservableCollection<CustomPin>())
            {
                Pins.Add(pin);
            }
        }
    }

    /// <summary>
    /// The home page map; the platform renderer adds the device circle and pin highlighting.
    /// </summary>
    public class MapWithControls : BindableMap
    {
    }

    public class CircleOverlay
    {
        public Position Center { get; set; }

        public double Radius { get; set; }
    }

    /// <summary>
    /// A facility pin; PositionInList is the index of its card.
    /// </summary>
    public class CustomPin : Pin
    {
        public int PinId { get; set; }

        public int PositionInList { get; set; }
    }

    /// <summary>
    /// A picker drawn with a drawable named by Image.
    /// </summary>
    public class CustomPicker : Picker
    {
        public string Image { get; set; }
    }
}
