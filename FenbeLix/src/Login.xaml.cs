/*
 * Login page shown modally. It checks that both fields are filled, sends the pseudo and password
 * in a request built from Variables.URL_AUTH, and reads the JSON reply as an AUTH object. An id of
 * zero means the login was refused. Any other id is saved with the pseudo and email in Settings, a
 * "menu" message is sent, and the page closes.
 */
using System;

using Xamarin.Essentials;

using Newtonsoft.Json;

using AiForms.Dialogs;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : ContentPage
    {
        public Login()
        {
            InitializeComponent();
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        async void Oublie_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushModalAsync(new OubliePasse(),true);
        }

        void CGU_Tapped(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri(Variables.URL_MENTIONS));
        }

        async void Connexion_Clicked(object sender, EventArgs e)
        {
            if (StringUtils.IsEmpty(pseudo.Text) ||
                StringUtils.IsEmpty(passe.Text))
            {
                await Dialog.ShowMessage("Erreur de saisie", "Le pseudo ou le mot de passe ne sont pas renseignés.", "OK");
                return;
            }

            // The password is Base64-encoded, then both values are URL-escaped so characters such
            // as spaces or & cannot break the query string.
            HTTP_RESPONSE response = await HttpUtils.LoadString(string.Format(Variables.URL_AUTH, Uri.EscapeDataString(pseudo.Text), Uri.EscapeDataString(StringUtils.ToBase64(passe.Text))), "Chargement en cours...");
            if (!response.result)
            {
                await Dialog.ShowMessage("Erreur de connexion", response.message, "OK");
                return;
            }

            AUTH auth = JsonConvert.DeserializeObject<AUTH>(response.message);

            if (0 == auth.id)                                                     // identifications incorrectes
                await Dialog.ShowMessage(Title, "Pseudo ou mot de passe incorrect", "OK");
            else
            {
                await Dialog.ShowMessage(Title, string.Format("Bonjour {0},\r\nVous êtes connecté !", auth.pseudo), "OK");

                // Settings are written before the "menu" message, so any listener that reads them
                // already sees the new account.
                Settings.PseudoID = (int)auth.id;
                Settings.Pseudo = auth.pseudo;
                Settings.Email = auth.email;

                MessagingCenter.Send<Login>(this, "menu");                       // demande de mise à jour du menu
                await Navigation.PopModalAsync();
            }
        }
    }
}
