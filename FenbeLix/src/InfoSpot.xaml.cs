/*
 * A tappable view that displays one POI through data binding and, when tapped, broadcasts that POI
 * as a "spot" message for any subscriber.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoSpot : ContentView
    {
        POI poi;
        public InfoSpot()
        {
            InitializeComponent();
        }

        public void Binding(POI p)
        {
            poi = p;
            BindingContext = p;

        }
        public void Binding(uint reference)
        {
            poi = POI.Select(reference);
            BindingContext = poi;

        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Sends the POI from the last Binding call, or null if Binding was never called.
            MessagingCenter.Send(this,"spot", poi);
        }
    }
}
