/*
 * Exposes app settings as static properties, each read from and written straight to
 * Xamarin.Essentials Preferences under its own key constant. Nothing is cached: every get reads
 * the stored value and falls back to the given default when the key has never been set, and every
 * set persists at once.
 */
using System;
using Xamarin.Essentials;

namespace FenbeLix
{
    public class Settings
    {

        /// <summary>
        /// Changing any key string hides previously stored values, since the getters will then
        /// return their defaults.
        /// </summary>
        const string KEY_AUTH = "AUTH";
        const string KEY_AUTH_USER = "AUTH_USER";
        const string KEY_AUTH_EMAIL = "AUTH_USER_EMAIL";
        const string KEY_ACCEUIL = "ACCEUIL";
        const string KEY_SPOT_CACHE = "SPOTS_CACHE";
        const string KEY_TYPE_CARTE = "TYPE_CARTE";
        const string KEY_CACHE_IMAGE = "CACHE_IMAGE";
        const string KEY_CACHE_SPOT = "CACHE_SPOT";
        const string KEY_CACHE_SPOT_DELAIS = "CACHE_SPOT_DELAIS";
        const string KEY_STYLE_MAP = "STYLE_MAP";
        const string KEY_AUTOUR = "AUTOUR";
        const string KEY_UTILISATION = "UTILISATION";

        public Settings()
        {
        }

        public static int CacheImage
        {
            // The default is 30 days.
            get => Preferences.Get(KEY_CACHE_IMAGE, 30);
            set => Preferences.Set(KEY_CACHE_IMAGE, value);
        }

        public static int Utilisation
        {
            get => Preferences.Get(KEY_UTILISATION, 0);
            set => Preferences.Set(KEY_UTILISATION, value);
        }

        public static double Autour
        {
            get => Preferences.Get(KEY_AUTOUR, (double)50);
            set => Preferences.Set(KEY_AUTOUR, value);
        }

        public static string Pseudo
        {
            get => Preferences.Get(KEY_AUTH_USER, "");
            set => Preferences.Set(KEY_AUTH_USER, value);
        }

        public static string Email
        {
            get => Preferences.Get(KEY_AUTH_EMAIL, "");
            set => Preferences.Set(KEY_AUTH_EMAIL, value);
        }

        public static int PseudoID
        {
            // Gives 0 when the AUTH key has never been written.
            get => Preferences.Get(KEY_AUTH, 0);
            set => Preferences.Set(KEY_AUTH, value);
        }

        public static DateTime CacheSpot
        {
            // Until a value is stored, the getter returns the fixed date constructed here rather
            // than DateTime.MinValue.
            get => Preferences.Get(KEY_CACHE_SPOT, new DateTime(2018, 12, 20));
            set => Preferences.Set(KEY_CACHE_SPOT, value);
        }

        public static int DelaisCacheSpot
        {
            get => Preferences.Get(KEY_CACHE_SPOT_DELAIS, 24);
            set => Preferences.Set(KEY_CACHE_SPOT_DELAIS, value);
        }

        public static string StyleMap
        {
            // Stored as a file name, in the form JsonHelper.Load accepts as a resource name
            // suffix.
            get => Preferences.Get(KEY_STYLE_MAP, "normal.json");
            set => Preferences.Set(KEY_STYLE_MAP, value);
        }

        public static string TypeMap
        {
            // The map type is stored as display text, with this French label as the default.
            get => Preferences.Get(KEY_TYPE_CARTE, "Carte routière");
            set => Preferences.Set(KEY_TYPE_CARTE, value);
        }
    }
}
