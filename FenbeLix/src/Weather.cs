using System;
using System.Collections.Generic;

namespace FenbeLix
{
    /// <summary>
    /// Indice UV (OpenWeatherMap data/2.5/uvi)
    /// </summary>
    public class UVI
    {
        public double value { get; set; }
    }

    /// <summary>
    /// Prévisions sur 5 jours, toutes les 3 heures (OpenWeatherMap data/2.5/forecast)
    /// </summary>
    public class ForecastInfo
    {
        public List<List> list { get; set; }
    }

    /// <summary>
    /// Une prévision
    /// </summary>
    public class List
    {
        public long dt { get; set; }
        public string dt_txt { get; set; }
        public Main main { get; set; }
        public List<Weather> weather { get; set; }
        public Wind wind { get; set; }
        public Clouds clouds { get; set; }
    }

    public class Main
    {
        public float temp { get; set; }
        public int humidity { get; set; }
        public int pressure { get; set; }
    }

    public class Wind
    {
        public double speed { get; set; }
        public int deg { get; set; }
    }

    public class Clouds
    {
        public int all { get; set; }
    }

    public class Weather
    {
        public string description { get; set; }
        public string icon { get; set; }

        /// <summary>
        /// Date locale d'un horodatage Unix (secondes)
        /// </summary>
        public static DateTime ConvertDate(long dt)
        {
            return DateTimeOffset.FromUnixTimeSeconds(dt).LocalDateTime;
        }
    }

    /// <summary>
    /// Heures de lever et de coucher du soleil (équation du lever du soleil, NOAA)
    /// </summary>
    public static class sunriset
    {
        /// <summary>
        /// Heures universelles (en heures décimales) du lever puis du coucher du soleil au jour et au lieu donnés
        /// </summary>
        public static void SunriseSunset(int year, int month, int day, double lat, double lon, out double sunrise, out double sunset)
        {
            var date = new DateTime(year, month, day, 12, 0, 0, DateTimeKind.Utc);
            double n = (date - new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc)).TotalDays;
            double jStar = n - lon / 360.0;
            double m = (357.5291 + 0.98560028 * jStar) % 360;
            double mRad = m * Math.PI / 180;
            double c = 1.9148 * Math.Sin(mRad) + 0.0200 * Math.Sin(2 * mRad) + 0.0003 * Math.Sin(3 * mRad);
            double lambda = ((m + c + 180 + 102.9372) % 360) * Math.PI / 180;
            double jTransit = jStar + 0.0053 * Math.Sin(mRad) - 0.0069 * Math.Sin(2 * lambda);
            double declination = Math.Asin(Math.Sin(lambda) * Math.Sin(23.44 * Math.PI / 180));
            double latRad = lat * Math.PI / 180;
            double cosH = (Math.Sin(-0.833 * Math.PI / 180) - Math.Sin(latRad) * Math.Sin(declination)) / (Math.Cos(latRad) * Math.Cos(declination));
            double h = Math.Acos(Math.Max(-1, Math.Min(1, cosH))) * 180 / Math.PI;
            DateTime noon = new DateTime(2000, 1, 1, 12, 0, 0, DateTimeKind.Utc).AddDays(jTransit);
            double noonHours = (noon - date.Date).TotalHours;
            sunrise = noonHours - h / 15;
            sunset = noonHours + h / 15;
        }
    }
}
