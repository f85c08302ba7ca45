/*
 * Code-behind for a Xamarin.Forms content view whose layout lives in XAML.
 */
using Xamarin.Forms;

namespace FenbeLix
{
    public partial class MaterielTemplate : ContentView
    {
        public MaterielTemplate()
        {
            // Loads the XAML-declared controls; remove this call and the view stays empty.
            InitializeComponent();
        }
    }
}
