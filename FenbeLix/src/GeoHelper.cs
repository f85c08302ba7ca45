using Xamarin.Essentials;

namespace FenbeLix
{
    using System;
    using Xamarin.Forms.GoogleMaps;

    /// <summary>
    /// Classe de calcul pour déterminer la distance entre 2 points géographiques
    /// </summary>
    public class GeoHelper
    {
        /// <summary>
        /// Variable pour le calcul GPS
        /// </summary>
        static double R = 6371; // km

        /// <summary>
        /// Calcul de la distance entre deux points géographiques
        /// </summary>
        /// <param name="l1Lat">Latitude du premier point</param>
        /// <param name="l1Lon">Longitude du premier point</param>
        /// <param name="l2Lat">Latitude du second point</param>
        /// <param name="l2Lon">Longitude du second point</param>
        /// <returns></returns>
        private static double Distance(double l1Lat, double l1Lon, double l2Lat, double l2Lon)
        {
            // Haversine formula: the differences are converted to radians before the half-angle
            // sines are taken.
            var dLat = ToRadians(l2Lat - l1Lat);
            var dLon = ToRadians(l2Lon - l1Lon);

            // a is the squared half-chord length between the points on a unit sphere, normally
            // between 0 and 1.
            var a =
                (Math.Sin(dLat / 2) * Math.Sin(dLat / 2)) +
                  (Math.Cos(ToRadians(l1Lat)) * Math.Cos(ToRadians(l2Lat)) *
                  Math.Sin(dLon / 2) * Math.Sin(dLon / 2));

            // Rounding can push sqrt(a) just above 1, and Asin would then return NaN; clamping to
            // 1 gives at most π (antipodal points).
            double c = 2 * Math.Asin(Math.Min(1, Math.Sqrt(a)));
            // R is in km, so the result is in km; for example, 1° of latitude gives 6371 × π/180 ≈
            // 111.2 km.
            double d = R * c;
            return d;
        }
        
        /// <summary>
        /// Vérification si le point est dans une boundary google
        /// </summary>
        /// <param name="pt">position du point à étudier</param>
        /// <param name="sw">position sw de la boundary</param>
        /// <param name="ne">Position ne de la boundary</param>
        /// <returns></returns>
        public static bool InBound(Position pt, Position sw, Position ne)
        {
            // Plain rectangle test with inclusive edges. A bounds that crosses the 180° meridian
            // (sw.Longitude > ne.Longitude) never matches.
            return (pt.Latitude >= sw.Latitude && pt.Latitude <= ne.Latitude) && (pt.Longitude >= sw.Longitude && pt.Longitude <= ne.Longitude);
        }

        /// <summary>
        /// Mixes a map Position with a device Location and returns kilometres.
        /// </summary>
        public static double Distance(Position l1, Location l2)
        {
            return Distance(l1.Latitude , l1.Longitude, l2.Latitude, l2.Longitude);
        }

        /// <summary>
        /// Transformation Radian
        /// </summary>
        /// <param name="val">valeur à calculer</param>
        /// <returns>Val en radian</returns>
        private static double ToRadians(double val)
        {
            // For example, 180° gives π and 90° gives about 1.5708.
            return (Math.PI / 180) * val;
        }
    }
}
