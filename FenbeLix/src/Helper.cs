using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace FenbeLix
{
    /// <summary>
    /// Gestion des autorisations
    /// </summary>
    public static class UtilsPermissions
    {
        /// <summary>
        /// Message d'alerte d'autorisation
        /// </summary>
        private static async Task Alert(ContentPage pg, string libelle)
        {
            if (await pg.DisplayAlert("Autorisation", "Pour utiliser les fonctionnalités de FenbeLix vous devez autoriser " + libelle, "Paramètres", "Annuler"))
            {
                DependencyService.Get<IAppSettingsHelper>().OpenAppSettings();
            }
        }

        /// <summary>
        /// l'autorisation de donner sa position
        /// </summary>
        public static async Task<PermissionStatus> PermissionLocalisation(ContentPage pg)
        {
            try
            {
                var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                }
                switch (status)
                {
                    case PermissionStatus.Granted:
                        break;
                    case PermissionStatus.Disabled:
                        await Alert(pg, "la localisation.");
                        break;
                    default:
                        break;
                }
                return status;
            }
            catch
            {
                return PermissionStatus.Unknown;
            }
        }

        /// <summary>
        /// l'autorisation d'utiliser l'appareil photo
        /// </summary>
        public static async Task<PermissionStatus> PermissionCamera(ContentPage pg)
        {
            try
            {
                var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.Camera>();
                }
                switch (status)
                {
                    case PermissionStatus.Granted:
                        break;
                    case PermissionStatus.Disabled:
                        await Alert(pg, "l'appareil photo.");
                        break;
                    default:
                        break;
                }
                return status;
            }
            catch
            {
                return PermissionStatus.Unknown;
            }
        }
    }
    /// <summary>
    /// Editeur de variables
    /// </summary>
    public static class Variables
    {

        public static MainMenuViewModel menu { get; set; }

        public static SQLDb db { get; set; }

        /// <summary>
        /// Latitude & Longitude du device
        /// </summary>
        public static Location Location { get; set; }
        /// <summary>
        /// Latitude & Longitude du GoPin
        /// </summary>
        public static Position GoPin { get; set; }

        /// <summary>
        /// Présence de la pub
        /// </summary>
        public const bool HAS_PUB = true;
        /// <summary>
        /// Identification Google MAP Android
        /// </summary>
        public const string GOOGLE_MAPS_ANDROID_API_KEY = "YOUR_GOOGLE_MAPS_ANDROID_API_KEY";
        /// <summary>
        /// Identification Google MAP iOs
        /// </summary>
        public const string GOOGLE_MAPS_IOS_API_KEY = "YOUR_GOOGLE_MAPS_IOS_API_KEY";
        /// <summary>
        /// Identification Google Ads Android
        /// </summary>
        public const string GOOGLE_ADS_ANDROID = "YOUR_GOOGLE_ADS_ANDROID_APP_ID";
        /// <summary>
        /// Identification Google Ads IOS
        /// </summary>
        public const string GOOGLE_ADS_IOS = "YOUR_GOOGLE_ADS_IOS_APP_ID";
        /// <summary>
        /// Identification Google Ads banniere Android
        /// </summary>
        public const string GOOGLE_ADS_BANNIERE_ANDROID = "YOUR_GOOGLE_ADS_ANDROID_BANNER_ID";
        /// <summary>
        /// Identification Google Ads banniere IOS
        /// </summary>
        public const string GOOGLE_ADS_BANNIERE_IOS = "YOUR_GOOGLE_ADS_IOS_BANNER_ID";

        /// <summary>
        /// Délai d'attente WebRequest
        /// </summary>
        public const int TIMEOUT_SECONDES = 60;

        /// <summary>
        /// Clé API Weather
        /// </summary>
        public const string WEATHER_API = "YOUR_WEATHER_API_KEY";
        /// <summary>
        /// Adresse de l'API Weather
        /// </summary>
        public static readonly string WEATHER = Environment.GetEnvironmentVariable("FENBELIX_WEATHER") ?? "https://api.openweathermap.org/";

        /// <summary>
        /// Adresse de Location IQ
        /// </summary>
        public static readonly string PLACES = Environment.GetEnvironmentVariable("FENBELIX_PLACES") ?? "https://api.locationiq.com/";

        /// <summary>
        /// Auto complétion (Location IQ)
        /// </summary>
        public static readonly string LOCATIONIQ_SEARCH = PLACES + "v1/autocomplete.php?key=YOUR_LOCATIONIQ_KEY&q={0}";

        /// <summary>
        /// Site Web
        /// </summary>
        public static readonly string SITE = Environment.GetEnvironmentVariable("FENBELIX_SITE") ?? "https://www.app-host.example/";
        /// <summary>
        /// WebService Version
        /// </summary>
        public static readonly string WS = SITE + "ws-3.5/";
        /// <summary>
        /// URL Get Spot
        /// </summary>
        public static readonly string URL_SPOTS = WS + "spots.ashx";
        /// <summary>
        /// URL Get Fiche Vol
        /// </summary>
        public static readonly string URL_FICHE_VOL = WS + "fiche-vol.ashx?id={0}";
        /// <summary>
        /// URL Get Spot
        /// </summary>
        public static readonly string URL_SPOT = WS + "fiche-spot.ashx?id={0}";
        /// <summary>
        /// URL Get Mot de passe oublié
        /// </summary>
        public static readonly string URL_OUBLI = WS + "oubli.ashx?email={0}";
        /// <summary>
        /// URL Get Fiche Membre
        /// </summary>
        public static readonly string URL_MEMBRE = WS + "fiche-membre.ashx?id={0}";
        /// <summary>
        /// URL Get Profil
        /// </summary>
        public static readonly string URL_PROFIL = WS + "profil.ashx?id={0}";
        /// <summary>
        /// URL Rating Spot
        /// </summary>
        public static readonly string URL_RATING_SPOT = WS + "rating.ashx?id={0}";
        /// <summary>
        /// URL POST Création du compte
        /// </summary>
        public static readonly string URL_POST_CREATE_COMPTE = WS + "create-user.ashx";
        /// <summary>
        /// URL POST Mise à jour du profil
        /// </summary>
        public static readonly string URL_POST_UPDATE_COMPTE = WS + "update-profil.ashx";
        /// <summary>
        /// URL POST Ajout d'un commentaire 
        /// </summary>
        public static readonly string URL_POST_ADD_COMMENTAIRE = WS + "add-commentaire.ashx";
        /// <summary>
        /// URL POST Ajout d'un spot
        /// </summary>
        public static readonly string URL_POST_ADD_SPOT = WS + "ajout-spot.ashx";
        /// <summary>
        /// URL POST Modif d'un spot
        /// </summary>
        public static readonly string URL_POST_UPDATE_SPOT = WS + "modif-spot.ashx";
        /// <summary>
        /// URL Envoie un email
        /// </summary>
        public static readonly string URL_POST_CONTACT = WS + "contact.ashx";
        /// <summary>
        /// Connexion de l'utilisateur
        /// </summary>
        public static readonly string URL_AUTH = WS + "auth.ashx?u={0}&p={1}";
        /// <summary>
        /// Ajout un favoris
        /// </summary>
        public static readonly string URL_ADD_FAVORI = WS + "add-my-favorite.ashx?u={0}&d={1}";
        /// <summary>
        /// Retire un favoris
        /// </summary>
        public static readonly string URL_REMOVE_FAVORI = WS + "remove-my-favorite.ashx?u={0}&d={1}";
        /// <summary>
        ///  Liste de mes favoris
        /// </summary>
        public static readonly string URL_MY_FAVORIS = WS + "my-favorites.ashx?u={0}";
        /// <summary>
        /// Liste une checklist
        /// </summary>
        public static readonly string URL_CHECKLIST = WS + "my-checklist.ashx?u={0}";
        /// <summary>
        /// Grille UTF selon la position et le zoom
        /// </summary>
        public static readonly string URL_UTF_GRID = WS + "utf-grid.ashx?lat={0}&lon={1}&z={2}&p={3}";

        /// <summary>
        /// Adresse page partenaire
        /// </summary>
        public static readonly string URL_PUB_AA = SITE + "partenaire.aspx";
        /// <summary>
        /// Photo vide
        /// </summary>
        public static readonly string URL_PHOTO_VIDE = SITE + "img/photo-vide.png";
        /// <summary>
        /// Photo d'un spot
        /// </summary>
        public static readonly string URL_PHOTO = SITE + "photos/normal/{0}";
        /// <summary>
        /// Page d'un spot sur le site
        /// </summary>
        public static readonly string URL_PAGE_SPOT = SITE + "fiche-spot.aspx?id={0}";
        /// <summary>
        /// Mentions légales
        /// </summary>
        public static readonly string URL_MENTIONS = SITE + "mentions-legales.aspx";
        /// <summary>
        /// Tuiles de la carte (x, y, zoom)
        /// </summary>
        public static readonly string URL_CACHE = SITE + "cache/{2}/{0}/{1}.png";

    }
}
