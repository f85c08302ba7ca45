/*
 * Shows nearby points of interest once location permission is granted, and opens a detail page for
 * whichever one the user selects.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenbeLix
{
    public partial class SpotsAround : ContentPage
    {
        public SpotsAround()
        {
            InitializeComponent();
            Title = $"Les spots à moins de {Settings.Autour:N0} km.";
        }

        protected async override void OnAppearing()
        {
            // If permission is not granted, BindingContext is left unchanged. Because
            // base.OnAppearing runs only after the await completes, it runs in either case.
            if (await UtilsPermissions.PermissionLocalisation(this) == PermissionStatus.Granted)
            {
                BindingContext = POI.POIAutour();
            }
            base.OnAppearing();
        }

        async void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            POI poi = e.SelectedItem as POI;
            await Navigation.PushAsync(new FicheSpot(poi));
        }
    }
}
