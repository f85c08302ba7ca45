// Stand-in for the Xamarin.Forms.GoogleMaps package (not served by NuGet): a renderer stand-in holding the map's state,
// only the members FenbeLix uses. The map is a 400 x 700 dp view of 256-dp Web Mercator tiles: the camera gives the
// region shown. Like the real map, it takes InitialCameraUpdate until it first comes on screen (its page appears, then
// the camera settles), and every camera move raises CameraIdled. SendPinClicked, SendMapClicked and
// SendMyLocationClicked are the user's taps, for the host and tests to call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.GoogleMaps
{
    public enum MapType { None, Street, Satellite, Hybrid, Terrain }

    public class UiSettings
    {
        public bool RotateGesturesEnabled { get; set; } = true;

        public bool TiltGesturesEnabled { get; set; } = true;

        public bool MyLocationButtonEnabled { get; set; }
    }

    public class PinClickedEventArgs : EventArgs
    {
        public PinClickedEventArgs(Pin pin) => Pin = pin;

        public Pin Pin { get; }

        public bool Handled { get; set; }
    }

    public class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Position point) => Point = point;

        public Position Point { get; }
    }

    public class MyLocationButtonClickedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }

    public class CameraIdledEventArgs : EventArgs
    {
        public CameraIdledEventArgs(CameraPosition position) => Position = position;

        public CameraPosition Position { get; }
    }

    public class Map : View
    {
        const double ViewWidth = 400, ViewHeight = 700, TileSize = 256, MinZoom = 2, MaxZoom = 21;

        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street);

        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        public static readonly BindableProperty MyLocationEnabledProperty =
            BindableProperty.Create(nameof(MyLocationEnabled), typeof(bool), typeof(Map), false);

        CameraUpdate initialCameraUpdate;
        bool shown;

        public Map()
        {
            Place(new CameraPosition(new Position(0, 0), MinZoom));
            if (Application.Current != null)
            {
                Application.Current.PageAppearing += OnPageAppearing;
            }
        }

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public bool MyLocationEnabled
        {
            get => (bool)GetValue(MyLocationEnabledProperty);
            set => SetValue(MyLocationEnabledProperty, value);
        }

        public IList<Pin> Pins { get; } = new ObservableCollection<Pin>();

        public IList<Polygon> Polygons { get; } = new ObservableCollection<Polygon>();

        public IList<TileLayer> TileLayers { get; } = new ObservableCollection<TileLayer>();

        public UiSettings UiSettings { get; } = new UiSettings();

        public MapStyle MapStyle { get; set; }

        public CameraPosition CameraPosition { get; private set; }

        public MapRegion Region { get; private set; }

        public MapSpan VisibleRegion => new MapSpan(CameraPosition.Target,
            Region.FarLeft.Latitude - Region.NearLeft.Latitude, Region.NearRight.Longitude - Region.NearLeft.Longitude);

        // Taken by the camera only until the map is first on screen.
        public CameraUpdate InitialCameraUpdate
        {
            get => initialCameraUpdate;
            set
            {
                initialCameraUpdate = value;
                if (!shown && value != null)
                {
                    Place(value.CameraPosition);
                }
            }
        }

        public event EventHandler<PinClickedEventArgs> PinClicked;

        public event EventHandler<MapClickedEventArgs> MapClicked;

        public event EventHandler<MyLocationButtonClickedEventArgs> MyLocationButtonClicked;

        public event EventHandler<CameraIdledEventArgs> CameraIdled;

        public void MoveToRegion(MapSpan span, bool animate = true)
        {
            var zoomLongitude = Math.Log(ViewWidth * 360 / (TileSize * span.LongitudeDegrees), 2);
            var height = Math.Abs(
                MercatorY(span.Center.Latitude + span.LatitudeDegrees / 2) - MercatorY(span.Center.Latitude - span.LatitudeDegrees / 2));
            var zoomLatitude = Math.Log(ViewHeight / (TileSize * height), 2);
            Move(new CameraPosition(span.Center, Math.Min(zoomLongitude, zoomLatitude)));
        }

        public void MoveCamera(CameraUpdate update) => Move(update.CameraPosition);

        public Task AnimateCamera(CameraUpdate update)
        {
            Move(update.CameraPosition);
            return Task.CompletedTask;
        }

        // The user taps a pin: unless a handler marks it handled, the map centres on it.
        public void SendPinClicked(Pin pin)
        {
            var args = new PinClickedEventArgs(pin);
            PinClicked?.Invoke(this, args);
            if (!args.Handled)
            {
                Move(new CameraPosition(pin.Position, CameraPosition.Zoom));
            }
        }

        // The user taps the map: a clickable polygon there (the top one) takes the tap, otherwise the map does.
        public void SendMapClicked(Position point)
        {
            var polygon = Polygons.LastOrDefault(p => p.IsClickable && p.Contains(point));
            if (polygon != null)
            {
                polygon.SendClicked();
            }
            else
            {
                MapClicked?.Invoke(this, new MapClickedEventArgs(point));
            }
        }

        // The user taps the my-location button, shown only when MyLocationEnabled and UiSettings.MyLocationButtonEnabled:
        // unless a handler marks it handled, the map centres on the device ($FENBELIX_LOCATION "lat,lon"; unset: location
        // off, the camera stays).
        public void SendMyLocationClicked()
        {
            if (!MyLocationEnabled || !UiSettings.MyLocationButtonEnabled)
            {
                return;
            }
            var args = new MyLocationButtonClickedEventArgs();
            MyLocationButtonClicked?.Invoke(this, args);
            var location = Environment.GetEnvironmentVariable("FENBELIX_LOCATION")?.Split(',');
            if (!args.Handled && location?.Length == 2)
            {
                var device = new Position(
                    double.Parse(location[0].Trim(), CultureInfo.InvariantCulture), double.Parse(location[1].Trim(), CultureInfo.InvariantCulture));
                Move(new CameraPosition(device, CameraPosition.Zoom));
            }
        }

        void OnPageAppearing(object sender, Page page)
        {
            Element element = this;
            while (element != null && element != page)
            {
                element = element.Parent;
            }
            if (element == null)
            {
                return;
            }
            ((Application)sender).PageAppearing -= OnPageAppearing;
            shown = true;
            Move(CameraPosition);
        }

        void Move(CameraPosition position)
        {
            Place(position);
            CameraIdled?.Invoke(this, new CameraIdledEventArgs(CameraPosition));
        }

        void Place(CameraPosition position)
        {
            var zoom = Math.Max(MinZoom, Math.Min(MaxZoom, position.Zoom));
            CameraPosition = new CameraPosition(position.Target, zoom);
            var scale = TileSize * Math.Pow(2, zoom);
            double x = MercatorX(position.Target.Longitude), y = MercatorY(position.Target.Latitude);
            double dx = ViewWidth / 2 / scale, dy = ViewHeight / 2 / scale;
            Region = new MapRegion(
                new Position(LatitudeAt(y + dy), LongitudeAt(x - dx)), new Position(LatitudeAt(y + dy), LongitudeAt(x + dx)),
                new Position(LatitudeAt(y - dy), LongitudeAt(x - dx)), new Position(LatitudeAt(y - dy), LongitudeAt(x + dx)));
        }

        // Web Mercator, the world as a unit square: x from west to east, y from north to south.
        static double MercatorX(double longitude) => (longitude + 180) / 360;

        static double MercatorY(double latitude)
        {
            var sin = Math.Sin(Math.Max(-85.05113, Math.Min(85.05113, latitude)) * Math.PI / 180);
            return 0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI);
        }

        static double LongitudeAt(double x) => ((x * 360) % 360 + 360) % 360 - 180;

        static double LatitudeAt(double y) =>
            90 - 360 * Math.Atan(Math.Exp((Math.Max(0, Math.Min(1, y)) - 0.5) * 2 * Math.PI)) / Math.PI;
    }
}
