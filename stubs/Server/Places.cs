// Stand-in for the place-search API (LocationIQ shape) over the towns of data/places.json:
// v1/autocomplete.php (q matched without case or accents, anywhere in the name) and v1/reverse.php (nearest town within 100 km).
using System.Globalization;

namespace FenbeLix.Server;

/// <summary>
/// Ignores any key parameter and knows only the towns of its data file, unlike LocationIQ, which
/// rejects a missing or invalid key and searches worldwide.
/// </summary>
static class Places
{
    public static void Map(WebApplication app, Store s)
    {
        app.MapGet("/v1/autocomplete.php", (HttpRequest r) =>
        {
            string q = Geo.Norm(r.Query["q"]);
            int limit = int.TryParse(r.Query["limit"], out int n) && n > 0 ? n : 10;
            var hits = q == "" ? new List<Place>() : s.Places.Select(p => (p, name: Geo.Norm(p.name))).Where(x => x.name.Contains(q))
                .OrderBy(x => x.name.StartsWith(q) ? 0 : 1).ThenBy(x => x.name).Take(limit).Select(x => x.p).ToList();
            return hits.Count == 0 ? NotFound() : StubServer.Ok(hits.Select(p => new
            {
                place_id = Id(s, p), osm_type = "relation", lat = Str(p.lat), lon = Str(p.lon), display_name = Display(p),
                display_place = p.name, display_address = $"{p.county}, {p.state}, {p.cp}, France", @class = "place", type = "city",
                address = new { name = p.name, county = p.county, state = p.state, postcode = p.cp, country = "France", country_code = "fr" },
            }));
        });
        app.MapGet("/v1/reverse.php", (HttpRequest r) =>
        {
            var inv = CultureInfo.InvariantCulture;
            if (!double.TryParse(r.Query["lat"], NumberStyles.Float, inv, out double lat) || !double.TryParse(r.Query["lon"], NumberStyles.Float, inv, out double lon))
                return StubServer.Ok(new { error = "Invalid Request" }, 400);
            return s.Nearest(lat, lon, 100) is not Place p ? NotFound() : StubServer.Ok(new
            {
                place_id = Id(s, p), lat = Str(p.lat), lon = Str(p.lon), display_name = Display(p),
                address = new { city = p.name, county = p.county, postcode = p.cp, state = p.state, country = "France", country_code = "fr" },
            });
        });
    }

    static string Id(Store s, Place p) => (100000 + s.Places.IndexOf(p)).ToString();
    static string Str(double v) => v.ToString(CultureInfo.InvariantCulture);
    static string Display(Place p) => $"{p.name}, {p.county}, {p.state}, {p.cp}, France";
    static IResult NotFound() => StubServer.Ok(new { error = "Unable to geocode" }, 404);
}
