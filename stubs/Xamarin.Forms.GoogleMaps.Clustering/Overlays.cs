// Stand-in for the Xamarin.Forms.GoogleMaps package (not served by NuGet): what is drawn on the map (pins, polygons,
// tile layers, style), kept as state, only the members FenbeLix uses.
using System;
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public class BitmapDescriptor
    {
        internal BitmapDescriptor(string bundleName) => BundleName = bundleName;

        public string BundleName { get; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor(bundleName);
    }

    public class Pin
    {
        public string Label { get; set; }

        public Position Position { get; set; }

        public object Tag { get; set; }

        public BitmapDescriptor Icon { get; set; }

        public Point Anchor { get; set; } = new Point(0.5, 1);
    }

    public class Polygon
    {
        public IList<Position> Positions { get; } = new List<Position>();

        public Color FillColor { get; set; }

        public Color StrokeColor { get; set; }

        public bool IsClickable { get; set; }

        public object Tag { get; set; }

        public event EventHandler Clicked;

        internal void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);

        // Ray casting, longitude as x and latitude as y.
        internal bool Contains(Position point)
        {
            var inside = false;
            for (int i = 0, j = Positions.Count - 1; i < Positions.Count; j = i++)
            {
                Position a = Positions[i], b = Positions[j];
                if ((a.Latitude > point.Latitude) != (b.Latitude > point.Latitude)
                    && point.Longitude < a.Longitude + (b.Longitude - a.Longitude) * (point.Latitude - a.Latitude) / (b.Latitude - a.Latitude))
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }

    public class TileLayer
    {
        readonly Func<int, int, int, Uri> makeTileUri;

        TileLayer(Func<int, int, int, Uri> makeTileUri, int tileSize)
        {
            this.makeTileUri = makeTileUri;
            TileSize = tileSize;
        }

        public int TileSize { get; }

        // The address the map would load for tile (x, y) at zoom level z.
        public Uri TileUri(int x, int y, int zoom) => makeTileUri(x, y, zoom);

        public static TileLayer FromTileUri(Func<int, int, int, Uri> makeTileUri, int tileSize = 256) =>
            new TileLayer(makeTileUri, tileSize);
    }

    public class MapStyle
    {
        MapStyle(string jsonStyle) => JsonStyle = jsonStyle;

        public string JsonStyle { get; }

        public static MapStyle FromJson(string jsonStyle) => new MapStyle(jsonStyle);
    }
}
