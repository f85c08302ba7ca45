// Stand-in for the Xamarin.Essentials package (its netstandard build only throws): where the phone is, only the members
// FenbeLix uses. The position is $FENBELIX_LOCATION ("lat,lon"); unset, location is off and Geolocation throws
// FeatureNotEnabledException as a phone does. Geocoding asks the place-search service's reverse look-up at
// $FENBELIX_PLACES. The phone has no compass.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
    }

    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy) => DesiredAccuracy = accuracy;

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public static class Geolocation
    {
        /// <summary>
        /// DesiredAccuracy is ignored here, unlike Xamarin.Essentials, which asks the platform for
        /// a fix of that accuracy.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            var value = Environment.GetEnvironmentVariable("FENBELIX_LOCATION");
            if (string.IsNullOrWhiteSpace(value))
            {
                return Task.FromException<Location>(new FeatureNotEnabledException("Location services are not enabled on device."));
            }
            var parts = value.Split(',');
            return Task.FromResult(new Location(
                double.Parse(parts[0].Trim(), CultureInfo.InvariantCulture), double.Parse(parts[1].Trim(), CultureInfo.InvariantCulture)));
        }
    }

    public class Placemark
    {
        public Location Location { get; set; }

        public string CountryCode { get; set; }

        public string CountryName { get; set; }

        public string AdminArea { get; set; }

        public string SubAdminArea { get; set; }

        public string Locality { get; set; }

        public string PostalCode { get; set; }
    }

    public static class Geocoding
    {
        static readonly HttpClient http = new HttpClient();

        // GET {FENBELIX_PLACES}v1/reverse.php?...: a LocationIQ reverse answer, or 404 when nothing is there.
        public static async Task<IEnumerable<Placemark>> GetPlacemarksAsync(double latitude, double longitude)
        {
            var places = Environment.GetEnvironmentVariable("FENBELIX_PLACES");
            places = string.IsNullOrEmpty(places) ? "https://api.locationiq.com/" : places.TrimEnd('/') + "/";
            var url = string.Format(
                CultureInfo.InvariantCulture, "{0}v1/reverse.php?key=x&lat={1}&lon={2}&format=json", places, latitude, longitude);
            using (var response = await http.GetAsync(url).ConfigureAwait(false))
            {
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    return new List<Placemark>();
                }
                response.EnsureSuccessStatusCode();
                var place = JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                var address = place["address"] as JObject ?? new JObject();
                return new List<Placemark>
                {
                    new Placemark
                    {
                        Location = new Location(
                            double.Parse((string)place["lat"], CultureInfo.InvariantCulture),
                            double.Parse((string)place["lon"], CultureInfo.InvariantCulture)),
                        CountryCode = ((string)address["country_code"])?.ToUpperInvariant(),
                        CountryName = (string)address["country"],
                        AdminArea = (string)address["state"],
                        SubAdminArea = (string)address["county"],
                        Locality = (string)(address["city"] ?? address["town"] ?? address["village"]),
                        PostalCode = (string)address["postcode"]
                    }
                };
            }
        }
    }

    public enum SensorSpeed { Default, UI, Game, Fastest }

    public readonly struct CompassData
    {
        public CompassData(double headingMagneticNorth) => HeadingMagneticNorth = headingMagneticNorth;

        public double HeadingMagneticNorth { get; }
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading) => Reading = reading;

        public CompassData Reading { get; }
    }

    // No sensor: Start throws and no reading ever comes.
    public static class Compass
    {
        public static event EventHandler<CompassChangedEventArgs> ReadingChanged
        {
            add { }
            remove { }
        }

        public static void Start(SensorSpeed sensorSpeed) => throw new FeatureNotSupportedException("No compass sensor on this device.");
    }
}
