/*
 * Shows a page bound to the list returned by Materiels.List(), reloaded whenever the page appears.
 * Deleting an entry removes it through Materiels.Delete and from the bound collection by its path.
 * The scan button opens CustomScanPage only once camera permission is granted.
 */
using Plugin.Media;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonMateriel : ContentPage
    {
        public MonMateriel()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Reassigning on each appearance rebuilds the binding, so the list is fetched again
            // after returning from another page.
            BindingContext = Materiels.List();
            base.OnAppearing();
        }

        void OnDelete(object sender, EventArgs e)
        {
            var mi = ((MenuItem)sender);
            var list = BindingContext as ObservableCollection<Materiels>;
            var path = (string)mi.CommandParameter;
            Materiels.Delete(path);
            // Only the first entry with this path leaves the on-screen collection.
            var excoll = from c in list where c.path == path select c;
            Materiels toremove = excoll.FirstOrDefault();
            list.Remove(toremove);
        }

        async void Scan_Clicked(object sender, EventArgs e)
        {
            var cameraStatus = await UtilsPermissions.PermissionCamera(this);
            // Any status other than Granted silently stays on this page.
            if (cameraStatus != PermissionStatus.Granted)
            {
                return;
            }

            await Navigation.PushAsync(new CustomScanPage());
        }
    }
}
