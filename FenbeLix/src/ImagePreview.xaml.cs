/*
 * Displays a given image in a modal page; a double tap toggles 2x zoom, and the close button pops
 * the modal.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;

namespace FenbeLix
{
    public partial class ImagePreview : ContentPage
    {
        public ImagePreview(ImageSource source)
        {
            InitializeComponent();
            img.Source = source;
        }

        private async void OnImagePreviewDoubleTapped(object sender, EventArgs args)
        {
            // The int cast truncates, so a scale of 1.5 still reads as 1 and zooms in to 2.
            if ((int)img.Scale == 1)
            {
                await img.ScaleTo(2, 100, Easing.SinInOut);
            }
            else
            {
                await img.ScaleTo(1, 100, Easing.SinInOut);
            }
        }

        private async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }
    }
}
