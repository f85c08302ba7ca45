/*
 * Page built only from its XAML markup, which the constructor loads.
 */
using Xamarin.Forms;

namespace FenbeLix
{
    public partial class ListImages : ContentPage
    {
        public ListImages()
        {
            InitializeComponent();
        }
    }
}
