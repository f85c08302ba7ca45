// Stand-in for the weather API (OpenWeatherMap 2.5 shape): data/2.5/forecast gives 5 days every 3 hours from today 00:00 UTC,
// data/2.5/uvi the UV index of today. Values are worked out from the position and the date (season, hour, latitude) and
// a fixed hash of them: plausible, and the same for the same request.
using System.Globalization;

namespace FenbeLix.Server;

/// <summary>
/// Ignores appid and lang, so it never rejects a key and always describes the sky in French, unlike
/// OpenWeatherMap, which answers 401 to a missing or invalid key and describes in English unless
/// lang asks otherwise.
/// </summary>
static class Weather
{
    static readonly (int max, int id, string desc, string icon)[] Sky =
    {
        (10, 800, "ciel dégagé", "01"), (25, 801, "peu nuageux", "02"), (50, 802, "partiellement nuageux", "03"),
        (84, 803, "nuageux", "04"), (100, 804, "couvert", "04"),
    };

    public static void Map(WebApplication app, Store s)
    {
        app.MapGet("/data/2.5/forecast", (HttpRequest r) =>
        {
            if (!Pos(r, out double lat, out double lon)) return Error();
            string units = r.Query["units"].ToString();
            // The list starts at today's 00:00 UTC, so its first slots can lie in the past,
            // whereas OpenWeatherMap's list begins at the next three-hour step from now.
            var start = new DateTimeOffset(DateTime.UtcNow.Date, TimeSpan.Zero);
            var list = Enumerable.Range(0, 40).Select(i => Slot(lat, lon, start.AddHours(3 * i), units)).ToList();
            var place = s.Nearest(lat, lon, 100);
            var (rise, set) = Sun(lat, lon, start);
            return StubServer.Ok(new
            {
                cod = "200", message = 0, cnt = list.Count, list,
                city = new
                {
                    id = 0, name = place?.name ?? "", coord = new { lat, lon }, country = place != null ? "FR" : "", population = 0,
                    timezone = 3600, sunrise = rise.ToUnixTimeSeconds(), sunset = set.ToUnixTimeSeconds(),
                },
            });
        });
        app.MapGet("/data/2.5/uvi", (HttpRequest r) =>
        {
            if (!Pos(r, out double lat, out double lon)) return Error();
            var noon = new DateTimeOffset(DateTime.UtcNow.Date.AddHours(12), TimeSpan.Zero);
            double elevation = 90 - Math.Abs(lat - Declination(noon));
            double value = elevation <= 0 ? 0 : 10 * Math.Pow(Math.Sin(elevation * Math.PI / 180), 3) * (0.85 + 0.3 * Hash(lat, lon, noon, 9));
            return StubServer.Ok(new { lat, lon, date_iso = noon.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'"), date = noon.ToUnixTimeSeconds(), value = Math.Round(value, 2) });
        });
    }

    static object Slot(double lat, double lon, DateTimeOffset t, string units)
    {
        double season = Math.Cos(2 * Math.PI * (t.DayOfYear - 200) / 365.0);         // 1 mid-July, -1 mid-January
        double solarHour = (t.Hour + lon / 15 + 24) % 24;
        double temp = 10.5 - 0.6 * (lat - 46) + 9 * season + 5 * Math.Sin(2 * Math.PI * (solarHour - 9) / 24) + 3 * (Hash(lat, lon, t, 1) - 0.5);
        int clouds = (int)(70 * Hash(lat, lon, t.Date, 2) + 30 * Hash(lat, lon, t, 3));
        bool rain = clouds > 70 && Hash(lat, lon, t, 4) > 0.55;
        var sky = Sky.First(k => clouds <= k.max);
        var (id, desc, icon) = rain ? (500, "légère pluie", "10") : (sky.id, sky.desc, sky.icon);
        var (rise, set) = Sun(lat, lon, new DateTimeOffset(t.UtcDateTime.Date, TimeSpan.Zero));
        string pod = t >= rise && t < set ? "d" : "n";
        double wind = 1 + 9 * Hash(lat, lon, t, 5);
        int humidity = (int)(50 + 30 * Hash(lat, lon, t, 6) + (rain ? 15 : 0));
        int pressure = 1003 + (int)(22 * Hash(lat, lon, t.Date, 7));
        double T(double c) => Math.Round(units == "metric" ? c : units == "imperial" ? c * 9 / 5 + 32 : c + 273.15, 2);
        double W(double ms) => Math.Round(units == "imperial" ? ms * 2.23694 : ms, 2);
        return new
        {
            dt = t.ToUnixTimeSeconds(),
            main = new
            {
                temp = T(temp), feels_like = T(temp - 0.3 * wind), temp_min = T(temp - 0.4), temp_max = T(temp + 0.4),
                pressure, sea_level = pressure, grnd_level = pressure - 8, humidity, temp_kf = 0,
            },
            weather = new[] { new { id, main = rain ? "Rain" : id == 800 ? "Clear" : "Clouds", description = desc, icon = icon + pod } },
            clouds = new { all = clouds },
            wind = new { speed = W(wind), deg = (int)(360 * Hash(lat, lon, t.Date, 8)), gust = W(wind * 1.5) },
            visibility = rain ? 6000 : 10000,
            pop = rain ? 0.6 : 0.0,
            sys = new { pod },
            dt_txt = t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        };
    }

    /// <summary>A fixed value in [0, 1) from the position, the time and a salt.</summary>
    static double Hash(double lat, double lon, DateTimeOffset t, int salt)
    {
        double x = Math.Sin(lat * 12.9898 + lon * 78.233 + t.ToUnixTimeSeconds() / 3600.0 * 0.1731 + salt * 37.719) * 43758.5453;
        return x - Math.Floor(x);
    }

    static double Hash(double lat, double lon, DateTime day, int salt) => Hash(lat, lon, new DateTimeOffset(day, TimeSpan.Zero), salt);

    static double Declination(DateTimeOffset t) => 23.44 * Math.Sin(2 * Math.PI * (284 + t.DayOfYear) / 365.0);

    /// <summary>Sunrise and sunset (UTC) of the day, from the solar declination and the longitude.</summary>
    static (DateTimeOffset, DateTimeOffset) Sun(double lat, double lon, DateTimeOffset day)
    {
        double r = Math.PI / 180, cos = -Math.Tan(lat * r) * Math.Tan(Declination(day) * r);
        double half = Math.Acos(Math.Clamp(cos, -1, 1)) / r / 15, noon = 12 - lon / 15;
        return (day.AddHours(noon - half), day.AddHours(noon + half));
    }

    static bool Pos(HttpRequest r, out double lat, out double lon)
    {
        var inv = CultureInfo.InvariantCulture;
        lon = 0;
        return double.TryParse(r.Query["lat"], NumberStyles.Float, inv, out lat) && double.TryParse(r.Query["lon"], NumberStyles.Float, inv, out lon)
            && Math.Abs(lat) <= 90 && Math.Abs(lon) <= 180;
    }

    static IResult Error() => StubServer.Ok(new { cod = "400", message = "wrong latitude or longitude" }, 400);
}
