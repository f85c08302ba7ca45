/*
 * Tapping an item opens a FicheSpot page for the POI its ClassId identifies.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace FenbeLix
{
	public partial class Photos : ContentView
    {
		public Photos ()
		{
			InitializeComponent ();
		}

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // uint.Parse throws unless ClassId holds a whole non-negative number.
            POI poi = POI.Select(uint.Parse(((ContentView)sender).ClassId));
            await Navigation.PushAsync(new FicheSpot(poi));
        }
    }
}
