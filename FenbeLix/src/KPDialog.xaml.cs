/*
 * Code-behind for a popup dialog that shows an image kept in cache and closes itself, with
 * animation, when its close handler runs.
 */
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KPDialog
    {
        public KPDialog() {
            InitializeComponent();
            // TimeSpan(2, 0, 0) is hours, minutes and seconds, so the image stays cached for two
            // hours.
            kp_image.CacheDuration = new TimeSpan(2, 0, 0);
        }

        void OnClose(object sender, EventArgs e) {
            // Pops the topmost popup with animation; the returned task is not awaited.
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
