/*
 * Shows a row of social-network links for a member and opens the chosen one in an external app or
 * browser through Launcher. Assigning Membre stores the member and sets each link's visibility
 * from its matching field; each tap handler then opens that field, or a fixed default address
 * while no member has been assigned.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Reseau : ContentView
    {
        /// <summary>
        /// Null until Membre is set; the tap handlers test it to choose between the member's
        /// address and the default one.
        /// </summary>
        private MEMBRE membre;

        public Reseau()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Write-only: visibility is decided once per assignment, so later edits to the same
        /// member's fields are not reflected until it is assigned again.
        /// </summary>
        public MEMBRE Membre
        {
            set
            {
                membre = value;


                twitter.IsVisible = membre.twitter.IsNotEmpty();
                facebook.IsVisible = membre.facebook.IsNotEmpty();
                youtube.IsVisible = membre.youtube.IsNotEmpty();
                instagramm.IsVisible = membre.instagramm.IsNotEmpty();
                web.IsVisible = membre.site_web.IsNotEmpty();
            }
        }

        private async void Twitter_Tapped(object sender, EventArgs e)
        {
            if (membre == null)
                await Launcher.OpenAsync("https://twitter.com/ExampleCompany");
            else
                await Launcher.OpenAsync(membre.twitter);
        }

        private async void FaceBook_Tapped(object sender, EventArgs e)
        {
            if (membre == null)
                await Launcher.OpenAsync("https://www.facebook.com/ExampleCompany/");
            else
                await Launcher.OpenAsync(membre.facebook);
        }

        private async void Youtube_Tapped(object sender, EventArgs e)
        {
            if (membre == null)
                await Launcher.OpenAsync("https://www.youtube.com/c/ExampleCompany");
            else
                await Launcher.OpenAsync(membre.youtube);
        }

        private async void Instagramm_Tapped(object sender, EventArgs e)
        {
            if (membre == null)
                await Launcher.OpenAsync("https://www.instagram.com/examplecompany/");
            else
                await Launcher.OpenAsync(membre.instagramm);
        }

        private async void Web_Tapped(object sender, EventArgs e)
        {
            if (membre == null)
                await Launcher.OpenAsync("https://www.examplecompany.example/");
            else
                await Launcher.OpenAsync(membre.site_web);
        }
    }
}
