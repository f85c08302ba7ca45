/*
 * Page showing the pilot's check-list and a button that opens the KP index popup. Each time the
 * page appears, it fetches the check-list JSON for Settings.PseudoID. On failure it shows an error
 * dialog; otherwise it binds the deserialised items. Tapping a row that has a url opens that url
 * through the system launcher.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenbeLix
{
    /// <summary>
    /// Outils du pilote : sa check-list et l'indice KP
    /// </summary>
    public class Outils : ContentPage
    {
        readonly ListView checklist;

        public Outils()
        {
            Title = "Outils";
            BackgroundColor = (Color)Application.Current.Resources["MainWrapperBackgroundColor"];
            var kp = new Button { Text = "Indice KP", Style = (Style)Application.Current.Resources["PrimaryActionButtonStyle"] };
            kp.Clicked += KP_Clicked;
            // One TextCell template serves every row; the two bindings set on the template make
            // each cell show its item's libelle as text and its commentaires as detail.
            checklist = new ListView { HasUnevenRows = true, ItemTemplate = new DataTemplate(typeof(TextCell)) };
            checklist.ItemTemplate.SetBinding(TextCell.TextProperty, "libelle");
            checklist.ItemTemplate.SetBinding(TextCell.DetailProperty, "commentaires");
            checklist.ItemTapped += Item_Tapped;
            Content = new StackLayout
            {
                Padding = (Thickness)Application.Current.Resources["MainWrapperPadding"],
                Children = { new Label { Text = "Ma check-list", Style = (Style)Application.Current.Resources["LabelBoldStyle"] }, checklist, kp }
            };
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The list is fetched again on every appearance; on failure the previous ItemsSource
            // stays in place, and the method returns after the dialog closes.
            HTTP_RESPONSE resp = await HttpUtils.LoadString(string.Format(Variables.URL_CHECKLIST, Settings.PseudoID), "Chargement en cours...");
            if (!resp.result)
            {
                await Dialog.ShowMessage("Erreur check-list.", resp.message, "OK");
                return;
            }
            checklist.ItemsSource = JsonConvert.DeserializeObject<List<MYCHECKLIST>>(resp.message);
        }

        private async void Item_Tapped(object sender, ItemTappedEventArgs e)
        {
            var item = (MYCHECKLIST)e.Item;
            if (StringUtils.IsNotEmpty(item.url))
            {
                await Launcher.OpenAsync(new Uri(item.url));
            }
        }

        private async void KP_Clicked(object sender, EventArgs e)
        {
            await Dialog.ShowKP();
        }
    }
}
