namespace FenbeLix
{
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    /// <summary>
    /// Classe d'appel de méthode de localisation
    /// </summary>
    public class GeocodingHelper
    {
        /// <summary>
        /// Lorsque vous transmettez une longitude et latitude, vous pouvez renvoyer le pays par exemple
        /// </summary>
        /// <param name="longitude">longitude</param>
        /// <param name="latitude">latitude</param>
        /// <returns></returns>
        public static async Task<Placemark> GetPlace(double longitude, double latitude)
        {
            // Every failure path ends in the null return below, so callers must treat null as "no
            // place found", "not supported" or "lookup error" alike.
            try
            {
                // Geocoding takes latitude first, while this method takes longitude first; the
                // arguments are swapped back here.
                var placemarks = await Geocoding.GetPlacemarksAsync(latitude, longitude);
                // Only the first placemark is kept; an empty or null result gives null.
                return placemarks?.FirstOrDefault();
            }
            catch (FeatureNotSupportedException)
            {
                // La fonction Geocode n'est pas disponible sur cet appareil
            }
            catch (System.Exception)
            {
                // Erreur de géolocalisation
            }
            // Reached only when one of the catches above ran.
            return null;
        }
    }
}
