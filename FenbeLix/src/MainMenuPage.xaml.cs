/*
 * Creates a menu view model from this page's navigation and a page callback, shares it through
 * Variables.menu and binds the page to its entries. A "menu" message from Login or
 * MainMenuViewModel rebinds the page, and list selections go to the view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuPage : ContentPage
    {


        MainMenuViewModel menus;
        public MainMenuPage(Action<Page> menu)
        {

            InitializeComponent();
            //update this page
            menus = new MainMenuViewModel(this.Navigation, menu);
            Variables.menu = menus;
            BindingContext = menus.MainMenuEntries;
            // Reassigning BindingContext makes the bindings read the entries again.
            MessagingCenter.Subscribe<Login>(this, "menu", (sender) => {
                BindingContext = menus.MainMenuEntries;
            });
            //update this view
            MessagingCenter.Subscribe<MainMenuViewModel>(this, "menu", (sender) => {
                BindingContext = menus.MainMenuEntries;
            });
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A cleared selection or a non-MenuEntry item gives null, which is still passed on.
            MenuEntry menuItem = e.SelectedItem as MenuEntry;
            menus.MainMenuSelectedItem = menuItem;
        }
    }
}
