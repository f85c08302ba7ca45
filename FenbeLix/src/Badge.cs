using Xamarin.Forms;

namespace FenbeLix
{
    /// <summary>
    /// Pastille posée sur une image (icône ou texte)
    /// </summary>
    public class Badge : Label
    {
        public Badge()
        {
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
            Padding = new Thickness(6);
        }
    }
}
