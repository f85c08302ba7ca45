/*
 * Shows a full-screen camera scanner that runs only while the page is visible. The first code read
 * stops scanning and is split on ';' into a label and a serial. When both parts are non-blank it
 * is saved as a Materiels record; otherwise an alert is shown. The page then pops itself either
 * way.
 */
using System;
using Xamarin.Forms;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace FenbeLix
{
    /// <summary>
    /// Lecture par la caméra du QR code d'un matériel : "libellé;numéro de série"
    /// </summary>
    public class CustomScanPage : ContentPage
    {
        readonly ZXingScannerView scanner;

        public CustomScanPage()
        {
            Title = "Scanner un QRCode";
            scanner = new ZXingScannerView { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            scanner.OnScanResult += Scanner_OnScanResult;
            Content = scanner;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            scanner.IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            scanner.IsScanning = false;
            base.OnDisappearing();
        }

        private void Scanner_OnScanResult(Result result)
        {
            // Scanning stops at once so that further reads during the alert or navigation do not
            // run this handler again; the rest runs on the main thread because it shows an alert
            // and navigates.
            scanner.IsScanning = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                string[] parts = result.Text.Split(';');
                // Example: "Drone X;SN123" gives two non-blank parts and is saved; "A;B;C" gives
                // three parts and is rejected, as is ";SN123".
                if (parts.Length != 2 || StringUtils.IsEmpty(parts[0]) || StringUtils.IsEmpty(parts[1]))
                {
                    await DisplayAlert("Scanner un QRCode", "Ce QR code n'est pas celui d'un matériel.", "OK");
                }
                else
                {
                    new Materiels { libelle = parts[0].Trim(), serial = parts[1].Trim() }.Save();
                }
                await Navigation.PopAsync();
            });
        }
    }
}
