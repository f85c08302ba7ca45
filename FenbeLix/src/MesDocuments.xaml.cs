/*
 * Lists stored documents in a bound collection, lets the user delete one from a row's context
 * menu, opens a slide view for the selected document, and opens a help address chosen by platform.
 * The page's binding context is the shared state: it is rebuilt from Documents.List() each time
 * the page appears, and the delete handler works on that same collection.
 */
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MesDocuments : ContentPage
    {
        public MesDocuments()
        {
            InitializeComponent ();
            // Sets the rasterizer's cache directory while the page is built, before any document
            // can be opened from this page.
            DependencyService.Get<IPdfRasterizer>().RasterizationCacheDirectory = "/pdf";
        }

        protected override void OnAppearing()
        {
            // Rebuilt on every appearance, so the list matches storage each time the page is shown
            // again.
            BindingContext = Documents.List();

            base.OnAppearing();
        }

        void OnDelete(object sender, EventArgs e)
        {
            var mi = ((MenuItem)sender);

            var coll = BindingContext as System.Collections.ObjectModel.ObservableCollection<Documents>;

            // The menu item's CommandParameter carries the document path, and the first entry with
            // that exact path is the one deleted.
            string p = (string)mi.CommandParameter;
            Documents doc = coll.Where(c =>
            {
                return (p == c.path);
            }).FirstOrDefault();

            // Stored data is deleted first, then the entry is removed from the bound collection,
            // which updates the list view.
            Documents.DeleteDocuments(doc.path);

            coll.Remove(doc);
        }

        async void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            DocumentSlide p = new DocumentSlide(e.SelectedItem as Documents);
            await Navigation.PushAsync(p);
        }

        async void Help_Clicked(object sender, EventArgs e)
        {
            // The platform name string decides which help address the system launcher opens.
            if (Device.RuntimePlatform == "iOS")
            {
                await Launcher.OpenAsync("https://www.youtube.com/watch?v=N7PUn_evhWI");
            }
            else
            {
                await Launcher.OpenAsync("https://www.youtube.com/watch?v=q226EQKfdW4");
            }
        }
    }
}
