/*
 * Shows an edit form for an existing spot. On its first appearance the page fetches the spot's
 * details from the server, stores the returned KP list and notes, and fills the pickers and fields
 * from the POI. The user can pick a replacement photo, whose bytes and extension are kept in
 * fields until submission. On submit the form is checked by Verif, packed into a SPOT object,
 * serialized to JSON and posted; on success the local POI is deleted and the page is popped.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Media;
using Plugin.Media.Abstractions;
using System.IO;
using Newtonsoft.Json;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifSpot : ContentPage
    {
        /// <summary>
        /// The spot being edited. It is set only by the POI constructor, and both OnAppearing and
        /// submission read it.
        /// </summary>
        private POI poi;
        /// <summary>
        /// Raw bytes of a newly picked photo. It stays null unless a photo is picked, in which case
        /// it is sent base64-encoded.
        /// </summary>
        private byte[] buffer;
        private string extension;
        /// <summary>
        /// Whether the spot has an image, either already on the POI or newly picked. Verif uses it
        /// to require a photo or a video link.
        /// </summary>
        private bool img;
        /// <summary>
        /// True until the first successful load. A failed load leaves it true, so the next
        /// appearance tries again.
        /// </summary>
        private bool init = true;

        public ModifSpot()
        {
            InitializeComponent();
        }

        public ModifSpot(POI p) : this()
        {
            this.poi = p;

            // Coordinates are shown with four decimals, so a latitude of 45.123456 appears as
            // 45.1235.
            emplacement.Text = String.Format("Emplacement du spot : {0:0.0000} / {1:0.0000} ", poi.Position.Latitude, poi.Position.Longitude);
        }

        protected override async void OnAppearing()
        {
            // Later appearances, such as returning from the photo picker, skip the reload so
            // server values do not overwrite the user's edits.
            if (!init)
            {
                return;
            }

            string url = string.Format(Variables.URL_SPOT, poi.reference);

            HTTP_RESPONSE response = await HttpUtils.LoadString(url, "Chargement en cours...");

            if (!response.result)
            {
                await Dialog.ShowMessage("Erreur Modification spot", response.message, "OK");
                return;
            }

            UPDATE_SPOT us = JsonConvert.DeserializeObject<UPDATE_SPOT>(response.message);

            KP.Insert(us.kps);
            poi.notes = us.notes;

            acces.ItemsSource = EnumHelper<tAccessibilité>.GetDisplayValues(tAccessibilité.PIED);
            acces.SelectedItem = EnumHelper<tAccessibilité>.GetDisplayValue(poi.acces);

            type.ItemsSource = EnumHelper<tTypeSpot>.GetDisplayValues(tTypeSpot.MONTAGNE);
            type.SelectedItem = EnumHelper<tTypeSpot>.GetDisplayValue(poi.type_spot);

            pays.ItemsSource = EnumHelper<tPays>.GetDisplayValues(tPays.FR);
            // The country is stored as text on the POI, so it is parsed into the enum before its
            // display value is looked up.
            pays.SelectedItem = EnumHelper<tPays>.GetDisplayValue(EnumHelper<tPays>.Parse(poi.pays));

            lieu.Text = poi.lieu;
            description.Text = poi.notes;
            video.Text = poi.video;
            image.Source = poi.ImageUri;

            img = poi.ImageUri != null;
            init = false;

            base.OnAppearing();
        }

        private async void Photo_Tapped(object sender, EventArgs e)
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Alerte", "Impossible d'accéder à vos albums photos", "OK");
                return;
            }

            MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Full
            });

            if (file == null)
            {
                return;
            }

            extension = Path.GetExtension(file.Path);

            // The buffer and img are set inside this stream factory, so they are filled when the
            // image control requests the stream, not when the picker returns. The bytes are copied
            // from a second stream, so the stream returned for display is still unread.
            image.Source = ImageSource.FromStream(() =>
            {
                Stream tmp = file.GetStream();

                MemoryStream memStream = new MemoryStream();

                using (Stream copie = file.GetStream())
                    copie.CopyTo(memStream);

                buffer = memStream.ToArray();

                file.Dispose();

                img = true;

                return tmp;
            });
        }

        private async void Soumettre_Clicked(object sender, EventArgs e)
        {
            string error = Verif();

            if (!string.IsNullOrEmpty(error))
            {
                await DisplayAlert("FenbeLix", error, "OK");
                return;
            }

            SPOT spot = new SPOT();

            spot.id = Settings.PseudoID.ToString();
            spot.reference = poi.reference.ToString();
            spot.type = type.SelectedItem.ToString();
            spot.acces = acces.SelectedItem.ToString();
            // The picker holds display text, so it is mapped back to the enum value before being
            // sent.
            spot.pays = EnumHelper<tPays>.GetValue(pays.SelectedItem.ToString()).ToString();
            spot.lieu = lieu.Text.Trim();
            spot.description = description.Text.Trim();
            if (StringUtils.IsNotEmpty(video.Text))
            {
                spot.video = video.Text.Trim();
            }
            // Without a newly picked photo, neither an image nor an extension is sent.
            if (buffer != null)
            {
                spot.image = Convert.ToBase64String(buffer);
                spot.extension = extension;
            }


            string contenu = JsonConvert.SerializeObject(spot);

            string url = Variables.URL_POST_UPDATE_SPOT;

            HTTP_RESPONSE response = await HttpUtils.PostString(url, contenu);

            if (!response.result)
            {
                await DisplayAlert("Erreur lors de la modification", response.message, "OK");
                return;
            }

            RESPONSE resp = JsonConvert.DeserializeObject<RESPONSE>(response.message);

            await DisplayAlert("FenbeLix", resp.message, null, "OK");

            poi.Delete();

            await Navigation.PopAsync();
        }

        /// <summary>
        /// Returns the message of the first failing rule, checked in the order place, description,
        /// then photo or video. An empty string means the form is valid.
        /// </summary>
        private string Verif()
        {
            if (StringUtils.IsEmpty(lieu.Text))
            {
                return "Le lieu est obligatoire.";
            }

            if (StringUtils.IsEmpty(description.Text))
            {
                return "La description est obligatoire.";
            }

            if (string.IsNullOrEmpty(video.Text) && !img)
            {
                return "Une photo et/ou un lien vidéo doivent être renseignés.";
            }

            return string.Empty;
        }

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
