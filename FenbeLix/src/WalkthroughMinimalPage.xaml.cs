/*
 * Loads the page's compiled XAML layout, then binds it to a walkthrough view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkthroughMinimalPage : WalkthroughBasePage
    {
        public WalkthroughMinimalPage()
        {
            InitializeComponent();

            // The lambdas defer Close and MoveNext until the view model invokes them.
            BindingContext = new WalkthroughViewModel(() => Close(), () => MoveNext());
        }
    }
}
