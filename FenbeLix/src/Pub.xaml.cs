/*
 * Opens the address held in Variables.URL_PUB_AA in the platform's default handler when this view
 * is tapped.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenbeLix
{
    public partial class Pub : ContentView
    {
        public Pub()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // new Uri throws if that string is not an absolute URI, before any launch happens.
            await Launcher.OpenAsync(new Uri(Variables.URL_PUB_AA));
        }
    }
}
