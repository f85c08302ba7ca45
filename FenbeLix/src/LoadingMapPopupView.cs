using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace FenbeLix
{
    /// <summary>
    /// Popup d'attente pendant le chargement de la carte
    /// </summary>
    public class LoadingMapPopupView : PopupPage
    {
        public LoadingMapPopupView()
        {
            var indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            Content = indicator;
            indicator.Start();
        }
    }
}
