/*
 * Shows a video URL in a web view as a full-page iframe; it sends "Landscape" through
 * MessagingCenter when the page appears and "Portrait" when it disappears, and closes itself from
 * the modal stack.
 */
using System;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenbeLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPreview : ContentPage
    {
        string url;

        public VideoPreview()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the video view exists before its
        /// Source is set.
        /// </summary>
        public VideoPreview(string url) : this()
        {
            this.url = url;

            HtmlWebViewSource webViewSource = new HtmlWebViewSource();
            // HtmlEncode keeps quotes in the URL from ending the single-quoted src attribute
            // early.
            webViewSource.Html = "<html><body style='background:black'><iframe style='position:absolute; top:0; left:0; width:100%; height:100%' src='" + WebUtility.HtmlEncode(this.url) + "' frameborder='0' allowfullscreen></iframe></body></html>";
            video.Source = webViewSource;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            MessagingCenter.Send(this, "Landscape");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // This also fires when the close button pops the page.
            MessagingCenter.Send(this, "Portrait");
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }
    }
}
