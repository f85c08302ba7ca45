/*
 * Tests the My equipment, Tools and ad banner screens. Scan encodes text as a QR code with ZXing
 * and saves it as a PNG through ImageSharp. It points FENBELIX_CAMERA at that file, presses the
 * scan button and waits for the scan page to hand back to the list; afterwards it clears the
 * variable and deletes the file. Listed reads the equipment collection bound to the page's list.
 * The tests check that a code of the form label;serial is saved and that other shapes are refused,
 * that Tools lists a signed-in pilot's checklist, and that the Android renderer builds and loads a
 * smart banner.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Android.Gms.Ads;
using FenbeLix.Droid;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xamarin.Forms;
using Xamarin.Forms.Platform.StandIn;
using Xunit;

namespace FenbeLix.Tests
{
    public class EquipmentToolsTests
    {
        // Points the camera at a QR code holding text, scans it from My equipment and waits until the list is back.
        static MonMateriel Scan(string text)
        {
            // A fresh GUID in the name keeps repeated scans from sharing one image file.
            var file = Path.Combine(Path.GetTempPath(), "fenbelix-qr-" + Guid.NewGuid().ToString("N") + ".png");
            var writer = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = { Width = 300, Height = 300 } };
            var qr = writer.Write(text);
            // The encoder's raw pixels are loaded as Bgra32 at the code's own width and height and
            // written out as PNG for the camera to read.
            using (var image = SixLabors.ImageSharp.Image.LoadPixelData<Bgra32>(qr.Pixels, qr.Width, qr.Height))
                image.SaveAsPng(file);
            Environment.SetEnvironmentVariable("FENBELIX_CAMERA", file);
            try
            {
                var page = Phone.Wait<MonMateriel>();
                // Counting the scan pages shown so far lets the wait below tell a new scan page
                // from one left by an earlier scan.
                int scans = PhoneScreen.Shown.Count(p => p is CustomScanPage);
                Phone.Click(page, "Scanner un QRCode");
                // Both conditions must hold: a new scan page appeared, and the equipment page is
                // current again, so the code was read and the list is back.
                Phone.Until(() => PhoneScreen.Shown.Count(p => p is CustomScanPage) > scans && Phone.Current == page, "the scan page reads the code and closes");
                return page;
            }
            finally
            {
                // The variable is cleared and the image deleted even when the wait fails, so later
                // tests get no camera picture.
                Environment.SetEnvironmentVariable("FENBELIX_CAMERA", null);
                File.Delete(file);
            }
        }

        /// <summary>
        /// This assumes the page's first list is bound to an ObservableCollection of Materiels.
        /// </summary>
        static ObservableCollection<Materiels> Listed(MonMateriel page) =>
            (ObservableCollection<Materiels>)Phone.Find<ListView>(page).First().ItemsSource;

        [Fact]
        public void MyEquipmentAddsAScannedCodeAndDeletesOneWithItsContextAction()
        {
            Phone.StartWithSpots();
            // One item is saved straight to storage before the page opens, so the list must show
            // it beside the scanned one.
            new Materiels { libelle = "Radiocommande", serial = "RC-01" }.Save();
            Phone.Menu("Mon matériel");
            // The part before the semicolon becomes the label and the part after it becomes the
            // serial.
            var page = Scan("DJI Mini 3;1581F5FH4B2C");
            var listed = Listed(page);
            // Serials are sorted before comparing, so the list's own order doesn't matter.
            Assert.Equal(new[] { "1581F5FH4B2C", "RC-01" }, listed.Select(m => m.serial).OrderBy(s => s));
            Assert.Equal("DJI Mini 3", listed.First(m => m.serial == "1581F5FH4B2C").libelle);

            var list = Phone.Find<ListView>(page).First();
            // Context actions exist only on template-built cells, so a cell is created and bound
            // to the RC-01 item by hand.
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = listed.First(m => m.serial == "RC-01");
            ((IMenuItemController)cell.ContextActions.Single(m => m.Text == "Supprimer")).Activate();
            Assert.Equal(new[] { "1581F5FH4B2C" }, Listed(page).Select(m => m.serial));
            // The item is gone from both the shown collection and storage.
            Assert.Equal(new[] { "1581F5FH4B2C" }, Materiels.List().Select(m => m.serial));
        }

        [Fact]
        public void AScannedCodeThatIsNoEquipmentIsRefusedAndNothingIsSaved()
        {
            Phone.StartWithSpots();
            Phone.Menu("Mon matériel");
            // Three refused shapes: a plain link, a label with an empty serial, and three parts.
            foreach (var text in new[] { "https://www.example.org", "DJI Mini 3;", "a;b;c" })
                Assert.Empty(Listed(Scan(text)));
            // Each refused scan raises one alert with this message, so exactly three appear and
            // the list stays empty.
            Assert.Equal(3, Phone.Alerts.Count(a => a.Message == "Ce QR code n'est pas celui d'un matériel."));
        }

        [Fact]
        public void ToolsListsThePilotsChecklistOpensAnItemsLinkAndShowsTheKPIndex()
        {
            Phone.StartWithSpots();
            // With PseudoID set to 1 the checklist request returns the store's items; the
            // signed-out test below gets an empty list.
            Settings.PseudoID = 1;
            Phone.Menu("Outils");
            var page = Phone.Wait<Outils>();
            var list = Phone.Find<ListView>(page).First();
            // The checklist arrives asynchronously, so ItemsSource stays null until it does.
            Phone.Until(() => list.ItemsSource != null, "the checklist is listed");
            var items = ((List<MYCHECKLIST>)list.ItemsSource).ToList();
            // Items must match the store in order, compared by label and comments.
            Assert.Equal(Phone.Store.Checklist.Select(c => c.libelle + "|" + c.commentaires), items.Select(c => c.libelle + "|" + c.commentaires));

            var linked = items.First(c => c.url != "");
            // One item with a link is tapped, then one whose url is empty; only the first may open
            // anything.
            list.NotifyRowTapped(items.IndexOf(linked), null);
            list.NotifyRowTapped(items.FindIndex(c => c.url == ""), null);
            Phone.Until(() => Xamarin.Essentials.StandIn.Opened.Contains("[launcher] " + linked.url), "the item's link opens");
            // The log is locked while its last entry is read, since the launcher may append to it
            // concurrently; the linked url must still be the latest entry.
            lock (Xamarin.Essentials.StandIn.Opened)
                Assert.Equal("[launcher] " + linked.url, Xamarin.Essentials.StandIn.Opened.Last());

            // Indice KP opens a KPDialog, and its first button closes it again.
            Phone.Click(page, "Indice KP");
            var kp = Phone.Wait<KPDialog>();
            Phone.Click(Phone.Find<Button>(kp).First());
            Phone.Until(() => Phone.Current == page, "the KP index closes");
        }

        [Fact]
        public void ToolsListsNoChecklistWhenSignedOut()
        {
            Phone.StartWithSpots();
            Phone.Menu("Outils");
            var list = Phone.Find<ListView>(Phone.Wait<Outils>()).First();
            Phone.Until(() => list.ItemsSource != null, "the answer is listed");
            // Signed out, the list is bound to an empty list rather than left null.
            Assert.Empty((List<MYCHECKLIST>)list.ItemsSource);
        }

        [Fact]
        public void TheAdBannerOfAPageGetsALoadedSmartBannerFromItsAndroidRenderer()
        {
            Phone.StartWithSpots();
            Phone.Menu("Mon matériel");
            // The banner is the header of the page's list.
            var banner = (AdMobView)Phone.Find<ListView>(Phone.Wait<MonMateriel>()).First().Header;

            // The renderer is built directly with a new Android context. Its control must be its
            // first child: a smart banner carrying the app's Android banner id, with one ad
            // request already made.
            var renderer = Assert.IsType<AdMobViewRenderer>(Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(banner, new Android.Content.Context()));
            var ad = renderer.Control;
            Assert.Same(ad, renderer.GetChildAt(0));
            Assert.Same(AdSize.SmartBanner, ad.AdSize);
            Assert.Equal(Variables.GOOGLE_ADS_BANNIERE_ANDROID, ad.AdUnitId);
            Assert.Single(ad.Requests);

            // Changing AdUnitId on the view updates the existing ad control rather than creating
            // another.
            banner.AdUnitId = "ca-app-pub-0000000000000000/0000000001";
            Assert.Same(ad, renderer.Control);
            Assert.Equal("ca-app-pub-0000000000000000/0000000001", ad.AdUnitId);
        }
    }
}
