// Stand-in for the camera of ZXing.Net.Mobile.Forms (not served by NuGet): the phone's camera is
// replaced by the image file named by FENBELIX_CAMERA, decoded with ZXing.Net while scanning.
using System;
using System.IO;
using System.Threading.Tasks;
using SixLabors.ImageSharp.PixelFormats;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public static readonly BindableProperty IsScanningProperty = BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false,
            propertyChanged: (b, o, n) => { if ((bool)n) ((ZXingScannerView)b).Scan(); });

        public event ScanResultDelegate OnScanResult;

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        /// <summary>
        /// The file is decoded once each time IsScanning turns true, whereas the package keeps
        /// reading camera frames for as long as scanning lasts.
        /// </summary>
        void Scan()
        {
            string file = Environment.GetEnvironmentVariable("FENBELIX_CAMERA");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                return;
            }
            Task.Run(() =>
            {
                using (var image = SixLabors.ImageSharp.Image.Load<L8>(file))
                {
                    var pixels = new byte[image.Width * image.Height];
                    image.CopyPixelDataTo(pixels);
                    var source = new PlanarYUVLuminanceSource(pixels, image.Width, image.Height, 0, 0, image.Width, image.Height, false);
                    var reader = new BarcodeReaderGeneric { AutoRotate = true };
                    reader.Options.TryHarder = true;
                    Result result = reader.Decode(source);
                    if (result != null && IsScanning)
                    {
                        OnScanResult?.Invoke(result);
                    }
                }
            });
        }
    }
}
