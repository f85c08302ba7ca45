/*
 * Lets the user request a password reset by email from a modal page. The typed address goes into a
 * request URL, and each outcome is shown in a dialog. On success the saved pseudo is cleared and
 * the page closes itself.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
	public partial class OubliePasse : ContentPage
	{
		public OubliePasse()
		{
			InitializeComponent();
		}

		private async void OnCloseButtonClicked(object sender, EventArgs args) {
			await Navigation.PopModalAsync();
		}

        private void CGU_Tapped(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri(Variables.URL_MENTIONS));
        }

        private async void Connexion_Clicked(object sender, EventArgs e) {
            // An empty address stops here, before any request is sent.
            if (string.IsNullOrEmpty(email.Text))
            {
                await Dialog.ShowMessage(Title, "Votre email n'est pas renseigné.", "OK");
                return;
            }

            string url = String.Format(Variables.URL_OUBLI, email.Text);
            HTTP_RESPONSE httpResponse = await HttpUtils.LoadString(url, "Chargement en cours...");

            // A false result means the request itself failed, and its message is shown as the
            // error text.
            if (!httpResponse.result)
            {
                await Dialog.ShowMessage("Erreur mot de passe oublié.", httpResponse.message, "OK");
                return;
            }

            // A successful request with an empty reply is treated as an unknown email address.
            if (string.IsNullOrEmpty(httpResponse.message)) {
                await Dialog.ShowMessage(Title, "Votre adresse email est incorrecte", "OK");
                return;
            }

            await Dialog.ShowMessage(Title, "Un email vous a été adressé avec la procédure à suivre.", "OK");

            // These are reached only after a non-empty reply, so the stored pseudo is reset just
            // when the email was accepted.
            Settings.PseudoID = 0;
            Settings.Pseudo = "";

            await Navigation.PopModalAsync();

        }
    }
}
