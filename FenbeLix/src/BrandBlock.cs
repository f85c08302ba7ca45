/*
 * Lays out a 40×40 brand image beside the product line in large text, with the image and text
 * colour read from Application.Current's resources, which must already hold BrandImage and
 * InverseTextColor when it is built.
 */
using Xamarin.Forms;

namespace FenbeLix
{
    /// <summary>
    /// Bloc de marque : logo et nom de l'application
    /// </summary>
    public class BrandBlock : StackLayout
    {
        public BrandBlock()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(new Image { Source = (ImageSource)Application.Current.Resources["BrandImage"], HeightRequest = 40, WidthRequest = 40 });
            Children.Add(new Label { Text = AssemblyGlobal.ProductLine, FontSize = 24, VerticalTextAlignment = TextAlignment.Center, TextColor = (Color)Application.Current.Resources["InverseTextColor"] });
        }
    }
}
