/*
 * Runs the app end to end through the Phone helper to open, page through, save, close and list PDF
 * flight sheets shown on Document pages. OpenFlightSheet triggers a spot sheet's action. Rendered
 * then blocks until the page counter label has text. Shown reads that counter, Image returns the
 * PNG file drawn for the current page, and Save answers the label prompt and presses Enregistrer.
 * The tests share global app state with one another: Phone.Store, Settings, PhoneScreen.Answer and
 * the saved Documents. The download-failure test puts the spot it removes back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Platform.StandIn;
using Xunit;

namespace FenbeLix.Tests
{
    public class DocumentTests
    {
        /// <summary>Opens the flight sheet of the newest spot and waits for its first page.</summary>
        static Document OpenFlightSheet()
        {
            // OpenSheet supplies the sheet of the newest spot, and the second argument picks which
            // of its actions to trigger; the first test below triggers the same one on a sheet it
            // opens itself.
            MeteoTests.Action(MeteoTests.OpenSheet(), "\uEE95");
            return Rendered(Phone.Wait<Document>());
        }

        /// <summary>
        /// The counter label is empty until a page is drawn, so an empty text means the PDF is
        /// still loading; the page is returned unchanged so calls can be chained.
        /// </summary>
        static Document Rendered(Document page)
        {
            Phone.Until(() => Shown(page) != "", "the first page is shown");
            return page;
        }

        /// <summary>
        /// A null label text is folded to "" so that both Rendered's wait and the failed-download
        /// test can compare against the empty string.
        /// </summary>
        static string Shown(Document page) => Phone.Named<Label>(page, "nb_page").Text ?? "";

        /// <summary>
        /// The cast assumes the pdf image shows a file; the path is the PNG drawn for the page now
        /// on screen.
        /// </summary>
        static string Image(Document page) => ((FileImageSource)Phone.Named<Image>(page, "pdf").Source).File;

        static void Save(Document page, string label)
        {
            // This replaces the answer for every later dialog. A prompt gets label, which may be
            // null to stand for a cancelled prompt; any other dialog gets the default answer. It
            // must be set before the click, because the click raises the prompt.
            PhoneScreen.Answer = d => d.Kind == "prompt" ? label : PhoneScreen.DefaultAnswer(d);
            Phone.Click(page, "Enregistrer");
        }

        [Fact]
        public void FlightSheetShowsItsRenderedPagesAndIsSavedUnderALabel()
        {
            Phone.StartWithSpots();
            var sheet = MeteoTests.OpenSheet();
            // The sheet's binding context is the spot, whose reference appears in the document
            // title checked below.
            var spot = (POI)sheet.BindingContext;
            MeteoTests.Action(sheet, "\uEE95");
            var page = Rendered(Phone.Wait<Document>());
            Assert.Equal($"Fiche de vol n°{spot.reference}", page.Title);
            // This flight sheet has two pages, so the counter starts at 1 / 2.
            Assert.Equal("1 / 2", Shown(page));
            var first = Image(page);
            // Pages are drawn to numbered PNGs in one folder: page 0 is 0.png and page 1 is 1.png.
            Assert.Equal("0.png", Path.GetFileName(first));
            // The first four bytes must be the PNG signature, so the file is a real image and not
            // merely named .png.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(first).Take(4));
            Phone.Tap(Phone.Named<Label>(page, "suivant"));
            Assert.Equal("2 / 2", Shown(page));
            Assert.Equal(Path.Combine(Path.GetDirectoryName(first), "1.png"), Image(page));

            // Saving returns to the spot sheet; the prompt offered the document title as its
            // initial value.
            Save(page, "Ma fiche");
            Phone.Wait<FicheSpot>();
            var prompt = Phone.Alerts.Last();
            Assert.Equal($"Sauvegarder le document|Libellé|{page.Title}", $"{prompt.Title}|{prompt.Message}|{prompt.InitialValue}");
            // Single also proves that exactly one document was saved, keeping the typed label and
            // both page images in order.
            var saved = Documents.List().Single();
            Assert.Equal("Ma fiche", saved.libelle);
            Assert.Equal(new[] { "0.png", "1.png" }, saved.ListImages().Select(Path.GetFileName));
        }

        [Fact]
        public void PagesStopAtTheEndsAndClosingWithoutSavingRemovesThem()
        {
            Phone.StartWithSpots();
            var page = OpenFlightSheet();
            // The folder is captured now so the test can check afterwards that closing deletes it.
            var folder = Path.GetDirectoryName(Image(page));
            var precedent = Phone.Named<Label>(page, "precedent");
            var suivant = Phone.Named<Label>(page, "suivant");
            // On page 1, precedent is disabled and tapping it anyway keeps page 1; on page 2,
            // suivant is disabled and tapping it keeps page 2.
            Assert.False(precedent.IsEnabled);
            Phone.Tap(precedent);
            Assert.Equal("1 / 2", Shown(page));
            Phone.Tap(suivant);
            Assert.False(suivant.IsEnabled);
            Phone.Tap(suivant);
            Assert.Equal("2 / 2", Shown(page));
            Assert.True(precedent.IsEnabled);

            Save(page, null);                           // the label prompt is cancelled: nothing is saved
            // A cancelled prompt leaves the Document page on screen.
            Assert.Same(page, Phone.Current);
            Phone.Click(page, "Fermer");
            Phone.Wait<FicheSpot>();
            // Closing an unsaved document removes its page folder and leaves no saved entry.
            Assert.False(Directory.Exists(folder));
            Assert.Empty(Documents.List());
        }

        [Fact]
        public void AFailedDownloadShowsErreurAuChargement()
        {
            Phone.StartWithSpots();
            var spots = Phone.Store.Spots;
            var newest = spots.OrderByDescending(s => s.date).First();
            // The list's first row is expected to be this newest spot; with it gone from the
            // store, both its sheet and its PDF fail to load.
            spots.Remove(newest);                       // the spot is gone from the server since the phone got it
            try
            {
                Phone.Menu("Les derniers spots");
                var list = Phone.Find<ListView>(Phone.Wait<LesDerniersSpots>()).First();
                list.SelectedItem = ((ObservableCollection<POI>)list.ItemsSource)[0];
                // The sheet reports its own load error but stays current, so its PDF action can
                // still be triggered.
                Assert.Equal("Erreur Fiche spots.", Phone.Message().titre);
                MeteoTests.Action((FicheSpot)Phone.Current, "\uEE95");
                var message = Phone.Message();
                Assert.Equal("Erreur au chargement", message.titre);
                var page = (Document)Phone.Current;
                // With no PDF the counter stays empty, and Save leaves the page as it is.
                Assert.Equal("", Shown(page));
                Save(page, "Fiche absente");               // nothing to save: the page stays as it is
                Phone.Idle();
                Assert.Same(page, Phone.Current);
            }
            finally
            {
                // Restoring the spot keeps the shared store whole for other tests even when an
                // assertion fails.
                spots.Add(newest);
            }
        }

        [Fact]
        public void DisplayPdfOpensAFileOrBytesInTheSameViewer()
        {
            var app = Phone.StartWithSpots();
            // This fetches the same flight sheet PDF the app downloads for the first spot,
            // blocking on Result, to feed both DisplayPDF overloads.
            var pdf = new HttpClient().GetByteArrayAsync(string.Format(Variables.URL_FICHE_VOL, Phone.Store.Spots[0].id)).Result;
            var path = Path.Combine(Phone.Home, "notice.pdf");
            File.WriteAllBytes(path, pdf);

            // The path overload titles the page with the file name minus its extension.
            app.DisplayPDF(path);
            var page = Rendered(Phone.Wait<Document>());
            Assert.Equal("notice|1 / 2", page.Title + "|" + Shown(page));
            Phone.Click(page, "Fermer");
            // Closing returns to the map the viewer was opened over.
            Phone.Wait<Carte>();

            // The bytes overload takes the file name separately and builds the title the same way:
            // guide.pdf gives guide.
            app.DisplayPDF(pdf, "guide.pdf");
            page = Rendered(Phone.Wait<Document>());
            Assert.Equal("guide|1 / 2", page.Title + "|" + Shown(page));
        }

        [Fact]
        public void MyDocumentsListsOpensAndDeletesTheSavedDocuments()
        {
            Phone.StartWithSpots();
            Save(OpenFlightSheet(), "Ma fiche");
            Phone.Wait<FicheSpot>();

            // A new start, as a new process: the document is on the phone, no PDF page has named the rasterizer's folder.
            DependencyService.Get<IPdfRasterizer>().RasterizationCacheDirectory = null;
            // The restart with fresh: false must keep the saved document, as the list below shows.
            Phone.Start(fresh: false);
            Phone.Wait<Carte>();
            Phone.Menu("Mes documents");
            var page = Phone.Wait<MesDocuments>();
            var list = Phone.Find<ListView>(page).First();
            var doc = ((ObservableCollection<Documents>)list.ItemsSource).Single();
            Assert.Equal("Ma fiche", doc.libelle);
            // A row's icon is the first page image inside the document's folder.
            Assert.Equal(Path.Combine(doc.path, "0.png"), doc.icone);

            // Selecting the row opens a DocumentSlide titled with the label, whose carousel lists
            // both page images in order.
            list.SelectedItem = doc;
            var slide = Phone.Wait<DocumentSlide>();
            Assert.Equal("Ma fiche", slide.Title);
            Assert.Equal(new[] { "0.png", "1.png" }, ((List<string>)Phone.Find<CarouselView>(slide).First().ItemsSource).Select(Path.GetFileName));
            // The pop is waited on so the list page is current again before the delete is tried.
            slide.Navigation.PopAsync().Wait();
            Phone.Wait<MesDocuments>();

            // Context actions exist only on cells built from the item template, so a cell is
            // created and bound to the document by hand to reach Supprimer.
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = doc;
            ((IMenuItemController)cell.ContextActions.Single(m => m.Text == "Supprimer")).Activate();
            // Deleting removes the row from the bound collection and the document's folder from
            // disk.
            Assert.Empty((ObservableCollection<Documents>)list.ItemsSource);
            Assert.False(Directory.Exists(doc.path));

            ((IMenuItemController)page.ToolbarItems.Single()).Activate();
            // The page's only toolbar item opens a video link through the launcher, whose last
            // recorded entry is checked.
            Assert.Equal("[launcher] https://www.youtube.com/watch?v=q226EQKfdW4", Xamarin.Essentials.StandIn.Opened.Last());
        }
    }
}
