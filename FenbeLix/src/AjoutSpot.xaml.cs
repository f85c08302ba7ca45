/*
 * Collects a new spot's details for a map position (type, access, country, place, description, an
 * optional video link and photo) and posts them as JSON. OnAppearing fills the pickers,
 * Photo_Tapped stores the chosen image's bytes and extension in fields, and Soumettre_Clicked runs
 * Verif, reads those fields, sends the spot and closes the modal page on success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UXDivers.Grial;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace FenbeLix
{
    public partial class AjoutSpot : ContentPage
    {

        #region Attributs
        /// <summary>
        /// Set only by the position constructor; the parameterless one leaves its default value.
        /// </summary>
        private Xamarin.Forms.GoogleMaps.Position position;
        /// <summary>
        /// Stays null until the picked image is actually streamed for display; Verif and
        /// Soumettre_Clicked read null as "no photo".
        /// </summary>
        private byte[] buffer;
        private string extension;
        #endregion

        public AjoutSpot()
        {
            InitializeComponent ();
        }
       
        public AjoutSpot(Xamarin.Forms.GoogleMaps.Position p) 
            : this()
        {
            this.position = p;
            emplacement.Text="Emplacement du spot : "+String.Format("{0:0.0000} / {1:0.0000} ", position.Latitude, position.Longitude);
            
        }

        protected override void OnAppearing()
        {
            // Rebuilt on every appearance, so returning to the page resets all three selections.
            type.ItemsSource = (System.Collections.IList)EnumHelper<tTypeSpot>.GetDisplayValues(tTypeSpot.MONTAGNE);
            type.SelectedIndex = 0;
            acces.ItemsSource = (System.Collections.IList)EnumHelper<tAccessibilité>.GetDisplayValues(tAccessibilité.PIED);
            acces.SelectedIndex = 0;
            pays.ItemsSource = (System.Collections.IList)EnumHelper<tPays>.GetDisplayValues(tPays.FR);
            // Assumes the country list has at least seven entries.
            pays.SelectedIndex = 6;

            base.OnAppearing();
        }

        async void Photo_Tapped(object sender, System.EventArgs e)
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Alerte", "Impossible d'accéder à vos albums photos", "OK");
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
            });

            if (file == null)
                return;

            extension = Path.GetExtension(file.Path);

            // The delegate runs only when the Image asks for its stream, which is when buffer gets
            // filled. One stream is returned for display and a second is copied into memory, then
            // the file is disposed.
            image.Source = ImageSource.FromStream(() =>
            {
                var stream = file.GetStream();
                MemoryStream m = new MemoryStream();
                using (var copie = file.GetStream())
                    copie.CopyTo(m);
                buffer = m.ToArray();
                file.Dispose();
                return stream;
            });
        }

        async void Soumettre_Clicked(object sender, System.EventArgs e)
        {
            String error = Verif();
            if (!String.IsNullOrEmpty(error))
            {
                await DisplayAlert("FenbeLix", error, "OK");
                return;
            }
            SPOT spot = new SPOT();
            spot.id = Settings.PseudoID.ToString();
            spot.reference = "0";
            spot.type = type.SelectedItem.ToString();
            spot.acces = acces.SelectedItem.ToString();
            // Maps the displayed country name back to its enum value and sends that value's name.
            spot.pays = EnumHelper<tPays>.GetValue(pays.SelectedItem.ToString()).ToString();
            spot.lieu = lieu.Text.Trim();
            spot.description = description.Text.Trim();
            if (StringUtils.IsNotEmpty(video.Text))
            {
                spot.video = video.Text.Trim();
            }
            // Forces a dot decimal separator whatever the current culture, e.g. "45,1234" becomes
            // "45.1234".
            spot.latitude = position.Latitude.ToString().Replace(",", ".");
            spot.longitude = position.Longitude.ToString().Replace(",", ".");
            if (buffer != null)
            {
                spot.image = Convert.ToBase64String(buffer);
                spot.extension = extension;
            }

            String json = JsonConvert.SerializeObject(spot);
            HTTP_RESPONSE response = await HttpUtils.PostString(Variables.URL_POST_ADD_SPOT, json);
            // When result is false, message holds the error text; otherwise it holds the response
            // body, parsed below.
            if (!response.result)
            {
                await DisplayAlert("Erreur lors de l'ajout", response.message, "OK");
                return;
            }
            RESPONSE resp = JsonConvert.DeserializeObject<RESPONSE>(response.message);

            // A null accept label leaves a single "OK" button.
            await DisplayAlert("FenbeLix", resp.message, null, "OK");
            await Navigation.PopModalAsync();

        }

        /// <summary>
        /// Returns the message of the first failed rule (place, then description, then photo or
        /// video) or an empty string when all pass.
        /// </summary>
        String Verif()
        {
            if (StringUtils.IsEmpty(lieu.Text))
            {
                return "Le lieu est obligatoire.";
            }
            if (StringUtils.IsEmpty(description.Text))
            {
                return "La description est obligatoire.";
            }
            if (StringUtils.IsEmpty(video.Text)&&buffer==null)
            {
                return "Une photo et/ou un lien vidéo doivent être renseignés.";
              
            }
            return String.Empty;
        }

      async  void Cancel_Clicked(object sender, System.EventArgs e)
        {
            await Navigation.PopModalAsync();
        }
    }
}
