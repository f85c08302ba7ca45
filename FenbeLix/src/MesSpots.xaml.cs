/*
 * Shows the user's points of interest, reloading them from POI.POIsUtilisateur each time the page
 * appears. Tapping one opens an action sheet that pushes either a FicheSpot or a ModifSpot page
 * for the chosen POI.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MesSpots : ContentPage
    {

        public MesSpots()
        {
            
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            // Reloaded on every appearance so that edits made on a pushed page show once it pops
            // back.
            this.BindingContext = POI.POIsUtilisateur();           
            base.OnAppearing();
        }

        private async void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            POI p = e.SelectedItem as POI;
            // Choosing Annuler returns a string matching neither case, so it falls to default and
            // nothing is pushed.
            string choix = await DisplayActionSheet("Votre choix ?", "Annuler", null, "Voir le spot",  "Modifier le spot");            
            if (choix != null)
            {
                switch (choix)
                {
                    case "Voir le spot":
                        await Navigation.PushAsync(new FicheSpot(p));
                        break;
                    case "Modifier le spot":
                        await Navigation.PushAsync(new ModifSpot(p));
                        break;                   
                    default:
                        break;
                }
            }
        }
    }
}
