/*
 * Modal page where a user reports a spot as inappropriate and sends a contact request. When a
 * pseudo id is stored, it fills the name and email fields from the settings. On send, Verif checks
 * the fields, and the request is serialized to JSON and posted. A failure shows the server
 * message; a success thanks the user and closes the page.
 */
using AiForms.Dialogs;
using AiForms.Dialogs.Abstractions;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpotInterdit : ContentPage
    {
        public SpotInterdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The title set here becomes part of the posted subject. With the parameterless
        /// constructor, it keeps its initial value.
        /// </summary>
        public SpotInterdit(uint reference) : this()
        {
            titre.Text = string.Format("Le contenu du spot n° {0} est inapproprié.", reference);
        }

        protected override void OnAppearing()
        {
            // OnAppearing runs each time the page shows, so any edits to name or email are
            // replaced with the stored values. A zero id leaves the fields untouched.
            if (Settings.PseudoID != 0)
            {
                nom.Text = Settings.Pseudo;
                email.Text = Settings.Email;
            }
            base.OnAppearing();
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        async void Envoyer_Clicked(object sender, EventArgs e)
        {
            // Verif returns an empty string when every check passes, otherwise only the first
            // failing message.
            string res = Verif();
            if (!string.IsNullOrEmpty(res))
            {
                await DisplayAlert("FenbeLix", res, "OK");
                return;
            }
            // The subject appends " Version mobile : " and the app's current version to the title.
            string json = JsonConvert.SerializeObject(new ADD_CONTACT()
            {
                sujet = titre.Text + " Version mobile : " + Xamarin.Essentials.VersionTracking.CurrentVersion,
                demande = demande.Text,
                email = email.Text,
                nom = nom.Text
            });
            // A failed post keeps the page open with the request, so the user can send it again.
            HTTP_RESPONSE resp = await HttpUtils.PostString(Variables.URL_POST_CONTACT, json);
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
            // The checks run in order: name, request, email, then email format.
            if (string.IsNullOrEmpty(nom.Text))
                return "Votre nom est obligatoire";
            if (string.IsNullOrEmpty(demande.Text))
                return "La demande n'est pas renseignée";
            if (string.IsNullOrEmpty(email.Text))
                return "Votre email est obligatoire";
            var m = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            if (!m.IsMatch(email.Text))
                return "L'email est incorrect";
            return string.Empty;
        }
    }
}
