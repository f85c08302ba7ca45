// Stand-in for the Xamarin.GooglePlayServices.Ads package, Google Mobile Ads (the ad service: plain stand-in): the banner
// view AdMobViewRenderer creates. No ad is fetched; the view records each request it was asked to load.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
    public class AdSize
    {
        // Full width, height set by the device's screen.
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }
    }

    public class AdRequest
    {
        AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdView : ViewGroup
    {
        readonly List<AdRequest> requests = new List<AdRequest>();

        public AdView(Context context) : base(context)
        {
        }

        public AdSize AdSize { get; set; }

        public string AdUnitId { get; set; }

        // The requests LoadAd was given, oldest first.
        public IReadOnlyList<AdRequest> Requests => requests;

        public void LoadAd(AdRequest request)
        {
            // As the ads SDK does.
            if (AdSize == null || AdUnitId == null)
                throw new InvalidOperationException("The ad size and ad unit ID must be set before loadAd is called.");
            requests.Add(request);
            Console.WriteLine("[ad] load " + AdUnitId);
        }
    }
}
