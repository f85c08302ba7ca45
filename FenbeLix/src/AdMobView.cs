using Xamarin.Forms;

namespace FenbeLix
{
    /// <summary>
    /// Bannière publicitaire, dessinée par le renderer de chaque plateforme
    /// </summary>
    public class AdMobView : View
    {
        public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create(nameof(AdUnitId), typeof(string), typeof(AdMobView), Variables.GOOGLE_ADS_BANNIERE_ANDROID);

        public string AdUnitId
        {
            get => (string)GetValue(AdUnitIdProperty);
            set => SetValue(AdUnitIdProperty, value);
        }
    }
}
