/*
 * Reusable view whose layout lives in its compiled XAML; the constructor only loads it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorizontalItemTemplate : ContentView
    {
        public HorizontalItemTemplate()
        {
            // Builds the XAML-declared elements; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
