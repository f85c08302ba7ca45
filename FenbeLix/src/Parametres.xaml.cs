/*
 * Settings page: the constructor sets slider ranges, loads the stored values into the sliders and
 * picker, and fills the labels. The init flag is raised last, so the slider handlers only write to
 * Settings after setup. Each later slider change saves its value and refreshes the labels through
 * MajLibelles. The buttons empty the image disk cache or force a spot update.
 */
using Plugin.StoreReview;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenbeLix
{
    // Classe d'affichage des parametres <Page>
    public partial class Parametres : ContentPage
    {
        /// <summary>
        /// Stays false during the constructor, so slider Value assignments there are not written
        /// back to Settings.
        /// </summary>
        bool init;

        public Parametres()
        {
            InitializeComponent();
            // Maximum is raised before Minimum, because a Slider starts with a 0–1 range and
            // Minimum may not exceed Maximum.
            delais.Maximum = 30;
            delais_cache.Maximum = 168;
            delais.Minimum = 1;
            delais_cache.Minimum = 1;
            spot_autour.Maximum = 100;
            spot_autour.Minimum = 5;
            // Values are assigned after the ranges so they are not clamped to the default 0–1
            // range.
            spot_autour.Value = Settings.Autour;
            delais.Value = Settings.CacheImage;
            delais_cache.Value = Settings.DelaisCacheSpot;
            MajLibelles();
            maj.Text = Settings.CacheSpot.ToString("dd/MM/yyyy HH:mm");
            // Group separators become spaces, so 12345 shows as "12 345" where the culture groups
            // with commas.
            nb_spots.Text = POI.NbSpots.ToString("N0").Replace(',', ' ');
            version.Text = VersionTracking.CurrentVersion;
            style.ItemsSource = new ObservableCollection<StyleMap>(StyleMap.List());
            StyleMap carte = StyleMap.Select(Settings.StyleMap);
            style.Title = carte.nom;
            style.SelectedItem = carte;
            init = true;
        }

        // mise a jour libelles page parametres
        void MajLibelles()
        {
            int cacheImage = Settings.CacheImage;
            int delaisCacheSpot = Settings.DelaisCacheSpot;
            double autour = Settings.Autour;
            ldelais.Text = $"Délais : {cacheImage} j.";
            lcache.Text = $"Cache : {delaisCacheSpot} j.";
            this.autour.Text = $"Spots autour : {autour} km.";
        }

        // effacer cache images
        async void Vider_Clicked(object sender, EventArgs e)
        {
            await FFImageLoading.ImageService.Instance.InvalidateDiskCacheAsync();
            await Dialog.ShowMessage("Informations", "Le cache d'image a été vidé.", "OK");
        }

        // MAJ des libelles selon valeur des sliders
        void delais_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (init) {
                Settings.CacheImage = (int)delais.Value;
                var config = FFImageLoading.ImageService.Instance.Config;
                // The cast truncates, so 7.9 becomes 7 days, and Initialize is called again to
                // apply the new duration.
                config.DiskCacheDuration = TimeSpan.FromDays((int)delais.Value);
                FFImageLoading.ImageService.Instance.Initialize(config);
                MajLibelles();
            }
        }

        void delais_cache_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (init) {
                Settings.DelaisCacheSpot = (int)delais_cache.Value;
                MajLibelles();
            }
        }

        /// <summary>
        /// This handler has no init check, so the SelectedItem assignment in the constructor also
        /// saves the style and sends the message.
        /// </summary>
        void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            StyleMap styleMap = (StyleMap)picker.SelectedItem;
            Settings.StyleMap = styleMap.fichier;
            MessagingCenter.Send(this, "style", styleMap.fichier);
        }

        void spot_autour_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            if (init) {
                // Stored as a whole number of km, although MajLibelles reads it as a double.
                Settings.Autour = (int)spot_autour.Value;
                MajLibelles();
            }
        }

        async void MajSpots_Clicked(object sender, EventArgs e)
        {
            await POI.ForceUpdate();
            maj.Text = Settings.CacheSpot.ToString("dd/MM/yyyy HH:mm");
            nb_spots.Text = POI.NbSpots.ToString("N0").Replace(',', ' ');
        }
    }
}
