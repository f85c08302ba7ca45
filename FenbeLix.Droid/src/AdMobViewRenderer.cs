/*
 * Shows the shared AdMobView on Android as a native AdView banner. When an element attaches and no
 * native control exists yet, it builds a smart-banner AdView with the element's ad unit ID, which
 * starts loading at once. Later AdUnitId changes are copied onto that control.
 */
using System.ComponentModel;
using Android.Content;
using Android.Gms.Ads;
using Android.Widget;
using FenbeLix.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(FenbeLix.AdMobView), typeof(AdMobViewRenderer))]
namespace FenbeLix.Droid
{
    public class AdMobViewRenderer : ViewRenderer<FenbeLix.AdMobView, AdView>
    {
        public AdMobViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<FenbeLix.AdMobView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // An existing control is kept, so a re-attached element reuses the first AdView
                // and its loaded ad.
                if (Control == null)
                {
                    SetNativeControl(CreateAdView());
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only AdUnitId is forwarded, and no new ad load is requested here.
            if (e.PropertyName == "AdUnitId")
            {
                Control.AdUnitId = Element.AdUnitId;
            }
        }

        private AdView CreateAdView()
        {
            AdView adView = new AdView(Context)
            {
                AdSize = AdSize.SmartBanner,
                AdUnitId = Element.AdUnitId
            };

            var requestbuilder = new AdRequest.Builder();
            adView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
            // Loading starts before the view is placed on screen.
            adView.LoadAd(requestbuilder.Build());

            return adView;
        }
    }
}
