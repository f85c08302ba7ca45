/*
 * Weather values for display at one map Position, all held as ready-formatted strings, with
 * separate colors for the temperature, wind, KP and UV values.
 */
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using System.ComponentModel.DataAnnotations;
using Xamarin.Essentials;
using Xamarin.Forms.GoogleMaps.Clustering;
using Newtonsoft.Json;

namespace FenbeLix
{
    public class MeteoBinding
    {
        public string nuage { get; set; }
        public string description { get; set; }
        public string temperature { get; set; }
        public string humidite { get; set; }
        public string pression { get; set; }
        public string vitesse_vent { get; set; }
        public string direction_vent { get; set; }
        public string visibilite { get; set; }
        public string date { get; set; }
        public string sunset { get; set; }
        public string sunrise { get; set; }
        public string uv { get; set; }
        public string kp { get; set; }
        /// <summary>
        /// The colors are set by the code that fills this object; nothing here derives them from
        /// the text values.
        /// </summary>
        public Color couleur_temperature { get; set; }
        public Color couleur_vent { get; set; }
        public Color couleur_kp { get; set; }
        public Color couleur_uv { get; set; }
        public Position position { get; set; }
    }
}
