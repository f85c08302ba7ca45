/*
 * Opens the settings, contact and information pages from the side menu. Checks that each change
 * reaches the saved Settings, the image loader, the map or the stub server's store. Every test
 * starts the app with its spots first. Phone.Down makes a server route fail only inside its using
 * block, so each such test makes the failing call there and the successful one after it.
 */
using System;
using System.IO;
using System.Linq;
using FFImageLoading;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace FenbeLix.Tests
{
    public class SettingsContactTests
    {
        static Parametres OpenSettings()
        {
            Phone.Menu("Paramètres");
            return Phone.Wait<Parametres>();
        }

        // The settings' buttons are in the cells of its table.
        static void Click(Parametres page, string text) =>
            Phone.Click(Phone.Find<TableView>(page).Single().Root.SelectMany(section => section).OfType<ViewCell>().Select(c => c.View).OfType<Button>().Single(b => b.Text == text));

        static string Text(Page page, string name) => Phone.Named<Label>(page, name).Text;

        [Fact]
        public void SettingsSlidersShowAndSaveTheirValuesAndTheVersionShows()
        {
            Phone.StartWithSpots();
            var page = OpenSettings();
            Slider images = Phone.Named<Slider>(page, "delais"), spots = Phone.Named<Slider>(page, "delais_cache"), around = Phone.Named<Slider>(page, "spot_autour");
            // On a fresh phone the defaults are 30 for images, 24 for spots and 50 for spots
            // around.
            Assert.Equal(new[] { 30.0, 24, 50 }, new[] { images.Value, spots.Value, around.Value });
            Assert.Equal(VersionTracking.CurrentVersion, Text(page, "version"));

            // A value of 7.9 is saved as 7 days, because the fraction is dropped, not rounded.
            images.Value = 7.9;
            spots.Value = 48;
            around.Value = 20;
            Assert.Equal((7, 48, 20.0), (Settings.CacheImage, Settings.DelaisCacheSpot, Settings.Autour));
            // Moving the slider also sets the image loader's disk cache duration right away.
            Assert.Equal(TimeSpan.FromDays(7), ImageService.Instance.Config.DiskCacheDuration);
            Assert.Equal("Délais : 7 j.", Text(page, "ldelais"));
            Assert.StartsWith("Cache : 48 ", Text(page, "lcache"));
            Assert.Equal("Spots autour : 20 km.", Text(page, "autour"));
        }

        [Fact]
        public void TheImageCacheDaysAreTheDiskCacheDurationFromTheStart()
        {
            Phone.StartWithSpots();
            Settings.CacheImage = 12;
            // Restarting with the data kept must apply the stored 12 days to the image loader at
            // start, not only when the slider moves.
            Phone.Start(fresh: false);
            Assert.Equal(TimeSpan.FromDays(12), ImageService.Instance.Config.DiskCacheDuration);
        }

        [Fact]
        public void TheChosenMapStyleIsSavedAndTheMapTakesIt()
        {
            Phone.StartWithSpots();
            // The map is taken before the settings open, so the check below proves that the same
            // live map takes the new style.
            var map = Phone.Named<Xamarin.Forms.GoogleMaps.Map>(Phone.Wait<Carte>(), "map");
            var picker = Phone.Named<Picker>(OpenSettings(), "style");
            Assert.Equal("Normal", ((StyleMap)picker.SelectedItem).nom);

            picker.SelectedItem = picker.ItemsSource.Cast<StyleMap>().First(s => s.nom == "Gris");
            // The setting stores the style's file name, and the map's JSON must equal that file's
            // content.
            Assert.Equal("gris.json", Settings.StyleMap);
            Assert.Equal(JsonHelper.Load("gris.json"), map.MapStyle.JsonStyle);
        }

        [Fact]
        public void TheSpotUpdateReloadsAllSpotsAndShowsTheirCountAndDate()
        {
            Phone.StartWithSpots();
            // Removing one spot from the phone makes the local count one below the server's.
            // CacheSpot is set to a fixed time so the label's format can be checked.
            POI.Select(Phone.Store.Spots[0].id).Delete();
            Settings.CacheSpot = new DateTime(2024, 1, 2, 3, 4, 0);
            var page = OpenSettings();
            Assert.Equal((Phone.Store.Spots.Count - 1).ToString(), Text(page, "nb_spots"));
            Assert.Equal("02/01/2024 03:04", Text(page, "maj"));

            using (Phone.Down("spots.ashx"))            // a failed update keeps the stored spots
            {
                Click(page, "Forcer la mise à jour");
                Phone.Idle();
                Assert.Equal(Phone.Store.Spots.Count - 1, POI.NbSpots);
                Assert.Equal("02/01/2024 03:04", Text(page, "maj"));
            }

            Click(page, "Forcer la mise à jour");
            // Once the route is up again the update runs, the count matches the server, and
            // CacheSpot becomes the current time.
            Phone.Until(() => Text(page, "nb_spots") == Phone.Store.Spots.Count.ToString(), "the new count shows");
            Assert.Equal(Phone.Store.Spots.Count, POI.NbSpots);
            Assert.True(DateTime.Now - Settings.CacheSpot < TimeSpan.FromMinutes(1));
            Assert.Equal(Settings.CacheSpot.ToString("dd/MM/yyyy HH:mm"), Text(page, "maj"));
        }

        [Fact]
        public void ClearingTheCacheEmptiesTheImageCache()
        {
            Phone.StartWithSpots();
            // A file is placed in the image loader's disk cache folder, and the folder is created
            // if needed.
            var cached = Path.Combine(ImageService.Instance.Config.DiskCachePath, "photo.png");
            Directory.CreateDirectory(Path.GetDirectoryName(cached));
            File.WriteAllText(cached, "image");
            Click(OpenSettings(), "Vider le cache");
            Assert.Equal("Le cache d'image a été vidé.", Phone.Message().message);
            Assert.False(File.Exists(cached));
        }

        [Fact]
        public void ContactUsSendsTheSignedInPilotsRequestWithTheVersionAndCloses()
        {
            Phone.StartWithSpots();
            (Settings.PseudoID, Settings.Pseudo, Settings.Email) = (1, "pilote1", "pilote1@example.fr");
            Phone.Menu("Contactez-nous");
            var page = Phone.Wait<Contact>();
            Assert.Equal(("pilote1", "pilote1@example.fr"), (Phone.Named<Entry>(page, "nom").Text, Phone.Named<Entry>(page, "email").Text));
            Phone.Named<Editor>(page, "demande").Text = "Zone interdite à ajouter près de Lyon.";
            using (Phone.Down("contact.ashx"))          // a failed post keeps the page and its request
            {
                Phone.Click(page, "Envoyer");
                // The failure alert on this page must mention the 503 status. Idle then lets the
                // post's work end before the test checks that the page stayed.
                Phone.Until(() => Phone.Alerts.Any(a => a.Page == page && a.Message.Contains("503")), "the failed post is shown");
                Phone.Idle();
                Assert.Same(page, Phone.Current);
            }
            Phone.Click(page, "Envoyer");

            // The second send succeeds, and the page closes back to the map.
            Phone.Until(() => Phone.Current is Carte, "the page closes");
            var sent = Phone.Store.Contacts.Last();
            // The subject carries the app's version after the fixed text.
            Assert.Equal(("Demande via l'application mobile version :" + VersionTracking.CurrentVersion, "pilote1", "pilote1@example.fr", "Zone interdite à ajouter près de Lyon."),
                (sent.sujet, sent.nom, sent.email, sent.demande));
            Assert.StartsWith("Nous avons pris en compte votre demande.", Phone.Alerts.Last(a => a.Page == page).Message);
        }

        [Fact]
        public void ContactChecksEachFieldInTurnWithItsMessageAndSendsNothing()
        {
            Phone.StartWithSpots();
            Phone.Menu("Contactez-nous");
            var page = Phone.Wait<Contact>();
            int contacts = Phone.Store.Contacts.Count;
            // Each row fixes the field the previous row broke, so the checks come in order: name,
            // request, missing email, then an email the app rejects.
            foreach (var (nom, demande, email, message) in new[] {
                ("", "Bonjour", "", "Votre nom est obligatoire"),
                ("Marc", "", "", "La demande n'est pas renseignée"),
                ("Marc", "Bonjour", "", "Votre email est obligatoire"),
                ("Marc", "Bonjour", "marc.example.fr", "L'email est incorrect") })
            {
                Phone.Named<Entry>(page, "nom").Text = nom;
                Phone.Named<Editor>(page, "demande").Text = demande;
                Phone.Named<Entry>(page, "email").Text = email;
                Phone.Click(page, "Envoyer");
                Assert.Equal(message, Phone.Alerts.Last(a => a.Page == page).Message);
            }
            // No row was sent, so the page stays and the store gains no contact.
            Assert.Same(page, Phone.Current);
            Assert.Equal(contacts, Phone.Store.Contacts.Count);
        }

        [Fact]
        public void InformationsMovesOnStepByStepAndTheLastStepCloses()
        {
            Phone.StartWithSpots();
            Phone.Menu("Informations");
            var steps = Phone.Wait<WalkthroughMinimalStepItemTemplate>().Parent as WalkthroughMinimalPage;
            // The walkthrough has five steps, and each must be on screen before its single button
            // is clicked to move on.
            Assert.Equal(5, steps.Children.Count);
            foreach (var step in steps.Children)
            {
                Phone.Until(() => Phone.Current == step, "step " + ((WalkthroughMinimalStepItemTemplate)step).Header);
                Phone.Click(Phone.Find<Button>(step).Single());
            }
            Phone.Until(() => Phone.Current is Carte, "the last step closes the walkthrough");
        }

        [Fact]
        public void InformationsClosesFromItsCloseMark()
        {
            Phone.StartWithSpots();
            Phone.Menu("Informations");
            var step = Phone.Wait<WalkthroughMinimalStepItemTemplate>();
            // The close mark is the step's one label with a gesture recognizer, and tapping it
            // closes the walkthrough from the first step.
            Phone.Tap(Phone.Find<Label>(step).Single(l => l.GestureRecognizers.Count > 0));
            Phone.Until(() => Phone.Current is Carte, "the walkthrough closes");
        }
    }
}
