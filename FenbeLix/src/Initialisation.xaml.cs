/*
 * Shows a loading page that starts an activity indicator, waits for POI pins to initialise and
 * then two seconds more, and finally sets the given entry as the main menu's selected item; the
 * indicator stops when the page disappears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Initialisation : ContentPage
    {
        MainMenuViewModel menu;
        MenuEntry entry;
        public Initialisation()
        {
            InitializeComponent();
        }
        public Initialisation(MainMenuViewModel mainMenu, MenuEntry entry) : this()
        {
            menu = mainMenu;
            this.entry = entry;
        }
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            Indicator.Start();
            // The menu selection comes last, so it happens only after InitPins completes and the
            // two-second pause has passed.
            await POI.InitPins();
            await System.Threading.Tasks.Task.Delay(2000);
            menu.MainMenuSelectedItem = entry;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Indicator.Stop();
        }
    }
}
