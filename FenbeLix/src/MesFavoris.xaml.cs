/*
 * Shows the current user's favourite spots fetched from the server, lets the user remove one, and
 * opens a spot's detail page on selection. On each appearance it formats the favourites address
 * with Settings.PseudoID, loads the JSON while showing a progress message, deserializes it into
 * MYFAVORITE records and binds the POI collection that POI.Favoris builds from them. Removal works
 * on that bound ObservableCollection and asks the server to drop the entry before touching the
 * list.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MesFavoris : ContentPage
    {
        public MesFavoris()
        {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            string my_fav_url = string.Format(Variables.URL_MY_FAVORIS, Settings.PseudoID);

            var json_response = await HttpUtils.LoadString(my_fav_url, "Chargement en cours...");
            // On a failed load the response's message is shown as the error text and the existing
            // binding context is left as it was.
            if(json_response.result == false)
            {
                await Dialog.ShowMessage("Erreur liste mes spots favoris.", json_response.message, "OK");
                return;
            }

            string json = json_response.message;

            List<MYFAVORITE> mf = JsonConvert.DeserializeObject<List<MYFAVORITE>>(json);

            BindingContext = POI.Favoris(mf);

            base.OnAppearing();
        }

        async void OnDelete(object sender, EventArgs e)
        {
            var mi = ((MenuItem)sender);

            var coll = BindingContext as System.Collections.ObjectModel.ObservableCollection<POI>;

            var favori = coll.Where(c =>
            {
                // CommandParameter is unboxed directly to uint, so it must hold a boxed uint, and
                // the first POI with that reference is chosen.
                return (c.reference == (uint)mi.CommandParameter);
            }).FirstOrDefault();

            // The removal address is built from the same user id plus the chosen favourite's
            // reference.
            string rm_url = string.Format(Variables.URL_REMOVE_FAVORI, Settings.PseudoID, favori.reference);
            // The row is removed only once the server has removed the favourite.
            var resp = await HttpUtils.LoadString(rm_url, "Chargement en cours...");
            if (resp.result == false)
            {
                await Dialog.ShowMessage("Erreur suppression favori.", resp.message, "OK");
                return;
            }

            coll.Remove(favori);
        }

        async void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The selected POI is passed to a new FicheSpot page pushed onto the navigation stack.
            POI p = e.SelectedItem as POI;
            FicheSpot fiche = new FicheSpot(p);
            await Navigation.PushAsync(fiche);
        }
    }
}
