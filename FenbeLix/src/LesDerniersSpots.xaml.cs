/*
 * Lists the POIs returned by POI.LastDatePOIs and opens a FicheSpot page for the one picked.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LesDerniersSpots : ContentPage
    {
        public LesDerniersSpots()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, so the list is fetched again, for example after returning
            // from a FicheSpot page.
            BindingContext = POI.LastDatePOIs();
            base.OnAppearing();

        }
        async void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var poi = e.SelectedItem as POI;
            await Navigation.PushAsync(new FicheSpot(poi));
        }

    }
}
