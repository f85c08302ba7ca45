/*
 * Shows a member's public profile: the pseudo comes from the constructor or the saved settings,
 * and each time the page appears it fetches that member over HTTP and binds the result to the
 * page.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace FenbeLix
{
    public partial class FichePublicUtilisateurPage : ContentPage
    {
        string pseudo;
        public FichePublicUtilisateurPage()
        {
            InitializeComponent();
        }
        public FichePublicUtilisateurPage(string pseudo) : this()
        {
            this.pseudo = pseudo;
        }

        /// <summary>
        /// The bool's value is ignored; calling this overload is what selects the signed-in user's
        /// pseudo.
        /// </summary>
        public FichePublicUtilisateurPage(bool my) : this()
        {
            pseudo = Settings.Pseudo;
        }

        protected async override void OnAppearing()
        {
            var result = await HttpUtils.LoadString(string.Format(Variables.URL_MEMBRE, pseudo), "Chargement en cours...");
            // On failure the message is shown and base.OnAppearing is skipped.
            if (!result.result)
            {
                await Dialog.ShowMessage("Erreur sur la fiche du télé-pilote.", result.message, "OK");
                return;
            }

            var membreDto = JsonConvert.DeserializeObject<MEMBRE>(result.message);
            // The same deserialized object feeds both the page bindings and the reseau view.
            BindingContext = membreDto;
            reseau.Membre = membreDto;
            base.OnAppearing();
        }
    }
}
