/*
 * Loads exclusions.json through JsonHelper as GeoJSON and turns each feature into a grey,
 * half-transparent, clickable map polygon, with its description as the tag.
 */
using System.Collections.Generic;
using Xamarin.Forms.GoogleMaps;
using GeoJSON.Net.Feature;
using Newtonsoft.Json;

namespace FenbeLix
{
    public class Exclusions
    {
        public Exclusions()
        {
        }

        public static List<Polygon> GetExclusions()
        {
            var json = JsonHelper.Load("exclusions.json");
            FeatureCollection fc = JsonConvert.DeserializeObject<FeatureCollection>(json);
            List<Polygon> polys = new List<Polygon>();
            foreach (Feature feature in fc.Features)
            {
                Xamarin.Forms.GoogleMaps.Polygon polygon = new Xamarin.Forms.GoogleMaps.Polygon();
                // Only the outer ring is used; each feature's geometry must be a Polygon or the
                // cast throws.
                foreach (var t in ((GeoJSON.Net.Geometry.Polygon)feature.Geometry).Coordinates[0].Coordinates)
                {
                    polygon.Positions.Add(new
                    Position(t.Latitude, t.Longitude));
                }
                polygon.FillColor = Xamarin.Forms.Color.FromRgba(127, 127, 127, 127);
                polygon.StrokeColor = Xamarin.Forms.Color.Gray;
                polygon.IsClickable = true;
                // A null description leaves Tag null; otherwise its line endings become CRLF.
                if (feature.Properties["description"] != null) 
                   polygon.Tag = feature.Properties["description"].ToString().ToCRLF();
                polys.Add(polygon);
            }
            return polys;
        }
    }
}
