/*
 * Runs a modal page that adds a text comment to a POI. When the add button is clicked, it checks
 * that the comment is not empty, serializes the pseudo id, POI reference and text to JSON, posts
 * them, then reloads the spot before confirming and closing. Any failure shows an alert and leaves
 * the page open. Build the page with the POI constructor, because the request reads poi.reference.
 */
using System;
using Xamarin.Forms;
using Plugin.Media;
using Newtonsoft.Json;
using FFImageLoading.Transformations;

namespace FenbeLix
{
    public partial class AjoutCommentaire : ContentPage
    {
        /// <summary>
        /// Set only by the POI constructor; stays null with the parameterless one.
        /// </summary>
        private POI poi;

        public AjoutCommentaire()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before the field is
        /// set.
        /// </summary>
        public AjoutCommentaire(POI p) : this()
        {
            poi = p;
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        private async void Ajout_Clicked(object sender, EventArgs e)
        {
            // An empty result means the input passed; anything else is the message to show.
            string message = Verif();

            if (!string.IsNullOrEmpty(message))
            {
                await DisplayAlert("FenbeLix", message, "OK");
                return;
            }

            ADD_COMMENTAIRE request = new ADD_COMMENTAIRE()
            {
                id = Settings.PseudoID.ToString(),
                spot = poi.reference.ToString(),
                texte = commentaire.Text
            };

            string json = JsonConvert.SerializeObject(request);

            HTTP_RESPONSE post = await HttpUtils.PostString(Variables.URL_POST_ADD_COMMENTAIRE, json);
            if (!post.result)
            {
                await DisplayAlert("Erreur lors de l'ajout d'un commentaire", post.message, "OK");
                return;
            }

            // Once posted, the spot record is reloaded; a failed reload is shown as an error.
            HTTP_RESPONSE response = await HttpUtils.LoadString(string.Format(Variables.URL_SPOT, poi.reference), "Chargement en cours...");

            if (!response.result)
            {
                await DisplayAlert("Erreur lors de l'ajout d'un commentaire", response.message, "OK");
                return;
            }
            else
            {
                await DisplayAlert("Ajout d'un commentaire", "Le commentaire a été ajouté. Il sera visible lors de la mise à jour de la fiche.", "OK");

                // Reached only when both the post and the reload succeed.
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Whitespace-only text passes, since only null or empty is rejected.
        /// </summary>
        private string Verif()
        { 

            if (string.IsNullOrEmpty(commentaire.Text))
            {
                return "Le commentaire n'est pas renseigné";
            }

            return string.Empty;
        }
    }
}
