// Stand-in for the GeoJSON.Net package (not served by NuGet; the served NetTopologySuite.IO.GeoJSON has other
// namespaces and types): only the members FenbeLix uses, to read a GeoJSON FeatureCollection of Polygon and LineString
// features with Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GeoJSON.Net.Geometry
{
    public interface IGeometryObject
    {
    }

    public class Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class LineString : IGeometryObject
    {
        public LineString(IEnumerable<Position> coordinates) => Coordinates = coordinates.ToList();

        public List<Position> Coordinates { get; }
    }

    public class Polygon : IGeometryObject
    {
        public Polygon(IEnumerable<LineString> coordinates) => Coordinates = coordinates.ToList();

        // The outer ring first, then the holes.
        public List<LineString> Coordinates { get; }
    }

    // A "geometry" object by its "type"; GeoJSON positions are [longitude, latitude(, altitude)].
    public class GeometryConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => typeof(IGeometryObject).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var geometry = JToken.ReadFrom(reader);
            if (geometry.Type == JTokenType.Null)
            {
                return null;
            }
            var coordinates = (JArray)geometry["coordinates"];
            switch ((string)geometry["type"])
            {
                case "LineString":
                    return Line(coordinates);
                case "Polygon":
                    return new Polygon(coordinates.Select(ring => Line((JArray)ring)));
                default:
                    throw new JsonSerializationException("Unsupported GeoJSON geometry type: " + geometry["type"]);
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

        static LineString Line(JArray positions) => new LineString(positions.Select(p => new Position((double)p[1], (double)p[0])));
    }
}

namespace GeoJSON.Net.Feature
{
    using GeoJSON.Net.Geometry;

    public class Feature
    {
        [JsonConverter(typeof(GeometryConverter))]
        public IGeometryObject Geometry { get; set; }

        public Dictionary<string, object> Properties { get; set; }
    }

    public class FeatureCollection
    {
        public List<Feature> Features { get; set; } = new List<Feature>();
    }
}
