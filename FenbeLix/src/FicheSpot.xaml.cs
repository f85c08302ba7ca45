/*
 * Shows one spot's detail page. Each time the page appears it fetches the spot from the server,
 * stores its KP entries, copies notes and comments onto the POI and binds the page to that POI.
 * Most handlers read the shared poi field, so the page must be built with a POI or a reference
 * before it is shown. The handlers open other pages, the maps app or the share sheet, or call the
 * server and show its reply in a dialog.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Xamarin.Essentials;
using FFImageLoading.Forms;
using System.Linq;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FicheSpot : ContentPage
    {
        private POI poi;

        /// <summary>
        /// This constructor leaves poi null, so OnAppearing would throw on poi.reference; the two
        /// constructors below set it.
        /// </summary>
        public FicheSpot()
        {
            InitializeComponent();
        }

        public FicheSpot(POI p)
            : this()
        {
            poi = p;
        }

        public FicheSpot(uint reference)
            : this()
        {
            poi = POI.Select(reference);
        }

        /// <summary>
        /// This runs on every appearance, including when the user comes back from Meteo2 or
        /// AjoutCommentaire. Each time, the fetch is repeated and notes and commentaires are
        /// replaced.
        /// </summary>
        protected override async void OnAppearing()
        {
            HTTP_RESPONSE resp = await HttpUtils.LoadString(string.Format(Variables.URL_SPOT, poi.reference), "Chargement en cours...");
            if (!resp.result)
            {
                await Dialog.ShowMessage("Erreur Fiche spots.", resp.message, "OK");
                // Returning here skips both the binding and base.OnAppearing. On a first
                // appearance the page then shows no spot data.
                return;
            }

            UPDATE_SPOT spot = JsonConvert.DeserializeObject<UPDATE_SPOT>(resp.message);
            KP.Insert(spot.kps);
            poi.notes = spot.notes;
            poi.commentaires = spot.commentaires;

            if(poi.NbCommentaires == 0)
            {
                lsCom.IsVisible = false;
            } else
            {
                // This estimates the list height: 40 plus 20 for every full 35 characters of all
                // comment texts together, using integer division. For example, 100 characters
                // gives 100 / 35 = 2, so the height is 40 + 40 = 80; 34 characters gives 40.
                int sizeCom = 40;
                sizeCom += poi.Commentaires.Sum(c => c.texte.Length) / 35 * 20;
                lsCom.HeightRequest = sizeCom;
            }

            // The context is set after notes and commentaires are copied, so the bindings read the
            // fresh values.
            BindingContext = poi;

            base.OnAppearing();
        }

        private async void Zoom_Tapped(Object sender, EventArgs e)
        {
            var cachedImage = (CachedImage)sender;

            await Navigation.PushModalAsync(new ImagePreview(cachedImage.Source));
        }

        private async void Video_Clicked(Object sender, EventArgs e)
        {
            // new Uri throws if poi.video is null or not an absolute URI. The extractor returns
            // null for hosts other than YouTube or when no 11-character id is found, and that case
            // opens the link in the launcher instead.
            string videoId = StringUtils.ExtractVideoIdFromUri(new Uri(poi.video));
            if(!StringUtils.IsEmpty(videoId))
            {
                // Open player modal
                await Navigation.PushModalAsync(new VideoPreview("https://www.youtube.com/embed/" + videoId + "?autoplay=1"), true);
            } else
            {
                // Open youtube app
                await Launcher.OpenAsync(new Uri(poi.video));
            }
        }

        private async void KP_Clicked(Object sender, EventArgs e)
        {
            await Dialog.ShowKP();
        }

        private async void Meteo_Clicked(Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Meteo2(poi));
        }

        private async void Itineraire_Clicked(Object sender, EventArgs e)
        {
            // Chargement de la destination de l'itineraire
            Location destination = new Location(poi.latitude, poi.longitude);

            // Chargement des options de l'itineraire
            var options = new MapLaunchOptions { Name = poi.Titre };

            // Application de l'itineraire
            try
            {
                // Any failure to open the maps app is swallowed, so the user sees nothing.
                await Map.OpenAsync(destination, options);
            }
            catch (Exception) { }
        }

        private async void Favoris_Clicked(Object sender, EventArgs e)
        {
            // A PseudoID of 0 means no user is logged in; OubliePasse resets it to 0 when it
            // clears the login.
            if (Settings.PseudoID == 0)
            {
                await Dialog.ShowMessage("Ajouter aux favoris", "Merci de vous connecter avant de pouvoir ajouter ce spot à vos favoris.", "Fermer");
            } else
            {
                HTTP_RESPONSE resp = await HttpUtils.LoadString(string.Format(Variables.URL_ADD_FAVORI, Settings.PseudoID, poi.reference), "Chargement en cours...");
                if (!resp.result)
                {
                    await Dialog.ShowMessage("Ajouter aux favoris", resp.message, "OK");
                    return;
                }
                RESPONSE r = JsonConvert.DeserializeObject<RESPONSE>(resp.message);
                await Dialog.ShowMessage("Ajouter aux favoris", r.message, "OK");
            }
        }

        private async void Partager_Clicked(Object sender, EventArgs e)
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Uri = string.Format(Variables.URL_PAGE_SPOT, poi.reference)
            });
        }

        private async void Like_Clicked(Object sender, EventArgs e)
        {
            HTTP_RESPONSE resp = await HttpUtils.LoadString(string.Format(Variables.URL_RATING_SPOT, poi.reference), "Chargement en cours...");
            if (!resp.result)
            {
                await Dialog.ShowMessage("J'aime ce spot", resp.message, "OK");
                return;
            }
            // The local count goes up only after the server call succeeds. The label is then set
            // directly from the new value.
            poi.evaluation++;
            poi.Update();

            evaluation.Text = poi.evaluation.ToString();

            await Dialog.ShowMessage("J'aime ce spot", "Votre avis a été pris en compte.", "OK");
        }

        private async void PDF_Clicked(Object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Document(poi));
        }

        private async void FicheTelePilote_Tapped(Object sender, EventArgs e)
        {
            // Tapping the pilot does nothing unless poi.membre is true.
            if (poi.membre)
            {
                await Navigation.PushAsync(new FichePublicUtilisateurPage(poi.pilote));
            }
        }

        private async void AddCommentaire_Clicked(Object sender, EventArgs e)
        {
            if (Settings.PseudoID == 0)
            {
                await Dialog.ShowMessage("Ajouter un commentaire", "Merci de vous connecter avant de pouvoir ajouter un commentaire.", "Fermer");
            }
            else
            {
                await Navigation.PushModalAsync(new AjoutCommentaire(poi));
            }
        }

        private async void Signal_Clicked(Object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new SpotInterdit(poi.reference));
        }
    }
}
