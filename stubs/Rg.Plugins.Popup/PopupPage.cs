// Stand-in for the Rg.Plugins.Popup package (not served by NuGet): only the members FenbeLix uses.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    // A page shown above the current one; PopupNavigation keeps the popups on screen.
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }
    }
}
