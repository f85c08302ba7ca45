/*
 * Code-behind for a content view whose constructor loads its layout from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenuItemTemplate : ContentView
    {
        public MainMenuItemTemplate()
        {
            // Builds the XAML-declared child views; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
