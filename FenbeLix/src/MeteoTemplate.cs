/*
 * A Xamarin.Forms view that, when tapped, opens a windy.com wind map in the device's browser,
 * centred on the position of its bound MeteoBinding.
 */
using System;
using Xamarin.Forms;
using Xamarin.Essentials;


namespace FenbeLix
{
    public partial class MeteoTemplate : ContentView
    {
        public MeteoTemplate()
        {
            InitializeComponent();
        }

        async void TapGestureRecognizer_Tapped(System.Object sender, EventArgs e)
        {
            var meteo = this.BindingContext as MeteoBinding;
            // Swapping commas for dots keeps the URL valid where the current culture writes
            // decimal commas, so 45,5 becomes 45.5.
            string lat = meteo.position.Latitude.ToString().Replace(",", ".");
            string lon = meteo.position.Longitude.ToString().Replace(",", ".");
            // The final 14 is appended after the coordinates as the last URL segment.
            await Launcher.TryOpenAsync("https://www.windy.com/?wind,surface," + lat + "," + lon + ",14");
        }
    }
}
