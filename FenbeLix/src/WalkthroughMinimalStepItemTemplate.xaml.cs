/*
 * Code-behind for a compiled XAML walkthrough step view; constructing it only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughMinimalStepItemTemplate : WalkthroughBaseStepItemTemplate
    {
        public WalkthroughMinimalStepItemTemplate()
        {
            // Without this call, the XAML-defined content is never built.
            InitializeComponent();
        }
    }
}
