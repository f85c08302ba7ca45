/*
 * Runs an account sign-up page: the user fills in the form fields, ticks the terms and newsletter
 * images, and may pick an avatar photo. Tapping those images flips the bConditions and bNews flags
 * and swaps their check or uncheck picture. On submit, Verif must return an empty string before
 * anything is sent. The form is then serialized to JSON and posted, and the reply is read in two
 * stages: HTTP success first, then the server's own result flag. The modal page closes only after
 * both succeed.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Newtonsoft.Json;


namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreationCompte : ContentPage
    {
        /// <summary>
        /// False until the user taps the newsletter image or its label; sent as the newsletter
        /// choice.
        /// </summary>
        private bool bNews;
        /// <summary>
        /// Must be true for Verif to pass; only tapping the terms image changes it.
        /// </summary>
        private bool bConditions;
        /// <summary>
        /// Raw bytes of the picked photo; stays null if no photo was ever picked, and then no
        /// avatar is sent.
        /// </summary>
        private byte[] avatar;
        /// <summary>
        /// Extension with its leading dot, for example ".jpg", taken from the picked file's path.
        /// </summary>
        private string avatar_extension;

        public CreationCompte()
        {
            InitializeComponent();

            TapGestureRecognizer tapR1 = new TapGestureRecognizer();
            tapR1.Tapped += R1_Tapped;
            ck_conditions.GestureRecognizers.Add(tapR1);

            TapGestureRecognizer tapR2 = new TapGestureRecognizer();
            tapR2.Tapped += R2_Tapped;
            newsletter.GestureRecognizers.Add(tapR2);
            // One recognizer on both the label and the image, so tapping either toggles the same
            // flag.
            ck_newsletter.GestureRecognizers.Add(tapR2);

            TapGestureRecognizer tapR3 = new TapGestureRecognizer();
            tapR3.Tapped += R3_Tapped;
            // The terms text opens a page rather than toggling; only the image at ck_conditions
            // changes bConditions.
            conditions.GestureRecognizers.Add(tapR3);
        }

        private async void Creation_Clicked(object sender, EventArgs e)
        {
            string error = Verif();
            if(string.IsNullOrEmpty(error) == false)
            {
                await DisplayAlert("FenbeLix", error, "OK");
                return;
            }

            REQUEST_COMPTE request = new REQUEST_COMPTE();
            // Trim is called without a null check because Verif has already rejected null or empty
            // name, first name and email.
            request.nom         = nom.Text.Trim();
            request.prenom      = prenom.Text.Trim();
            request.email       = email.Text.Trim().ToLower();
            request.pseudo      = pseudo.Text;
            request.password    = StringUtils.ToBase64(pass.Text);
            request.newletter   = bNews;
            // These optional fields are sent as typed, and may be null when left blank.
            request.drones      = drones.Text;
            request.materiels   = matos.Text;
            request.site_web    = web.Text;
            request.youtube     = youtube.Text;
            request.facebook    = facebook.Text;
            request.twitter     = twitter.Text;
            request.instagramm  = instagramm.Text;

            if (avatar != null)
            {
                request.avatar  = Convert.ToBase64String(avatar);
                request.avatar_extension = avatar_extension;
            }


            string json = Newtonsoft.Json.JsonConvert.SerializeObject(request);
            // A false result here is a transport-level failure, and resp.message holds the error
            // text.
            HTTP_RESPONSE resp = await HttpUtils.PostString(Variables.URL_POST_CREATE_COMPTE, json);
            if(resp.result == false)
            {
                await Application.Current.MainPage.DisplayAlert("Erreur lors de la création du compte", resp.message, "OK");

                return;
            }

            // When the post succeeds, resp.message carries the body, which has its own result flag
            // and message.
            RESPONSE response = JsonConvert.DeserializeObject<RESPONSE>(resp.message);
            if (response.result == false)
            {
                await DisplayAlert("FenbeLix", response.message, "OK");
                return;
            }

            await DisplayAlert("FenbeLix",response.message, "OK");
            // The page closes only on server success; on any error it stays open so the user can
            // correct the form.
            await Navigation.PopModalAsync();
        }
  
        private void R1_Tapped(object sender, EventArgs e)
        {
            if (bConditions == true)
            {
                ck_conditions.Source = ImageSource.FromFile("uncheck.png");

                bConditions = false;
            }
            else
            {
                ck_conditions.Source = ImageSource.FromFile("check.png");

                bConditions = true;
            }
        }

        private void R2_Tapped(object sender, EventArgs e)
        {
            if (bNews == true)
            {
                ck_newsletter.Source = ImageSource.FromFile("uncheck.png");

                bNews = false;
            }
            else
            {
                ck_newsletter.Source = ImageSource.FromFile("check.png");

                bNews = true;
            }
        }

        private void R3_Tapped(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri(Variables.URL_MENTIONS));
        }

        private string Verif()
        {
            // Checks run in order and the first failure is returned, so required fields are
            // reported before the terms and then format problems.
            if (string.IsNullOrEmpty(nom.Text) == true)
                return "Le nom est obligatoire.";

            if (string.IsNullOrEmpty(prenom.Text) == true)
                return "Le prénom est obligatoire.";

            if (string.IsNullOrEmpty(pass.Text) == true)
                return "Le mot de passe est obligatoire.";

            if (string.IsNullOrEmpty(pseudo.Text) == true)
                return "Le pseudo est obligatoire.";

            if (string.IsNullOrEmpty(email.Text) == true)
                return "L'email est obligatoire.";

            if (bConditions == false)
                return "Vous n'avez pas accepté nos règles d'utilisation.";


            Regex rEmail = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
            if (rEmail.IsMatch(email.Text) == false)
                return "L'email est incorrect";

            // Any eight characters or more pass, symbols included; for example "a-b-c-d!" passes.
            Regex rPass = new Regex(".{8,}");
            if (rPass.IsMatch(pass.Text) == false)
                return "Le mot de passe doit faire au moins 8 caractères.";

            if (pass.Text != confirmation.Text)
                return "Le mot de passe et sa confirmation sont différents.";

            // An empty string tells Creation_Clicked that validation passed.
            return string.Empty;
        }

        private async void Avatar_Clicked(object sender, EventArgs e)
        {
            if (CrossMedia.Current.IsPickPhotoSupported == false)
            {
                await DisplayAlert("Alerte", "Impossible d'accéder à votre album photo", "OK");

                return;
            }

            MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Small
            });

            // Null means the user cancelled, so any previously picked avatar is kept.
            if (file == null)
                return;

            avatar_extension = Path.GetExtension(file.Path);

            using (var stream = file.GetStream())
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                // Picking again replaces the earlier bytes and extension.
                avatar = ms.ToArray();
            }
            file.Dispose();

            // Dims the avatar button as the only visual sign that a photo was chosen.
            btavatar.Opacity = .3;
        }

        private async void Fermer_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

    }
}
