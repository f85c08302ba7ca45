/*
 * A contact form page, shown modally, prefills the name and email from saved settings, checks the
 * fields and posts them as JSON. Verif returns the first error message, or an empty string when
 * the input is valid, and Envoyer_Clicked stops on any non-empty result. The page closes only
 * after a successful post or through the close button.
 */
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Contact : ContentPage
    {
        public Contact()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // A PseudoID of zero skips prefilling, so the fields keep whatever text they already
            // hold.
            if (Settings.PseudoID != 0)
            {
                nom.Text = Settings.Pseudo;
                email.Text = Settings.Email;
            }
            base.OnAppearing();
        }

        async void OnCloseButtonClicked(System.Object sender, System.EventArgs args)
        {
            await Navigation.PopModalAsync();
        }


        async void Envoyer_Clicked(object sender, EventArgs e)
        {
            // Verif checks name, request and email in that order, so only the first missing field
            // is reported.
            var error = Verif();
            if (!string.IsNullOrEmpty(error))
            {
                await DisplayAlert("FenbeLix", error, "OK"); return;
            }
            // The subject embeds the installed app version that VersionTracking reports.
            var json = JsonConvert.SerializeObject(new ADD_CONTACT() {
                sujet = "Demande via l'application mobile version :" + VersionTracking.CurrentVersion,
                demande = demande.Text,
                email = email.Text,
                nom = nom.Text
            });
            var resp = await HttpUtils.PostString(Variables.URL_POST_CONTACT, json);

            // A failed post keeps the page open with the request, so the user can send it again.
            if (!resp.result)
            {
                await DisplayAlert("Erreur lors de l'envoi", resp.message, "OK");
                return;
            }
            await DisplayAlert("FenbeLix", "Nous avons pris en compte votre demande. Nous reviendrons vers vous dans les meilleurs délais.", "OK");
            await Navigation.PopModalAsync();
        }

        string Verif()
        {
            if (string.IsNullOrEmpty(nom.Text))
            {
                return "Votre nom est obligatoire";
            }
            if (string.IsNullOrEmpty(demande.Text))
            {
                return "La demande n'est pas renseignée";
            }
            if (string.IsNullOrEmpty(email.Text))
            {
                return "Votre email est obligatoire";
            }
            Regex EmailRegex = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            if (!EmailRegex.IsMatch(email.Text))
            {
                return "L'email est incorrect";
            }
            // An empty string tells Envoyer_Clicked that the input is valid.
            return string.Empty;
        }
    }
}
